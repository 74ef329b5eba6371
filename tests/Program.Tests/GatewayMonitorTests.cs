using System.Net;
using System.Net.Sockets;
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
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        using var monitor = new GatewayMonitor();
        typeof(GatewayMonitor).GetField("_controlUrl", BindingFlags.NonPublic | BindingFlags.Instance)!
            .SetValue(monitor, new Uri($"http://127.0.0.1:{port}/control"));

        for (int i = 0; i < 4; i++) await monitor.RefreshAsync();
        Assert.Equal(Messages.IW(), monitor.Status);
        await monitor.RefreshAsync();
        Assert.Equal(Messages.LI(), monitor.Status);
        Assert.Null(monitor.Rates);
    }
}
