/*
 * Measures reachability and round-trip time to up to four hosts (default gateway, the next hop
 * treated as the modem, an internet host and a DNS server) and turns the results into loss and
 * latency figures. A one-second timer runs a probe round that re-runs discovery at most once a
 * minute, pings every host with a known address in parallel and appends each result to that host's
 * bounded sample queue. All host state and the exclusion window are shared between the timer and
 * callers, so every access goes through the sync lock. The public query methods read those queues
 * to build report rows, peak loss, per-interval diagnoses and summaries.
 */
using System.Net;
using System.Net.NetworkInformation;

namespace Licensing;

public sealed class ConnectivityMonitor : IDisposable
{
    private sealed class HostTarget
    {
        public required string Name;
        public required string Kind;
        public IPAddress? Address;
        public string Description = Resources.Messages.Determining();
        /// <summary>
        /// Each entry is the send time and the round-trip in milliseconds, with null meaning the
        /// ping failed or timed out.
        /// </summary>
        public readonly Queue<(DateTime T, long? Ms)> Samples = new();
    }

    private readonly HostTarget gatewayTarget = new() { Name = Resources.Messages.GatewayName(), Kind = Resources.Messages.GatewayKind() };
    private readonly HostTarget modemTarget = new() { Name = Resources.Messages.ModemName(), Kind = Resources.Messages.ModemKind() };
    private readonly HostTarget internetTarget = new() { Name = Resources.Messages.InternetName(), Kind = Resources.Messages.InternetKind() };
    private readonly HostTarget dnsTarget = new() { Name = Resources.Messages.DnsName(), Kind = Resources.Messages.DnsKind() };

    private readonly object sync = new();
    private System.Threading.Timer? timer;
    /// <summary>
    /// Set to 1 while a probe round runs, so that a tick arriving during a slow round is skipped
    /// rather than overlapping it.
    /// </summary>
    private int running;
    /// <summary>
    /// MinValue makes the first round run discovery immediately.
    /// </summary>
    private DateTime lastDiscovery = DateTime.MinValue;
    /// <summary>
    /// Samples between windowStart and windowEnd are left out of the Recent figures; both start at
    /// MinValue, so at first nothing is excluded.
    /// </summary>
    private DateTime windowStart = DateTime.MinValue;
    private DateTime windowEnd = DateTime.MinValue;

    /// <summary>
    /// At one sample per second, 120 keeps about two minutes of history per host.
    /// </summary>
    private const int MaxSamples = 120;
    private const int RecentSampleCount = 30;

    /// <summary>
    /// The host is applied before the timer exists, so the first tick can already ping it; later
    /// calls only change the host, because the timer is created once with a 0 ms delay and a 1000
    /// ms period.
    /// </summary>
    public void StartProbing(string host)
    {
        SetInternetHost(host);
        if (timer == null)
            timer = new System.Threading.Timer(OnTick, null, 0, 1000);
    }

    private void OnTick(object? _)
    {
        _ = ProbeRound();
    }

    /// <summary>
    /// A string that does not parse is ignored, and so is the current address, which keeps its
    /// samples.
    /// </summary>
    public void SetInternetHost(string ip)
    {
        lock (sync)
        {
            if (IPAddress.TryParse(ip, out var a) && !a.Equals(internetTarget.Address))
            {
                internetTarget.Address = a;
                internetTarget.Description = Resources.Messages.ManualAddressPrefix() + ip;
                internetTarget.Samples.Clear();
            }
        }
    }

    /// <summary>
    /// A null address is accepted and removes the DNS target from probing; if the address is
    /// unchanged, only a non-null name is applied.
    /// </summary>
    public void SetDnsServer(IPAddress? address, string? name)
    {
        lock (sync)
        {
            if (object.Equals(address, dnsTarget.Address))
            {
                if (name != null)
                    dnsTarget.Description = name;
                return;
            }
            dnsTarget.Address = address;
            dnsTarget.Description = name ?? Resources.Messages.Determining();
            dnsTarget.Samples.Clear(); // numbers refer to the new target
        }
    }

