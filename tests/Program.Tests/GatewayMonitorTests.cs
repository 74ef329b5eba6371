using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class GatewayMonitorTests
{
    [Fact]
    public async Task WithNoDefaultRouteThereIsNoGatewayAndNoRate()
    {
        using var monitor = new GatewayMonitor();
        await monitor.RefreshAsync();
        Assert.Equal(Messages.Lf(), monitor.Status);
        Assert.Null(monitor.Rates);
    }
}
