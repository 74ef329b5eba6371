using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Licensing;

namespace Program.Tests;

/// <summary>
/// SpeedTester's DNS probe against a small responder on 127.0.0.1 port 53, which answers each
/// query with the replies that the test gives it, built from the query's own id.
/// </summary>
public class DnsProbeTests
{
    private static async Task<double?> QueryAsync(int timeoutMs, params Func<byte[], byte[]>[] replies)
    {
        using var responder = new UdpClient(new IPEndPoint(IPAddress.Loopback, 53));
        var serving = Task.Run(async () =>
        {
            var query = await responder.ReceiveAsync();
            foreach (var reply in replies)
                await responder.SendAsync(reply(query.Buffer), query.RemoteEndPoint);
        });
        var latency = await SpeedTester.QueryDnsLatencyAsync(IPAddress.Loopback, "example.test", timeoutMs, CancellationToken.None);
        await serving;
        return latency;
    }

    /// <summary>The query sent back as a response with the given code, under the given id.</summary>
    private static Func<byte[], byte[]> Reply(int code, int idOffset = 0) => query =>
    {
        var reply = (byte[])query.Clone();
        int id = ((query[0] << 8 | query[1]) + idOffset) & 0xFFFF;
        reply[0] = (byte)(id >> 8);
        reply[1] = (byte)id;
        reply[2] |= 0x80;
        reply[3] = (byte)(0x80 | code);
        return reply;
    };

    [Fact]
    public async Task NoErrorAndNameErrorBothGiveALatency()
    {
        Assert.NotNull(await QueryAsync(2000, Reply(0)));
        Assert.NotNull(await QueryAsync(2000, Reply(3)));
    }

    [Fact]
    public async Task AnyOtherResponseCodeGivesNull()
    {
        Assert.Null(await QueryAsync(2000, Reply(2)));
    }

    [Fact]
    public async Task AReplyWithAnotherIdIsIgnored()
    {
        // Were the first reply taken, its code 0 would give a latency.
        Assert.Null(await QueryAsync(2000, Reply(0, idOffset: 1), Reply(5)));
    }

    [Fact]
    public async Task SilenceGivesNullAfterTheTimeout()
    {
        var watch = Stopwatch.StartNew();
        Assert.Null(await QueryAsync(300));
        Assert.True(watch.ElapsedMilliseconds >= 290);
    }
}