    /// <summary>
    /// The default gateway is re-read first so that the modem check below can rule it out.
    /// </summary>
    private async Task ModemDiscoveryProbe()
    {
        lastDiscovery = DateTime.Now;
        var gateway = IpAddressHelper.GetDefaultGateway();
        lock (sync)
        {
            if (!object.Equals(gateway, gatewayTarget.Address))
            {
                gatewayTarget.Address = gateway;
                gatewayTarget.Samples.Clear();
            }
            gatewayTarget.Description = gateway?.ToString() ?? Resources.Messages.NoGateway();
        }

        try
        {
            using var ping = new Ping();
            var target = internetTarget.Address ?? IPAddress.Parse(Resources.Messages.DefaultInternetHost());
            // With a TTL of 2 the packet expires one hop past the gateway, and that hop answers
            // with TtlExpired; its address is taken as the modem unless it is the gateway itself.
            var reply = await ping.SendPingAsync(target, 1500, new byte[32], new PingOptions(2, true));
            if (reply.Status == IPStatus.TtlExpired && reply.Address != null && !reply.Address.Equals(gateway))
            {
                lock (sync)
                {
                    if (!reply.Address.Equals(modemTarget.Address))
                    {
                        modemTarget.Address = reply.Address;
                        modemTarget.Samples.Clear();
                    }
                    modemTarget.Description = (IpAddressHelper.IsPrivateOrLocal(reply.Address)
                        ? Resources.Messages.PrivateModemPrefix()
                        : Resources.Messages.PublicModemPrefix()) + reply.Address?.ToString();
                }
            }
        }
        catch (PingException)
        {
        }
    }

    /// <summary>
    /// Interlocked.Exchange returns the previous flag, so only the caller that sees 0 proceeds and
    /// the finally block always clears it.
    /// </summary>
    private async Task ProbeRound()
    {
        if (Interlocked.Exchange(ref running, 1) == 1)
            return;
        try
        {
            if ((DateTime.Now - lastDiscovery).TotalSeconds > 60)
                await ModemDiscoveryProbe();

            HostTarget[] targets;
            // The target list is taken under the lock, but pings run outside it so the lock is
            // never held across an await.
            lock (sync)
                targets = new[] { gatewayTarget, modemTarget, internetTarget, dnsTarget }
                    .Where(t => t.Address != null)
                    .ToArray();

            await Task.WhenAll(targets.Select(PingTarget));
        }
        finally
        {
            Interlocked.Exchange(ref running, 0);
        }
    }

    private async Task PingTarget(HostTarget target)
    {
        var at = DateTime.Now;
        long? ms = null;
        IPAddress? address;
        lock (sync)
            address = target.Address;
        if (address == null)
            return;
        try
        {
            using var ping = new Ping();
            // A 900 ms timeout keeps a normal round under the 1000 ms timer period.
            var reply = await ping.SendPingAsync(address, 900);
            if (reply.Status == IPStatus.Success)
                ms = reply.RoundtripTime;
        }
        catch (PingException)
        {
        }

        lock (sync)
        {
            // A reply for an address that was changed or cleared meanwhile is dropped.
            if (!address.Equals(target.Address))
                return;
            target.Samples.Enqueue((at, ms));
            while (target.Samples.Count > MaxSamples)
                target.Samples.Dequeue();
        }
    }

    /// <summary>
    /// A start more than 5 s after the current end opens a new window; otherwise the window grows.
    /// With a window of 10:00:00–10:00:10, a call for 10:00:12–10:00:20 widens it to
    /// 10:00:00–10:00:20, while a start of 10:00:16 or later replaces windowStart.
    /// </summary>
    public void UpdateWindow(DateTime start, DateTime end)
    {
        lock (sync)
        {
            if (start > windowEnd.AddSeconds(5))
                windowStart = start;
            if (end > windowEnd)
                windowEnd = end;
        }
    }

    private bool IsOutsideWindow((DateTime T, long? Ms) r) =>
        r.T < windowStart || r.T > windowEnd;

    /// <summary>
    /// Reads the window fields, so callers must hold the lock.
    /// </summary>
    private IEnumerable<(DateTime T, long? Ms)> Recent(HostTarget s) =>
        s.Samples.Where(IsOutsideWindow).TakeLast(RecentSampleCount);

    private List<(DateTime T, long? Ms)> RecentList(HostTarget s) =>
        Recent(s).ToList();

    public object[] SnapshotAll()
    {
        lock (sync)
            return new[] { gatewayTarget, modemTarget, internetTarget, dnsTarget }
                .Select(BuildRow)
                .ToArray();
    }

    /// <summary>
    /// Loss counts every sample, while the latency figures use only successes: 30 recent samples
    /// with 3 failures give 10.0 % loss. Called under the lock from SnapshotAll.
    /// </summary>
    private object BuildRow(HostTarget s)
    {
        var recent = Recent(s).ToList();
        var ok = recent.Where(r => r.Ms.HasValue).Select(r => r.Ms!.Value).ToList();
        int total = recent.Count;
        return new ReportRow(
            s.Name,
            s.Kind,
            s.Description,
            s.Address?.ToString(),
            total,
            ok.Count,
            total == 0 ? 0 : Math.Round(100.0 * (total - ok.Count) / total, 1),
            ok.Count == 0 ? null : Math.Round(ok.Average(), 1),
            ok.Count == 0 ? null : ok.Max(),
            ok.Count == 0 ? null : ok.Min(),
            ok.Count > 0);
    }

