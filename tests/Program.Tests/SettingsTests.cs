using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class SettingsTests
{
    [Fact]
    public void SaveThenLoadGivesBackWhatWasSaved()
    {
        var saved = new AppSettings { Ps5Ip = "192.0.2.7", PeakThresholdMs = 75, PlanDownMbps = 300, ViewMode = Messages.ak() };
        saved.Save();
        var loaded = AppSettings.Load();
        Assert.Equal("192.0.2.7", loaded.Ps5Ip);
        Assert.Equal(75, loaded.PeakThresholdMs);
        Assert.Equal(300, loaded.PlanDownMbps);
        Assert.Equal(Messages.ak(), loaded.ViewMode);
    }
}
