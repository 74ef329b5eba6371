/*
 * Runs a one-at-a-time network quality test on a background task and rates what it measures.
 * TryStart claims the run under a lock. RunTestAsync then measures idle ping, download and upload
 * throughput with ping series running alongside for loaded latency, and DNS latency, moving Phase
 * and Percent forward through SetPhase. Evaluate turns the numbers into rated items and an overall
 * level, and the result is stored in Last before the completion callback runs. The DNS helpers and
 * GetDnsServers are public and static, so they also work outside a test run.
 */
using App.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Licensing;

public sealed class SpeedTester
{
    /// <summary>
    /// One client is shared by every throughput worker of every run, so its connection pool is
    /// reused across requests.
    /// </summary>
    private static readonly HttpClient Client;

    /// <summary>
    /// Each DNS target is queried once per entry here, so the length of this array is the Queries
    /// count reported per server.
    /// </summary>
    private static readonly string[] DnsTestDomains;

    /// <summary>
    /// Names and IPv4 literals of the public resolvers that are compared against the system
    /// resolver; Ip is matched by string equality with IPAddress.ToString().
    /// </summary>
    private static readonly (string Name, string Ip)[] PublicDnsServers;

    /// <summary>
    /// Guards Running, Phase, Percent, Last and StartedAt so a start and a completion cannot
    /// interleave.
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// True from a successful TryStart until the result has been stored; a second TryStart fails
    /// while it is set.
    /// </summary>
    public bool Running { get; private set; }

    public string Phase { get; private set; } = StringTable.By();

    /// <summary>
    /// Progress moves through 0, 2, 25, 55, 80 and 98 during a run, and is set to 100 when the
    /// result is stored.
    /// </summary>
    public int Percent { get; private set; }

    public TestResult Last { get; private set; }

    public DateTime? StartedAt { get; private set; }

    static SpeedTester()
    {
        // Pooled connections are recycled after two minutes, so a long-lived static client does
        // not keep reusing stale connections.
        Client = new HttpClient(new SocketsHttpHandler
        {
            PooledConnectionLifetime = TimeSpan.FromMinutes(2.0)
        })
        {
            // No client-side timeout, so requests end only when their cancellation token fires;
            // the throughput phases bound themselves with CancelAfter.
            Timeout = Timeout.InfiniteTimeSpan
        };
        DnsTestDomains = new string[8] { StringTable.ir(), StringTable.iS(), StringTable.@is(), StringTable.iT(), StringTable.it(), StringTable.iU(), StringTable.iu(), StringTable.IB() };
        PublicDnsServers = new (string, string)[3]
        {
            (StringTable.dt(), StringTable.Da()),
            (StringTable.dv(), StringTable.DA()),
            (StringTable.dY(), StringTable.dx())
        };
    }