    /// <summary>
    /// A leg counts only with at least 5 recent samples and one success, so a host that fails every
    /// ping adds nothing. With gateway at 0 of 30 lost and internet at 4 of 20 lost, the result is
    /// 20.0.
    /// </summary>
    public double PeakLossPercent()
    {
        lock (sync)
        {
            var legs = new[] { gatewayTarget, modemTarget, internetTarget }
                .Select(RecentList)
                .Where(w => w.Count >= 5 && w.Any(r => r.Ms.HasValue))
                .ToList();
            if (legs.Count == 0) return 0;
            return legs.Max(w => 100.0 * w.Count(r => !r.Ms.HasValue) / w.Count);
        }
    }

    /// <summary>The local hop that lost packets or spiked during the given
    /// interval, or null when none did. Legs are checked in the order gateway,
    /// modem, internet.</summary>
    public string? DiagnoseLatency(DateTime start, DateTime end, out bool corroborated)
    {
        lock (sync)
        {
            corroborated = false;
            // The interval is widened by 1.5 s on each side to catch the probes sent just before
            // and after it.
            var from = start.AddSeconds(-1.5);
            var to = end.AddSeconds(1.5);
            string? culprit = null;
            int legsWithEvidence = 0;
            foreach (var s in new[] { gatewayTarget, modemTarget, internetTarget })
            {
                if (s.Address == null) continue;
                if (!s.Samples.Any(r => r.Ms.HasValue)) continue; // never connected yet
                // The floor is the median of all successful samples, not only Recent; for an even
                // count it takes the upper middle value, so 4 successes give the third smallest.
                var floor = s.Samples.Where(r => r.Ms.HasValue).Select(r => r.Ms!.Value)
                    .OrderBy(x => x).ElementAt(s.Samples.Count(r => r.Ms.HasValue) / 2);
                var during = s.Samples.Where(r => r.T >= from && r.T <= to).ToList();
                if (during.Count == 0) continue;
                legsWithEvidence++;
                if (during.Any(r => !r.Ms.HasValue))
                {
                    culprit ??= Resources.Messages.LossOn() + s.Kind.ToLowerInvariant();
                    continue;
                }
                var spike = during.Max(r => r.Ms!.Value);
                // With a floor of 10 ms the threshold is 35 ms, so a 40 ms maximum counts as a
                // spike, but only when no earlier leg already set a culprit.
                if (spike > floor * 2 + 15 && culprit == null)
                    culprit = $"{Resources.Messages.SpikePrefix()}{spike}{Resources.Messages.SpikeOn()}{s.Kind.ToLowerInvariant()}";
            }
            // At least two legs must have samples in the interval for the
            // reading to count as corroborated.
            corroborated = legsWithEvidence >= 2;
            return culprit;
        }
    }

    /// <summary>
    /// The range is half-open, [from, to); a host with no address or no samples in it gives null.
    /// </summary>
    public (LinkSample? gateway, LinkSample? modem, LinkSample? internet) SummarizeHosts(DateTime from, DateTime to)
    {
        lock (sync)
        {
            LinkSample? SummarizeHost(HostTarget s)
            {
                if (s.Address == null) return null;
                var all = s.Samples.Where(r => r.T >= from && r.T < to).ToList();
                if (all.Count == 0) return null;
                var v = all.Where(r => r.Ms.HasValue).Select(r => r.Ms!.Value).ToList();
                // Index is the sample count, Count the successes, Ratio their average and Total
                // their maximum.
                return new LinkSample
                {
                    Index = all.Count, Count = v.Count,
                    Ratio = v.Count == 0 ? null : Math.Round(v.Average(), 1),
                    Total = v.Count == 0 ? null : v.Max(),
                };
            }
            return (SummarizeHost(gatewayTarget), SummarizeHost(modemTarget), SummarizeHost(internetTarget));
        }
    }

    public IPAddress? RouterAddress
    {
        get { lock (sync) return gatewayTarget.Address; }
    }

    public IPAddress? InternetAddress
    {
        get { lock (sync) return internetTarget.Address; }
    }

    public bool ModemIsPrivate
    {
        get { lock (sync) return modemTarget.Address != null && IpAddressHelper.IsPrivateOrLocal(modemTarget.Address); }
    }

    /// <summary>
    /// The samples are copied under the lock and averaged after it is released; the exclusion
    /// window applies here as it does in SnapshotAll.
    /// </summary>
    public double? AverageDnsLatency()
    {
        List<double> peaks;
        lock (sync)
            peaks = Recent(dnsTarget).Where(r => r.Ms.HasValue).Select(r => (double)r.Ms!.Value).ToList();
        return peaks.Count == 0 ? null : Math.Round(peaks.Average(), 1);
    }

    /// <summary>
    /// Only stops further ticks; a round already in progress is not awaited.
    /// </summary>
    public void Dispose()
        => timer?.Dispose();
}
