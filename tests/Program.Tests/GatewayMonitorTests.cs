/*
 * Checks the gateway status when there is no default route. It also checks that a found gateway
 * whose control endpoint refuses connections is kept through four failed reads and dropped on the
 * fifth, with its rates cleared.
 */
using System.Reflection;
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

    [Fact]
    public async Task AGatewayThatStopsAnsweringIsDroppedAfterFiveFailedReads()
    {
        // A found gateway whose control endpoint now refuses every connection.
        using var monitor = new GatewayMonitor();
        // Set through reflection to a free loopback port, so every read is refused without any
        // discovery step.
        typeof(GatewayMonitor).GetField("_controlUrl", BindingFlags.NonPublic | BindingFlags.Instance)!
            .SetValue(monitor, new Uri($"http://127.0.0.1:{TestSetup.FreeLoopbackPort()}/control"));

        for (int i = 0; i < 4; i++) await monitor.RefreshAsync();
        Assert.Equal(Messages.IW(), monitor.Status);
        await monitor.RefreshAsync();
        Assert.Equal(Messages.LI(), monitor.Status);
        Assert.Null(monitor.Rates);
    }
}