    /// <summary>
    /// Returns false without doing anything if a test is already running; otherwise it returns true
    /// at once and the test continues on the thread pool. shouldCancel is polled, not awaited, and
    /// onCompleted receives either the measured result or an aborted one.
    /// </summary>
    public bool TryStart(IPAddress target, int? planMbps, int? secondaryLimit, Func<bool> shouldCancel, Action<TestResult> onCompleted)
    {
        // The check and the set of Running happen under one lock, so two concurrent callers cannot
        // both start a test.
        lock (syncRoot)
        {
            if (Running)
            {
                return false;
            }
            Running = true;
            StartedAt = DateTime.Now;
            Percent = 0;
            Phase = StringTable.Ix();
        }
        // Fire-and-forget: errors inside the run are turned into an aborted result rather than
        // surfacing from this task.
        Task.Run(async delegate
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            try
            {
                // Polls shouldCancel every 500 ms, starting immediately, and turns a true answer
                // into cancellation of every awaited step below.
                Timer timer = new Timer(delegate
                {
                    if (shouldCancel())
                    {
                        cts.Cancel();
                    }
                }, null, 0, 500);
                try
                {
                    TestResult result;
                    try
                    {
                        result = await RunTestAsync(target, planMbps, secondaryLimit, cts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation from shouldCancel ends the run with an aborted result
                        // instead of a partial one.
                        result = new TestResult
                        {
                            At = DateTime.Now,
                            Aborted = true,
                            Level = StringTable.Dm(),
                            Title = StringTable.LY(),
                            Text = StringTable.Ly()
                        };
                    }
                    catch (Exception)
                    {
                        result = new TestResult
                        {
                            At = DateTime.Now,
                            Aborted = true,
                            Level = StringTable.Dm(),
                            Title = StringTable.LZ(),
                            Text = StringTable.Lz()
                        };
                    }
                    // Result, Running and Percent change together under the lock, so a reader
                    // holding the lock never sees Running false without the new Last.
                    lock (syncRoot)
                    {
                        Last = result;
                        Running = false;
                        Percent = 100;
                        Phase = StringTable.By();
                    }
                    // Called after Running is cleared and outside the lock, so the callback can
                    // call TryStart again without blocking.
                    onCompleted(result);
                }
                finally
                {
                    // The poll timer stays alive until the callback returns and is disposed before
                    // the token source it cancels.
                    timer.Dispose();
                }
            }
            finally
            {
                cts.Dispose();
            }
        });
        return true;
    }

    /// <summary>
    /// Updates the label and progress together under the same lock used by TryStart and completion.
    /// </summary>
    private void SetPhase(string text, int progress)
    {
        lock (syncRoot)
        {
            Phase = text;
            Percent = progress;
        }
    }

    /// <summary>
    /// Phases run in order: idle ping, download, upload, DNS, then evaluation. Any cancellation
    /// throws OperationCanceledException out to TryStart.
    /// </summary>
    private async Task<TestResult> RunTestAsync(IPAddress target, int? planMbps, int? secondaryLimit, CancellationToken token)
    {
        TestResult result = new TestResult
        {
            At = DateTime.Now
        };
        SetPhase(StringTable.Lj(), 2);
        // Six seconds of pings at about five per second give roughly 30 samples when replies are
        // fast.
        List<long?> idlePings = await PingSeriesAsync(target, TimeSpan.FromSeconds(6L), token);
        List<double> idleReplies = (from v in idlePings
            where v.HasValue
            select (double)v.Value).ToList();
        // Null when no ping succeeded, so Evaluate can tell "no reply" apart from a latency value.
        result.IdlePingMs = idleReplies.Count != 0 ? Math.Round(Median(idleReplies), 1) : null;
        // Jitter is the mean absolute difference between consecutive replies, e.g. 20, 24, 22 ms
        // gives differences 4 and 2, so 3.0 ms. Fewer than three replies yields null.
        result.JitterMs = idleReplies.Count >= 3 ? Math.Round(idleReplies.Zip(idleReplies.Skip(1), (a, b) => Math.Abs(a - b)).Average(), 1) : null;
        // Timeouts and failures count as lost, e.g. 3 nulls out of 30 pings gives 10.0 percent.
        result.LossPct = idlePings.Count == 0 ? 0.0 : Math.Round(100.0 * idlePings.Count(v => !v.HasValue) / idlePings.Count, 1);
        SetPhase(StringTable.LK(), 25);
        // Ping series starts before the download and runs for the same eight seconds, so its
        // samples measure latency under load.
        Task<List<long?>> downloadPingsTask = PingSeriesAsync(target, TimeSpan.FromSeconds(8L), token);
        result.DownMbps = await MeasureThroughputAsync(download: true, TimeSpan.FromSeconds(8L), token);
        List<long?> downloadPings = await downloadPingsTask;
        List<double> downloadReplies = downloadPings.Where(b => b.HasValue).Select(b => (double)b.Value).ToList();
        SetPhase(StringTable.Lk(), 55);
        Task<List<long?>> uploadPingsTask = PingSeriesAsync(target, TimeSpan.FromSeconds(6L), token);
        result.UpMbps = await MeasureThroughputAsync(download: false, TimeSpan.FromSeconds(6L), token);
        List<long?> uploadPings = await uploadPingsTask;
        List<double> uploadReplies = uploadPings.Where(c => c.HasValue).Select(c => (double)c.Value).ToList();
        // Only a series with at least five replies counts, so a load phase with too few replies
        // does not produce a loaded ping from noise.
        List<double> loadedMedians = new List<double>[] { downloadReplies, uploadReplies }.Where(list => list.Count >= 5).Select(Median).ToList();
        // Takes the worse of the two loaded medians, e.g. 45 ms while downloading and 70 ms while
        // uploading gives 70.
        result.LoadedPingMs = loadedMedians.Count != 0 ? Math.Round(loadedMedians.Max(), 1) : null;
        SetPhase(StringTable.LL(), 80);
        result.Dns = await ProbeDnsServersCoreAsync(token);
        SetPhase(StringTable.Ll(), 98);
        Evaluate(result, planMbps, secondaryLimit);
        return result;
    }

