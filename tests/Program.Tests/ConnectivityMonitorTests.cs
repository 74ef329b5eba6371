/*
 * Probes loopback for three and a half seconds. It checks that the internet row and its summary
 * show every probe answered, while the gateway row and gateway summary stay empty.
 */
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class ConnectivityMonitorTests
{
    [Fact]
    public async Task ProbingLoopbackFillsTheInternetRowAndItsMinuteSample()
    {
        var from = DateTime.Now;
        using var monitor = new ConnectivityMonitor();
        monitor.StartProbing("127.0.0.1");
        // The asserts below expect at least two probes answered within this wait.
        await Task.Delay(3500);

        var rows = monitor.SnapshotAll().Cast<ReportRow>().ToList();
        var internet = rows.Single(r => r.Name == Messages.InternetName());
        Assert.Equal("127.0.0.1", internet.Address);
        Assert.True(internet.Received >= 2);
        Assert.Equal(internet.Sent, internet.Received);
        Assert.Equal(0, internet.LossPercent);
        Assert.True(internet.Reachable);
        // The test runs where there is no default route.
        Assert.Null(rows.Single(r => r.Name == Messages.GatewayName()).Address);

        var (gateway, _, net) = monitor.SummarizeHosts(from, DateTime.Now);
        Assert.Null(gateway);
        Assert.NotNull(net);
        Assert.True(net.Index >= 2);
        // Index and Count hold probes sent and received, as ReportBuilderTests' Hop builds them,
        // so equal values mean no loss.
        Assert.Equal(net.Index, net.Count);
        Assert.NotNull(net.Ratio);
    }
}
