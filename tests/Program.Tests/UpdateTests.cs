/*
 * Starts the in-process activation server at the loopback address from TestSetup and checks the
 * update version, hash and size that LicenseManager reads from it. It then checks that
 * UpdateDownloader refuses a download before requesting anything.
 */
using System.Security.Cryptography;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class UpdateTests
{
    [Fact]
    public async Task TheUpdateCheckReadsTheVersionHashAndSizeThatTheServerOffers()
    {
        // Random contents give a hash the server can report only by reading this exact file.
        string installer = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N") + ".exe");
        byte[] content = RandomNumberGenerator.GetBytes(4096);
        File.WriteAllBytes(installer, content);
        await using var server = Stubs.ActivationServer.Create(new[] { "--urls", TestSetup.ActivationUrl, "--installer", installer, "--version", "9.8.7" });
        await server.StartAsync();

        // Confirms that the environment variable set in TestSetup took effect, so the fetch goes
        // to this server.
        Assert.Equal(TestSetup.ActivationUrl, LicenseManager.ActivationUrl);
        var info = await LicenseManager.FetchVersionInfoAsync();

        Assert.NotNull(info);
        Assert.Equal("9.8.7", info.Ultima);
        // The expected hash is the lowercase hex SHA-256 of the 4096 bytes written.
        Assert.Equal(Convert.ToHexString(SHA256.HashData(content)).ToLowerInvariant(), info.Instalador!.Sha256);
        Assert.Equal(4096, info.Instalador.Bytes);
        await server.StopAsync();
        File.Delete(installer);
    }

    [Fact]
    public async Task ADownloadIsRefusedBeforeAnyRequestWhenNotRunningFromTheInstallFolder()
    {
        bool progressed = false;
        // The progress flag shows the refusal comes before any transfer, since the test host does
        // not run from the install folder.
        string? error = await UpdateDownloader.DownloadAsync("1.0", TestSetup.ActivationUrl + "/instalador/setup.exe", null, _ => progressed = true);
        Assert.Equal(Messages.LU(), error);
        Assert.False(progressed);
    }
}