    /// <summary>
    /// Callers must pass a non-empty list, since an empty one would index out of range. For an even
    /// count it averages the middle pair, e.g. 1, 2, 3, 5 gives (2 + 3) / 2 = 2.5.
    /// </summary>
    private static double Median(List<double> values)
    {
        List<double> list = values.OrderBy(n => n).ToList();
        if (list.Count % 2 != 1)
        {
            return (list[list.Count / 2 - 1] + list[list.Count / 2]) / 2.0;
        }
        return list[list.Count / 2];
    }

    /// <summary>
    /// Each element is a round-trip time in milliseconds, or null for a timeout, a non-success
    /// status or a PingException.
    /// </summary>
    private static async Task<List<long?>> PingSeriesAsync(IPAddress target, TimeSpan duration, CancellationToken token)
    {
        List<long?> replies = new List<long?>();
        DateTime end = DateTime.UtcNow + duration;
        using Ping ping = new Ping();
        // The deadline is checked only before each ping, so the series can run past duration by up
        // to the 1000 ms ping timeout.
        while (DateTime.UtcNow < end)
        {
            token.ThrowIfCancellationRequested();
            DateTime started = DateTime.UtcNow;
            try
            {
                PingReply pingReply = await ping.SendPingAsync(target, 1000);
                replies.Add((pingReply.Status != IPStatus.Success) ? null : (long?)pingReply.RoundtripTime);
            }
            catch (PingException)
            {
                replies.Add(null);
            }
            // Pings start about 200 ms apart; a ping that already took 200 ms or more is followed
            // at once by the next.
            int wait = 200 - (int)(DateTime.UtcNow - started).TotalMilliseconds;
            if (wait > 0)
            {
                await Task.Delay(wait, token);
            }
        }
        return replies;
    }

    /// <summary>
    /// Null gives the StringTable.ik() text; otherwise the value is formatted and a suffix is
    /// appended.
    /// </summary>
    internal static string FormatMs(double? value)
    {
        if (value.HasValue)
        {
            return $"{value.Value.ToString(StringTable.Dl())}{StringTable.hf()}";
        }
        return StringTable.ik();
    }

