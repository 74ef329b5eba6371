/*
 * Checks how AppSettings persists and repairs itself. A save followed by a load should return the
 * chosen values, and a corrupt file on disk should load as defaults. Normalize should clamp, trim,
 * migrate or clear out-of-range fields. The first two tests use the settings file on disk, while
 * the third works only in memory.
 */
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

// One class, so that the tests that share the settings file run one after another.
public class SettingsTests
{
    /// <summary>
    /// This must be the file that Load reads; otherwise the corrupt-file test would pass without
    /// Load ever reading the garbage.
    /// </summary>
    private static string FilePath => Path.Combine(AppSettings.DataDir, Messages.cz());

    [Fact]
    public void SaveThenLoadGivesBackWhatWasSaved()
    {
        // The values differ from the defaults, such as a threshold of 75 instead of 50, so a load
        // that ignored the file would fail these asserts.
        var saved = new AppSettings { Ps5Ip = "192.0.2.7", PeakThresholdMs = 75, PlanDownMbps = 300, ViewMode = Messages.ak(), SaveHistory = false };
        saved.Save();
        var loaded = AppSettings.Load();
        Assert.Equal("192.0.2.7", loaded.Ps5Ip);
        Assert.Equal(75, loaded.PeakThresholdMs);
        Assert.Equal(300, loaded.PlanDownMbps);
        Assert.Equal(Messages.ak(), loaded.ViewMode);
        Assert.False(loaded.SaveHistory);
    }

    [Fact]
    public void AnUnreadableFileLoadsTheDefaults()
    {
        Directory.CreateDirectory(AppSettings.DataDir);
        // Truncated JSON: Load is expected to absorb the parse failure and return defaults rather
        // than throw.
        File.WriteAllText(FilePath, "{ not json");
        var loaded = AppSettings.Load();
        Assert.Equal(50, loaded.PeakThresholdMs);
        Assert.Equal(Messages.Da(), loaded.ReferenceHost);
        Assert.Null(loaded.Ps5Ip);
    }

    [Fact]
    public void NormalizeClampsMigratesAndDropsWhatIsOutOfRange()
    {
        // Version 1 with the other host value exercises migration: Normalize should switch the
        // host to Messages.Da() and raise the version to 2.
        var old = new AppSettings
        {
            PeakThresholdMs = 10, CpuAlertPercent = 120, SettingsVersion = 1, ReferenceHost = Messages.DA(),
            Ps5Ip = " 192.0.2.9 ", PlanDownMbps = 0, PlanUpMbps = 250000, ViewMode = "unknown",
        };
        old.Normalize();
        // Worked bounds: threshold 10 rises to 30, CPU 120 falls to 100 and upload 250000 falls to
        // 100000, while a download plan of 0 is cleared to null instead of clamped.
        Assert.Equal(30, old.PeakThresholdMs);
        Assert.Equal(100, old.CpuAlertPercent);
        Assert.Equal(Messages.Da(), old.ReferenceHost);
        Assert.Equal(2, old.SettingsVersion);
        Assert.Equal("192.0.2.9", old.Ps5Ip);
        Assert.Null(old.PlanDownMbps);
        Assert.Equal(100000, old.PlanUpMbps);
        Assert.Equal(Messages.@as(), old.ViewMode);

        // These are the opposite ends: threshold 500 falls to 200 and CPU 10 rises to 50. The
        // blank host and the non-address IP are replaced or cleared, the negative plan is cleared,
        // and a known view mode is kept.
        var current = new AppSettings { PeakThresholdMs = 500, CpuAlertPercent = 10, SettingsVersion = 2, ReferenceHost = " ", Ps5Ip = "console", PlanUpMbps = -5, ViewMode = Messages.aL() };
        current.Normalize();
        Assert.Equal(200, current.PeakThresholdMs);
        Assert.Equal(50, current.CpuAlertPercent);
        Assert.Equal(Messages.Da(), current.ReferenceHost);
        Assert.Null(current.Ps5Ip);
        Assert.Null(current.PlanUpMbps);
        Assert.Equal(Messages.aL(), current.ViewMode);
    }
}
