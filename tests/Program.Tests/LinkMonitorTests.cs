/*
 * Feeds the link monitor synthetic seconds of steady two-way traffic with one peer. It checks
 * session opening, stall windows, incident counts and the end-of-session report, and that a
 * session under a minute is dropped without a report.
 */
using System.Net;
using System.Text.Json;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class LinkMonitorTests
{
    private static readonly IPAddress Peer = IPAddress.Parse("203.0.113.5");
    private static readonly DateTime T0 = new(2026, 6, 1, 21, 0, 0);

    /// <summary>
    /// Lookups resolve at once to an empty result, so no network is used.
    /// </summary>
    private static LinkMonitor NewMonitor() =>
        new(Messages.FullTestDevice(), _ => Task.FromResult(new IpLookupResult()));

    /// <summary>
    /// One second of the console's traffic with the peer: 50 packets each way, 20 ms apart, the
    /// first received packet of the second late by gapMs. Then the second's Tick.
    /// </summary>
    private static void Second(LinkMonitor link, int second, int gapMs = 0)
    {
        for (int i = 0; i < 50; i++)
        {
            // E.g. second 30 with gapMs 120: its first packet lands at 30120 ms, 140 ms after
            // second 29's last at 29980, against the usual 20 ms spacing.
            double ms = second * 1000 + i * 20 + (i == 0 ? gapMs : 0);
            link.RecordSample(Peer, true, ms, T0.AddMilliseconds(ms));
            link.RecordSample(Peer, false, ms + 5, T0.AddMilliseconds(ms + 5));
        }
        // Each second ends with a tick at its end, as the app's timer would give.
        link.Tick(T0.AddSeconds(second + 1));
    }

    [Fact]
    public void ASteadyPeerOpensASessionWhoseSpikesAndIncidentsEndInItsReport()
    {
        var link = NewMonitor();
        SpeedTestResult? ended = null;
        link.MatchEnded += r => ended = r;

        // The peer is active from the tick after second 3 on, and the third such tick opens it.
        for (int s = 0; s <= 4; s++) Second(link, s);
        Assert.Null(link.CurrentRemote);
        Second(link, 5);
        Assert.Equal(Peer, link.CurrentRemote);
        // The snapshot names the remote once the session is open.
        Assert.NotNull(JsonSerializer.SerializeToNode(link.Snapshot(T0.AddSeconds(6)))!["Remote"]);

        for (int s = 6; s <= 29; s++) Second(link, s);
        Second(link, 30, gapMs: 120);
        // The 140 ms gap of second 30 yields one large window; a second take is empty, so each
        // window is handed out once.
        var windows = link.TakeMoments(T0.AddSeconds(31));
        var window = Assert.Single(windows);
        Assert.True(window.IsLarge);
        Assert.Empty(link.TakeMoments(T0.AddSeconds(31)));
        // The two sides added here become one local and one remote incident in the ended session.
        link.AddSessionMoment(window, Messages.bY(), "why");
        link.AddSessionMoment(window, Messages.Cf(), null);

        for (int s = 31; s <= 80; s++) Second(link, s);
        // Then silence: idle ticks for up to twelve seconds, stopping as soon as MatchEnded fires.
        for (int s = 81; s <= 92 && ended is null; s++) link.Tick(T0.AddSeconds(s + 1));

        Assert.NotNull(ended);
        Assert.Null(link.CurrentRemote);
        Assert.Equal(Messages.FullTestDevice(), ended.Device);
        Assert.Equal(Peer.ToString(), ended.Remote);
        Assert.Equal(1, ended.LocalIncidents);
        Assert.Equal(1, ended.RemoteIncidents);
        Assert.Equal(1, ended.BigPeaks);
        Assert.Equal(2, ended.Moments!.Count);
        Assert.True((ended.End - ended.Start).TotalSeconds >= 60);
    }

    [Fact]
    public void ASessionShorterThanAMinuteIsNotReported()
    {
        var link = NewMonitor();
        bool reported = false;
        link.MatchEnded += _ => reported = true;
        // The session opens at second 5's tick and traffic stops after second 30, well short of a
        // minute.
        for (int s = 0; s <= 30; s++) Second(link, s);
        Assert.Equal(Peer, link.CurrentRemote);
        // Idle ticks close it: the remote clears but MatchEnded never fires.
        for (int s = 31; s <= 45; s++) link.Tick(T0.AddSeconds(s + 1));
        Assert.Null(link.CurrentRemote);
        Assert.False(reported);
    }
}