    /// <summary>
    /// Returns megabits per second measured across parallel HTTP workers, or null if too little
    /// time passed after warm-up or no bytes were counted.
    /// </summary>
    private static async Task<double?> MeasureThroughputAsync(bool download, TimeSpan duration, CancellationToken token)
    {
        using CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(token);
        // The linked source stops the workers after duration and also stops them if the outer
        // token is cancelled.
        cts.CancelAfter(duration);
        long count = 0L;
        Stopwatch sw = Stopwatch.StartNew();
        // Bytes moved in the first second are not counted, so connection setup and slow start do
        // not pull the average down.
        TimeSpan warmUp = TimeSpan.FromSeconds(1L);
        // Four concurrent streams for download and three for upload.
        Task[] workers = (from _ in Enumerable.Range(0, download ? 4 : 3)
            select RunWorkerAsync()).ToArray();
        try
        {
            // Timeout cancellation and request errors are swallowed here; only cancellation of the
            // outer token lets the exception through.
            await Task.WhenAll(workers);
        }
        catch (Exception) when (!token.IsCancellationRequested)
        {
        }
        // Workers can also end quietly after the outer token is cancelled, so this throw turns
        // that case into a cancellation as well.
        token.ThrowIfCancellationRequested();
        // Elapsed time is capped at duration because workers may take a moment to notice
        // cancellation, and the warm-up second is subtracted since those bytes were never counted.
        double seconds = Math.Min(sw.Elapsed.TotalSeconds, duration.TotalSeconds) - warmUp.TotalSeconds;
        if (seconds <= 0.5 || count == 0L)
        {
            return null;
        }
        // Example: 87,500,000 bytes over 8 s minus 1 s warm-up gives 87.5e6 * 8 / 7 / 1e6 = 100.0
        // Mbps.
        return Math.Round(count * 8L / seconds / 1000000.0, 1);

        void AddBytes(int bytes)
        {
            // Interlocked because every worker adds to the same counter at the same time.
            if (sw.Elapsed > warmUp)
            {
                Interlocked.Add(ref count, bytes);
            }
        }

        async Task RunWorkerAsync()
        {
            // Each worker repeats requests until the linked source cancels; a failed request
            // throws out of the worker and ends it.
            while (!cts.IsCancellationRequested)
            {
                if (download)
                {
                    using HttpResponseMessage response = await Client.GetAsync(StringTable.lA(), HttpCompletionOption.ResponseHeadersRead, cts.Token);
                    response.EnsureSuccessStatusCode();
                    await using Stream stream = await response.Content.ReadAsStreamAsync(cts.Token);
                    byte[] buffer = new byte[65536];
                    int read;
                    // Every chunk read is counted as it arrives, so a download cut off
                    // mid-response still adds its bytes.
                    while ((read = await stream.ReadAsync(buffer, cts.Token)) > 0)
                    {
                        AddBytes(read);
                    }
                }
                else
                {
                    using HttpResponseMessage response = await Client.PostAsync(StringTable.la(), new RandomUploadContent(8000000L, AddBytes), cts.Token);
                }
            }
        }
    }

