/*
 * Runs the self-check into a uniquely named temp file and checks the JSON report. The checks must
 * appear by name in a fixed order. Both the passed flag and the exit code, 0 or 1, must follow
 * from whether every check passed.
 */
using System.Text.Json.Nodes;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class DiagnosticRunnerTests
{
    [Fact]
    public void TheReportListsEveryCheckAndTheExitCodeTellsWhetherOneFailed()
    {
        string path = Path.Combine(Path.GetTempPath(), "self-check-" + Guid.NewGuid().ToString("N") + ".json");
        int exitCode = DiagnosticRunner.Run(path);
        var report = JsonNode.Parse(File.ReadAllText(path))!;
        // Deleted before any assert, so a failing check leaves no temp file behind.
        File.Delete(path);

        var results = report["results"]!.AsArray();
        Assert.Equal(new[]
        {
            Messages.LicenseCheckName(), Messages.KeyTamperingCheckName(), Messages.PublicKeyCheckName(), Messages.BuildInfoCheckName(),
            Messages.EmbeddedFilesCheckName(), Messages.SelfTestCheckName(), Messages.SettingsCheckName(), Messages.ValueBoxCheckName(),
            Messages.SpeedTestResultCheckName(), Messages.MeasurementCheckName(), Messages.TestResultCheckName(),
            Messages.SuspectTypesCheckName(), Messages.CpuSamplerCheckName(),
        }, results.Select(r => (string?)r!["name"]));
        // Each result's error is null exactly when it passed.
        foreach (var result in results)
            Assert.Equal((bool)result!["ok"]!, result["error"] is null);
        bool allPassed = results.All(r => (bool)r!["ok"]!);
        Assert.Equal(allPassed, (bool)report["passed"]!);
        Assert.Equal(allPassed ? 0 : 1, exitCode);
    }
}