    /// <summary>
    /// Lists IPv4 resolvers of interfaces that are up, not loopback, and have an IPv4 gateway other
    /// than 0.0.0.0. Duplicates are removed, and the order follows interface enumeration, which
    /// decides what the probe treats as current.
    /// </summary>
    public static List<IPAddress> GetDnsServers()
    {
        return NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .Select(n => n.GetIPProperties())
            .Where(p => p.GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork && !g.Address.Equals(IPAddress.Any)))
            .SelectMany(p => p.DnsAddresses)
            .Where(a => a.AddressFamily == AddressFamily.InterNetwork)
            .Distinct()
            .ToList();
    }

    public static Task<List<DnsServer>> ProbeDnsServersAsync(CancellationToken token)
    {
        return ProbeDnsServersCoreAsync(token);
    }

    /// <summary>
    /// Returns one entry per target, with the system resolver first when one exists, followed by
    /// the public resolvers.
    /// </summary>
    private static async Task<List<DnsServer>> ProbeDnsServersCoreAsync(CancellationToken token)
    {
        IPAddress currentDns = GetDnsServers().FirstOrDefault();
        List<(string Name, IPAddress Address, bool Current)> targets = new List<(string, IPAddress, bool)>();
        if (currentDns != null)
        {
            // A public entry with the same address supplies the name; otherwise the name depends
            // on whether the address is private or local.
            string name = PublicDnsServers.FirstOrDefault(p => p.Ip == currentDns.ToString()).Name ?? (IpAddressHelper.IsPrivateOrLocal(currentDns) ? StringTable.LJ() : StringTable.Li());
            targets.Add((name, currentDns, true));
        }
        foreach ((string name, string ip) in PublicDnsServers)
        {
            // Skips the public entry equal to the current resolver, so that address is not probed
            // twice.
            if (currentDns == null || ip != currentDns.ToString())
            {
                targets.Add((name, IPAddress.Parse(ip), false));
            }
        }
        // Targets are probed in parallel, but each target queries its domains one after another,
        // so a target with eight 1500 ms timeouts takes about 12 seconds.
        return (await Task.WhenAll(targets.Select(async target =>
        {
            int fails = 0;
            List<double> latencies = new List<double>();
            foreach (string host in DnsTestDomains)
            {
                double? ms = await QueryDnsLatencyAsync(target.Address, host, 1500, token);
                if (ms.HasValue)
                {
                    latencies.Add(ms.Value);
                }
                else
                {
                    fails++;
                }
            }
            return new DnsServer
            {
                Name = target.Name,
                Address = target.Address.ToString(),
                Current = target.Current,
                MedianMs = latencies.Count == 0 ? null : Math.Round(Median(latencies), 1),
                Fails = fails,
                Queries = DnsTestDomains.Length
            };
        }))).ToList();
    }

    /// <summary>
    /// Sends one DNS A query over UDP port 53 and returns the time until a matching reply as
    /// milliseconds. It returns null on timeout, socket error or an unusable response code, and
    /// throws only if the caller's token is cancelled.
    /// </summary>
    public static async Task<double?> QueryDnsLatencyAsync(IPAddress server, string domain, int timeoutMs, CancellationToken token)
    {
        // Random.Next excludes the upper bound, so the id is between 1 and 65534.
        ushort id = (ushort)Random.Shared.Next(1, 65535);
        // The twelve-byte DNS header: id, flags with only recursion desired set, one question and
        // zero answer, authority and additional records.
        List<byte> query = new List<byte>
        {
            (byte)(id >> 8),
            (byte)id,
            1,
            0,
            0,
            1,
            0,
            0,
            0,
            0,
            0,
            0
        };
        // Each dot-separated label is written as a length byte followed by its ASCII bytes.
        string[] labels = domain.Split('.');
        foreach (string label in labels)
        {
            query.Add((byte)label.Length);
            query.AddRange(Encoding.ASCII.GetBytes(label));
        }
        // Root terminator, then QTYPE 1 (A) and QCLASS 1 (IN).
        query.AddRange(new byte[5] { 0, 0, 1, 0, 1 });
        using UdpClient udpClient = new UdpClient(server.AddressFamily);
        using CancellationTokenSource source = CancellationTokenSource.CreateLinkedTokenSource(token);
        source.CancelAfter(timeoutMs);
        Stopwatch sw = Stopwatch.StartNew();
        try
        {
            udpClient.Connect(server, 53);
            await udpClient.SendAsync(query.ToArray(), source.Token);
            while (true)
            {
                // Packets that are too short or carry another id are ignored, and the loop waits
                // again until the timeout.
                UdpReceiveResult udpReceiveResult = await udpClient.ReceiveAsync(source.Token);
                byte[] buffer = udpReceiveResult.Buffer;
                if (buffer.Length >= 12 && buffer[0] == (byte)(id >> 8) && buffer[1] == (byte)id)
                {
                    // The low four bits of the fourth byte are the response code. NOERROR (0) and
                    // NXDOMAIN (3) both show that the server answered and count as latency; any
                    // other code gives null.
                    switch (buffer[3] & 0xF)
                    {
                    default:
                        return null;
                    case 0:
                    case 3:
                        return Math.Round(sw.Elapsed.TotalMilliseconds, 1);
                    }
                }
            }
        }
        catch (OperationCanceledException) when (!token.IsCancellationRequested)
        {
            return null;
        }
        catch (SocketException)
        {
            return null;
        }
    }

    /// <summary>
    /// Appends rated items to result.Items and derives the overall level, title and text from them.
    /// Thresholds sort each metric into three tiers, from StringTable.DI() through StringTable.Dz()
    /// to StringTable.fh().
    /// </summary>
    private static void Evaluate(TestResult result, int? planMbps, int? secondaryLimit)
    {
        List<ResultItem> items = result.Items;
        if (!result.IdlePingMs.HasValue)
        {
            items.Add(new ResultItem
            {
                Key = StringTable.IY(),
                Level = StringTable.fh(),
                Title = StringTable.Ev(),
                Value = StringTable.hx(),
                Text = StringTable.Iy()
            });
        }
        else
        {
            // Example: 55 ms idle ping is above 40 and at most 80, so it gets the StringTable.Dz()
            // tier.
            string pingLevel = result.IdlePingMs <= 40.0 ? StringTable.DI() : result.IdlePingMs <= 80.0 ? StringTable.Dz() : StringTable.fh();
            items.Add(new ResultItem
            {
                Key = StringTable.IY(),
                Level = pingLevel,
                Title = StringTable.IZ(),
                Value = FormatMs(result.IdlePingMs),
                Text = pingLevel != StringTable.DI() ? StringTable.Iz() : StringTable.iA()
            });
        }
        // Any loss at all leaves the StringTable.DI() tier; 3 percent or more reaches the
        // StringTable.fh() tier.
        string lossLevel = result.LossPct == 0.0 ? StringTable.DI() : result.LossPct < 3.0 ? StringTable.Dz() : StringTable.fh();
        items.Add(new ResultItem
        {
            Key = StringTable.ia(),
            Level = lossLevel,
            Title = StringTable.iB(),
            Value = $"{result.LossPct.ToString(StringTable.ib())}{StringTable.hD()}",
            Text = lossLevel == StringTable.DI() ? StringTable.ic() : StringTable.iC()
        });
        if (result.JitterMs.HasValue)
        {
            string jitterLevel = result.JitterMs <= 8.0 ? StringTable.DI() : result.JitterMs <= 20.0 ? StringTable.Dz() : StringTable.fh();
            items.Add(new ResultItem
            {
                Key = StringTable.iD(),
                Level = jitterLevel,
                Title = StringTable.id(),
                Value = FormatMs(result.JitterMs),
                Text = jitterLevel == StringTable.DI() ? StringTable.ie() : StringTable.iE()
            });
        }
        if (result.LoadedPingMs.HasValue && result.IdlePingMs.HasValue)
        {
            // Extra latency under load, clamped at zero because loaded pings can come out lower
            // than idle ones. Example: idle 20 and loaded 95 give 75, in the middle tier.
            double bufferbloat = Math.Max(0.0, result.LoadedPingMs.Value - result.IdlePingMs.Value);
            string bloatLevel = bufferbloat <= 30.0 ? StringTable.DI() : bufferbloat <= 100.0 ? StringTable.Dz() : StringTable.fh();
            items.Add(new ResultItem
            {
                Key = StringTable.iF(),
                Level = bloatLevel,
                Title = StringTable.@if(),
                Value = $"{StringTable.iG()}{bufferbloat.ToString(StringTable.Dl())}{StringTable.hf()}",
                Text = bloatLevel != StringTable.DI() ? $"{StringTable.ig()}{bufferbloat.ToString(StringTable.Dl())}{StringTable.iH()}" : StringTable.ih()
            });
        }
        if (result.DownMbps.HasValue || result.UpMbps.HasValue)
        {
            string speedText = StringTable.iI();
            string speedLevel = StringTable.Dm();
            // Without a positive plan speed and a download figure, the item keeps the
            // StringTable.Dm() level and the generic text.
            if (planMbps.HasValue && planMbps.Value > 0 && result.DownMbps.HasValue)
            {
                // Example: 65 Mbps on a 100 Mbps plan gives 65 percent, which is at least 40 but
                // below 80, so the middle tier.
                double share = 100.0 * result.DownMbps.Value / planMbps.Value;
                speedText = $"{share.ToString(StringTable.Dl())}{StringTable.ii()}{planMbps}{StringTable.iJ()}" + (share < 40.0 ? StringTable.ij() : StringTable.By());
                speedLevel = share >= 80.0 ? StringTable.DI() : share >= 40.0 ? StringTable.Dz() : StringTable.fh();
            }
            items.Add(new ResultItem
            {
                Key = StringTable.Fs(),
                Level = speedLevel,
                Title = StringTable.iK(),
                Value = $"{result.DownMbps?.ToString(StringTable.Dl()) ?? StringTable.ik()}{StringTable.iL()}{result.UpMbps?.ToString(StringTable.Dl()) ?? StringTable.ik()}{StringTable.il()}",
                Text = speedText
            });
        }
        DnsServer current = result.Dns.FirstOrDefault(d => d.Current);
        // The best alternative must not be the current resolver, must have a median and at most
        // one failed query.
        DnsServer best = result.Dns.Where(d => !d.Current && d.MedianMs.HasValue && d.Fails <= 1).OrderBy(d => d.MedianMs).FirstOrDefault();
        if (current != null)
        {
            bool dnsWarning = !current.MedianMs.HasValue || current.Fails >= 2;
            // Slowness alone warns only if the current resolver is over 40 ms slower than the best
            // and above 60 ms. Current 110 against best 30 warns; current 55 against best 10 does
            // not.
            if (!dnsWarning && best != null && current.MedianMs > best.MedianMs + 40.0 && current.MedianMs > 60.0)
            {
                dnsWarning = true;
            }
            items.Add(new ResultItem
            {
                Key = StringTable.cn(),
                Level = dnsWarning ? StringTable.Dz() : StringTable.DI(),
                Title = StringTable.iM(),
                Value = !current.MedianMs.HasValue ? StringTable.iN() : $"{current.MedianMs.Value.ToString(StringTable.Dl())}{StringTable.hf()}" + (current.Fails > 0 ? $"{StringTable.Ds()}{current.Fails}{StringTable.im()}" : StringTable.By()),
                Text = !dnsWarning || best == null ? StringTable.@in() : $"{StringTable.iO()}{best.Name}{StringTable.Hm()}{best.Address}{StringTable.io()}{best.MedianMs.Value.ToString(StringTable.Dl())}{StringTable.iP()}"
            });
        }
        // Only the three tier levels are checked, so a speed item at StringTable.Dm() does not
        // change the overall level.
        bool anyCritical = items.Any(x => x.Level == StringTable.fh());
        bool anyWarning = items.Any(x => x.Level == StringTable.Dz());
        result.Level = anyCritical ? StringTable.fh() : anyWarning ? StringTable.Dz() : StringTable.DI();
        result.Title = anyCritical ? StringTable.iq() : anyWarning ? StringTable.iQ() : StringTable.ip();
        // The overall text comes from the first item at the worst tier present, in the order the
        // items were added above.
        ResultItem worst = items.FirstOrDefault(x => x.Level == StringTable.fh()) ?? items.FirstOrDefault(x => x.Level == StringTable.Dz());
        result.Text = worst?.Text ?? StringTable.iR();
    }

    /// <summary>
    /// Request body of a fixed length that reports each chunk as it is written, so upload progress
    /// is counted as data goes out and not when the response arrives.
    /// </summary>
    private sealed class RandomUploadContent : HttpContent
    {
        private long length;

        private Action<int> onWritten;

        public RandomUploadContent(long length, Action<int> onWritten)
        {
            this.length = length;
            this.onWritten = onWritten;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            byte[] buf = new byte[65536];
            // One random buffer is filled once and sent repeatedly, so producing data costs almost
            // nothing during the measurement.
            Random.Shared.NextBytes(buf);
            for (long written = 0L; written < length;)
            {
                // Example: 8,000,000 bytes is 122 full 65,536-byte chunks (7,995,392 bytes) plus a
                // final chunk of 4,608.
                int chunk = (int)Math.Min(buf.Length, length - written);
                await stream.WriteAsync(buf.AsMemory(0, chunk));
                onWritten(chunk);
                written += chunk;
            }
        }

        /// <summary>
        /// The length is known in advance, so the request can carry a Content-Length header.
        /// </summary>
        protected override bool TryComputeLength(out long length)
        {
            length = this.length;
            return true;
        }
    }
}
