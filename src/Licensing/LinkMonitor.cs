/*
 * Tracks one device's traffic per remote address. RecordSample counts packets per second for every
 * remote, and for the remote of the open session it also records gaps between consecutive
 * timestamps and gaps at or above PeakThresholdMs. Tick is called periodically and does the rest.
 * It picks the busiest remote with balanced two-way traffic and opens a session once that remote
 * has led three Ticks in a row. It then scans for low-rate seconds against a median baseline and
 * closes the session when traffic goes quiet or stays below half the baseline. All state sits
 * behind one lock, and the location lookup and the MatchEnded event are started only after that
 * lock is released.
 */
using System.Net;
using PitchRadar.Core;

namespace Licensing;

/// <summary>
/// 单个设备的链路监测：按对端统计每秒收发包数，识别当前会话的对端，并记录延迟尖峰与低流量秒。
/// </summary>
public sealed class LinkMonitor
{
    public string Id { get; }
    private readonly object _lock = new();
    /// <summary>
    /// Per-remote second buckets. Tick drops a remote after 30 s without samples unless it is the
    /// current session's remote, and trims buckets older than 130 s.
    /// </summary>
    private readonly Dictionary<IPAddress, RemoteHistory> _remotes = new();
    /// <summary>
    /// Event log, trimmed to the newest 200 entries by AddEventNoLock.
    /// </summary>
    private readonly List<EventEntry> _events = new();
    private readonly Func<IPAddress, Task<IpLookupResult>> _lookup;
    private ActiveSession? _current;
    /// <summary>
    /// The remote that led the last Tick. _candidateRun counts how many consecutive Ticks it has
    /// led, and a session opens when that count reaches MatchConfirmRun.
    /// </summary>
    private IPAddress? _candidate;
    private int _candidateRun;
    /// <summary>
    /// Consecutive Ticks in which the current remote averaged under 3 incoming packets per second.
    /// </summary>
    private int _quietRun;
    /// <summary>
    /// Consecutive Ticks below half the baseline. _quietStart marks where that stretch began and is
    /// used as the session end if it closes the session.
    /// </summary>
    private int _belowHalfRun;
    private DateTime? _quietStart;
    /// <summary>
    /// The last closed remote and when it closed, used by Tick to avoid reopening it at once.
    /// </summary>
    private IPAddress? _lastEnded;
    private DateTime _lastEndedAt;
    /// <summary>
    /// Raised from Finish, outside the lock, only for sessions of at least 60 s that are not
    /// treated as low-rate noise.
    /// </summary>
    public event Action<SpeedTestResult>? MatchEnded;

    /// <summary>
    /// Gap in milliseconds between consecutive timestamps from which a gap counts as a peak. Gaps
    /// of 100 ms or more are also counted as big peaks.
    /// </summary>
    public int PeakThresholdMs { get; set; } = 50;

    private const int ActiveMinRxRate = 20;
    private const int MatchConfirmRun = 3;
    private const int RunEnded = 3;
    private const int RunDropped = 8;
    private const int RunQuietComeback = 15;
    private const int MatchQuietShortSec = 200;
    private const int BaselineStuckSec = 40;
    private const int BaselineStuckRun = 3;
    private const int RateNoiseSec = 60;
    private const double RateNoiseMbps = 0.5;
    private const int ServerSmoothSec = 15;
    private const double ServerSwitchMargin = 30;

    public LinkMonitor(string id, Func<IPAddress, Task<IpLookupResult>> lookup)
    {
        Id = id;
        _lookup = lookup;
    }

    /// <summary>
    /// Whole seconds since DateTime's epoch, used as the bucket key everywhere, so all per-second
    /// counts share one clock.
    /// </summary>
    private static long SecondOf(DateTime t) => t.Ticks / TimeSpan.TicksPerSecond;

    public void RecordEvent(string level, string text, DateTime? at = null, string? side = null)
    {
        lock (_lock) AddEventNoLock(level, text, at ?? DateTime.Now, side);
    }

    private void AddEventNoLock(string level, string text, DateTime at, string? side = null)
    {
        _events.Add(new EventEntry(at, level, text, side));
        // Removes from the front, which holds the entry added earliest.
        if (_events.Count > 200) _events.RemoveAt(0);
    }

    public IPAddress? CurrentRemote { get { lock (_lock) return _current?.Remote; } }
    /// <summary>
    /// Yields the remote only after the lookup has stored a Location whose Kind equals
    /// Resources.Messages.bV(). While the lookup is pending it yields null.
    /// </summary>
    public IPAddress? CurrentServer { get { lock (_lock) return _current?.Location?.Kind == Resources.Messages.bV() ? _current.Remote : null; } }
    public bool CurrentIsP2P { get { lock (_lock) return _current?.IsP2P ?? false; } }

    public void RecordSample(IPAddress remote, bool incoming, double timestampMs, DateTime at)
    {
        lock (_lock)
        {
            // The first sample from an address creates its history, so every address seen gets
            // per-second buckets.
            if (!_remotes.TryGetValue(remote, out var s)) _remotes[remote] = s = new RemoteHistory();
            s.LastSeen = at;
            long sec = SecondOf(at);
            // Incoming samples are counted in RxCounts and all others in TxCounts.
            // Mean3, Active and ScanRun read the buckets with this mapping.
            var bucket = incoming ? s.RxCounts : s.TxCounts;
            bucket[sec] = bucket.GetValueOrDefault(sec) + 1;

            var c = _current;
            if (c is null || !c.Remote.Equals(remote)) return;
            // Advanced by both incoming and outgoing samples of the current remote. It becomes the
            // session end when Tick closes the session after RunDropped quiet Ticks.
            if (at > c.LastRxAt) c.LastRxAt = at;
            // Gaps in the session's first second are kept as intervals but never counted as peaks.
            bool pastFirstSecond = (at - c.StartedAt).TotalSeconds > 1;
            if (incoming)
            {
                c.RxSamples++;
                if (c.PrevRxTime >= 0)
                {
                    double d = timestampMs - c.PrevRxTime;
                    // A timestamp earlier than the previous one is skipped for statistics, but
                    // PrevRxTime still moves to it, so the next gap is measured from it.
                    if (d >= 0)
                    {
                        c.RxIntervals.Add(d);
                        if (d >= PeakThresholdMs && pastFirstSecond)
                        {
                            c.RxPeaks.Add((at, d));
                            // At most one moment is added per second however many peaks arrive in
                            // that second.
                            if ((at - c.LastMomentAt).TotalSeconds >= 1)
                            {
                                c.LastMomentAt = at;
                                // The window reaches back by the gap. For example, a 120 ms gap
                                // seen at 05.300 s spans 05.180 s to 05.300 s and is large because
                                // 120 ≥ 100.
                                c.Moments.Add(new TransactionWindow
                                {
                                    StartedAt = at.AddMilliseconds(-d),
                                    Until = at, IsLarge = d >= 100,
                                    Detail = $"收包间隔 {d:F1} 毫秒"
                                });
                            }
                        }
                    }
                }
                c.PrevRxTime = timestampMs;
            }
            else
            {
                c.TxSamples++;
                if (c.PrevTxTime >= 0)
                {
                    double d = timestampMs - c.PrevTxTime;
                    if (d >= 0)
                    {
                        c.TxIntervals.Add(d);
                        if (d >= PeakThresholdMs && pastFirstSecond) c.TxPeaks.Add(at);
                    }
                }
                c.PrevTxTime = timestampMs;
            }
        }
    }

    /// <summary>
    /// Averages the three seconds ending three seconds before t, skipping the newest, still-filling
    /// seconds. For t = 100 it sums seconds 95, 96 and 97 and divides by 3. Missing seconds count
    /// as zero.
    /// </summary>
    private static double Mean3(RemoteHistory s, long t, bool tx = false)
    {
        var counts = tx ? s.TxCounts : s.RxCounts;
        long end = t - 3 + 1;
        int sum = 0;
        for (long k = end - 3; k < end; k++) sum += counts.GetValueOrDefault(k);
        return sum / 3d;
    }

    /// <summary>
    /// A remote is active when it receives at least 20 and sends at least 10 packets per second and
    /// neither direction exceeds three times the other. For example, 60 received and 15 sent
    /// passes, but 60 received and 19 sent fails because 60 &gt; 57.
    /// </summary>
    private static bool Active(RemoteHistory s, long t)
    {
        double recent = Mean3(s, t);
        double up = Mean3(s, t, true);
        return recent >= ActiveMinRxRate && up >= 10 && recent <= up * 3 && up <= recent * 3;
    }

    /// <summary>主机对端判定与一致性突发判定。</summary>
    public void Tick(DateTime at)
    {
        SpeedTestResult? ended = null;
        ActiveSession? started = null;
        lock (_lock)
        {
            long nowSec = SecondOf(at);
            IPAddress? best = null;
            double bestRecent = 0;
            foreach (var (ip, s) in _remotes)
            {
                // Only active remotes compete. Ties keep the first remote found with the highest
                // receive mean.
                if (!Active(s, nowSec)) continue;
                double recent = Mean3(s, nowSec);
                if (recent > bestRecent) { bestRecent = recent; best = ip; }
            }
            // The remote whose session ended less than 10 minutes ago cannot reopen one unless it
            // averages at least 30 incoming packets per second.
            if (best is not null && best.Equals(_lastEnded) && (at - _lastEndedAt).TotalMinutes < 10 && bestRecent < 30)
                best = null;                                            // 对方尚未停止发送，不是新的客户端

            if (_current is null)
            {
                if (best is not null)
                {
                    // The run resets to 1 whenever a different remote leads, so three consecutive
                    // Ticks led by the same remote are needed.
                    _candidateRun = _candidate?.Equals(best) == true ? _candidateRun + 1 : 1;
                    _candidate = best;
                    if (_candidateRun >= MatchConfirmRun)
                        {
                            // The start is backdated 5 s to cover the averaged window that
                            // qualified the remote. Scanning begins at the second just before
                            // nowSec - 3 is reached.
                            _current = new ActiveSession { Remote = best, StartedAt = at.AddSeconds(-5), LastScanned = nowSec - 3 };
                            started = _current;
                            _quietRun = 0; _belowHalfRun = 0; _quietStart = null;
                        }
                }
                else { _candidate = null; _candidateRun = 0; }
            }
            else
            {
                _remotes.TryGetValue(_current.Remote, out var cs);
                double recentCur = cs is null ? 0 : Mean3(cs, nowSec);
                // This count does not depend on the baseline, so it also ends sessions that never
                // collected ten recorded seconds.
                _quietRun = recentCur < 3 ? _quietRun + 1 : 0;
                int refBase = cs is null ? 0 : BaselineAt(_current, cs, nowSec - 3);
                // Needs a baseline of at least 30. For example, with a baseline of 80 a recent
                // mean under 40 extends the below-half run.
                if (refBase >= 30 && recentCur < refBase * 0.5)
                {
                    _belowHalfRun++;
                    _quietStart ??= at.AddSeconds(-5);
                }
                else { _belowHalfRun = 0; _quietStart = null; }
                // A session older than 60 s whose baseline lies between 1 and 29 packets per
                // second ends at once.
                bool droppedQuick = refBase > 0 && refBase < 30 && (at - _current.StartedAt).TotalSeconds > 60;

                if (_quietRun >= RunDropped || _belowHalfRun >= RunQuietComeback || droppedQuick)
                {
                    // The end is chosen by how the session closed. If it ended below half the
                    // baseline or by droppedQuick, the end is _quietStart or now. If it went
                    // quiet, the end is the last sample time or, with no samples, now minus 11 s.
                    var end = _quietRun < RunDropped ? (_quietStart ?? at) :
                        _current.LastRxAt == default ? at.AddSeconds(-(RunEnded + 8)) : _current.LastRxAt;
                    if (_belowHalfRun >= RunQuietComeback && !droppedQuick)
                        AddEventNoLock("信息", $"静息恢复（基线 {refBase} 包 / 秒，近 3 秒仅 {recentCur:F1} 包 / 秒，静息连续超过 15 秒），已结束本次突发", at);
                    ended = SummarizeMatch(_current, end);
                    _lastEnded = _current.Remote; _lastEndedAt = at;
                    _current = null; _candidate = null; _candidateRun = 0;
                    _belowHalfRun = 0; _quietStart = null;
                }
                else if (cs is not null) ScanRun(_current, cs, nowSec);
            }

            // The list is materialised first because entries are removed from the dictionary while
            // iterating.
            foreach (var ip in _remotes.Where(kv => (at - kv.Value.LastSeen).TotalSeconds > 30).Select(kv => kv.Key).ToList())
                if (_current is null || !ip.Equals(_current.Remote)) _remotes.Remove(ip);
            foreach (var rs in _remotes.Values)
                foreach (var bucket in new[] { rs.RxCounts, rs.TxCounts })
                    foreach (var old in bucket.Keys.Where(k => k < nowSec - 130).ToList()) bucket.Remove(old);
        }
        // The lookup and Finish run after the lock is released. The lookup is not awaited, so Tick
        // returns before the location is known.
        if (started is not null) _ = LookupLocation(started);
        Finish(ended);
    }

    private void Finish(SpeedTestResult? m)
    {
        if (m is null) return;
        // Sessions shorter than 60 s are logged and not reported.
        if ((m.End - m.Start).TotalSeconds < 60)
        {
            RecordEvent("信息", Resources.Messages.Do());
            return;
        }
        // A receive rate above 0 and below 30 packets per second is logged as noise instead of
        // raising MatchEnded.
        if (m.RxRate is { } rr && rr > 0 && rr < 30)
        {
            RecordEvent("信息", $"静息恢复（基线 {m.RxRate:F1} 包 / 秒），按噪声处理");
            return;
        }
        MatchEnded?.Invoke(m);
    }

    private async Task LookupLocation(ActiveSession session)
    {
        RecordEvent("信息", Resources.Messages.jI());
        IpLookupResult info;
        try
        {
            info = await _lookup(session.Remote);
        }
        catch
        {
            // Any lookup failure stores an empty result, so Location is no longer null and
            // Snapshot stops reporting it as resolving.
            info = new IpLookupResult();
        }
        lock (_lock) session.Location = info;
        string text = info.Kind == Resources.Messages.bV() ? Resources.Messages.ji() + DescribeLocation(info) + Resources.Messages.Dx() :
            info.Kind == Resources.Messages.bv() ? Resources.Messages.jJ() :
            Resources.Messages.jj() + DescribeLocation(info) + Resources.Messages.Gg();
        RecordEvent("信息", text);
    }

    public static string DescribeLocation(IpLookupResult? info, bool hideCountry = false)
    {
        if (info is null) return Resources.Messages.DQ();
        if (info.Kind == Resources.Messages.bv())
        {
            if (!hideCountry && !string.IsNullOrWhiteSpace(info.Country)) return Resources.Messages.Dq() + info.Country;
            return Resources.Messages.DR();
        }
        // Joins city and country, skipping blank parts. The name falls back from Provider to Org
        // to Hostname to a fixed text.
        string place = string.Join(Resources.Messages.Dr(), new[] { info.City, info.Country }.Where(s => !string.IsNullOrWhiteSpace(s)));
        string name = info.Provider ?? info.Org ?? info.Hostname ?? Resources.Messages.DS();
        return !string.IsNullOrEmpty(place) ? name + Resources.Messages.Ds() + place : name;
    }

    /// <summary>
    /// Walks each second not yet scanned, from 15 s after the start up to three seconds ago.
    /// Consecutive seconds below 85% of the baseline collect in LowRun, which can stay open across
    /// Ticks until a normal second closes it.
    /// </summary>
    private void ScanRun(ActiveSession m, RemoteHistory s, long nowSec)
    {
        long upTo = nowSec - 3;
        long from = SecondOf(m.StartedAt) + 15;
        int baseline = BaselineAt(m, s, upTo);
        // With a baseline under 10, or fewer than ten recorded seconds, the seconds are marked
        // scanned without being checked and are never revisited.
        if (baseline < 10)
        {
            m.LastScanned = upTo;
            return;
        }
        for (long sec = Math.Max(m.LastScanned + 1, from); sec <= upTo; sec++)
        {
            int count = s.RxCounts.GetValueOrDefault(sec);
            // For example, with a baseline of 60 the threshold is 51, so counts 60, 40, 45 and 58
            // form a two-second run that the count of 58 closes.
            if (count < baseline * 0.85)
            {
                m.LowRun.Add((sec, count));
            }
            else if (m.LowRun.Count != 0)
            {
                var first = m.LowRun[0];
                long startSec = first.Sec;
                long endSec = m.LowRun[^1].Sec + 1;
                // The run counts as a stall only if a receive peak falls within its seconds or the
                // second just after it. Otherwise it is only logged as an event.
                bool hasPeak = m.RxPeaks.Any(p => SecondOf(p.At) >= startSec && SecondOf(p.At) <= endSec);
                var start = new DateTime(startSec * TimeSpan.TicksPerSecond);
                if (hasPeak)
                {
                    foreach (var low in m.LowRun) m.LowSecondSet.Add(low.Sec);
                    string detail = m.LowRun.Count != 1
                        ? $"{Resources.Messages.DT()}{m.LowRun.Count}{Resources.Messages.Dt()}{m.LowRun.Min(p => p.Count)}{Resources.Messages.DU()}{baseline}{Resources.Messages.Du()}"
                        : $"{Resources.Messages.DV()}{first.Count}{Resources.Messages.Dv()}{baseline}{Resources.Messages.Du()}";
                    m.Moments.Add(new TransactionWindow
                    {
                        StartedAt = start,
                        Until = new DateTime(endSec * TimeSpan.TicksPerSecond),
                        IsLarge = m.LowRun.Count >= 2,
                        Detail = detail
                    });
                }
                else
                {
                    AddEventNoLock("信息", $"{Resources.Messages.DW()}{m.LowRun.Count}{Resources.Messages.Dw()}", start);
                }
                // Cleared only after a normal second, so a run still open at upTo carries over to
                // the next scan.
                m.LowRun.Clear();
            }
        }
        m.LastScanned = Math.Max(m.LastScanned, upTo);
    }

    /// <summary>
    /// Takes the upper median of recorded per-second receive counts from the session start to
    /// lastSec. Seconds with no samples have no key and are not counted. Fewer than ten recorded
    /// seconds give 0; with exactly ten values it returns the sixth smallest.
    /// </summary>
    private static int BaselineAt(ActiveSession m, RemoteHistory s, long lastSec)
    {
        var counts = s.RxCounts.Where(kv => kv.Key >= SecondOf(m.StartedAt) && kv.Key <= lastSec).Select(kv => kv.Value).OrderBy(v => v).ToList();
        return counts.Count >= 10 ? counts[counts.Count / 2] : 0;
    }

    public void Reset(DateTime at)
    {
        SpeedTestResult? report = null;
        lock (_lock)
        {
            // A session is summarised only if it received at least one packet. The remote history
            // is then cleared, so detection starts over.
            if (_current is { RxSamples: > 0 } m)
                report = SummarizeMatch(m, m.LastRxAt == default ? at : m.LastRxAt);
            _current = null; _candidate = null;
            _candidateRun = 0; _quietRun = 0;
            _remotes.Clear();
        }
        Finish(report);
    }

    /// <summary>
    /// Live state of one session, mutated only under the owner's lock.
    /// </summary>
    private sealed class ActiveSession
    {
        public required IPAddress Remote;
        public DateTime StartedAt;
        public long RxSamples, TxSamples;
        public int LocalIncidents, RemoteIncidents;
        public DateTime LastRxAt;
        public IpLookupResult? Location;
        public long LastScanned;
        public bool IsP2P => Location?.Kind == Resources.Messages.bv();
        public double PrevRxTime = -1, PrevTxTime = -1;
        public readonly List<double> RxIntervals = new(), TxIntervals = new();
        public readonly List<(DateTime At, double Gap)> RxPeaks = new();
        public readonly List<DateTime> TxPeaks = new();
        public readonly HashSet<long> LowSecondSet = new();
        /// <summary>
        /// Low seconds of the run still open, carried between ScanRun calls.
        /// </summary>
        public readonly List<(long Sec, int Count)> LowRun = new();
        public readonly List<TransactionWindow> Moments = new();
        public readonly List<UsageMoment> SessionMoments = new();
        public DateTime LastMomentAt = DateTime.MinValue;
    }

    private sealed class RemoteHistory
    {
        public DateTime LastSeen;
        public readonly Dictionary<long, int> RxCounts = new();
        public readonly Dictionary<long, int> TxCounts = new();
    }

    public List<TransactionWindow> TakeMoments(DateTime t)
    {
        lock (_lock)
        {
            var m = _current;
            if (m is null) return new List<TransactionWindow>();
            var list = m.Moments.Where(d => d.Until <= t).ToList();
            foreach (var d in list)
            {
                m.Moments.Remove(d);
                d.TxStall = m.TxPeaks.Any(p => p >= d.StartedAt.AddSeconds(-1) && p <= d.Until.AddSeconds(1));
            }
            return list;
        }
    }

    public void AddSessionMoment(TransactionWindow d, string side, string? why, MomentUsage? use = null)
    {
        lock (_lock)
        {
            var m = _current;
            if (m is null) return;
            if (side == Resources.Messages.bY()) m.LocalIncidents++;
            else if (side == Resources.Messages.Cf()) m.RemoteIncidents++;
            if (m.SessionMoments.Count < 40)
                m.SessionMoments.Add(new UsageMoment { At = d.StartedAt, Side = side, Big = d.IsLarge, Detail = d.Detail, Why = string.IsNullOrEmpty(why) ? null : why,
                    HomeMbps = use?.HomeMbps, OthersMbps = use?.OthersMbps, App = use?.App, AppMbps = use?.AppMbps });
            string where = side == Resources.Messages.bY() ? "（的确是本机），本机监测到 " + why + Resources.Messages.Dx() :
                side == Resources.Messages.Cf() ? (m.IsP2P ? "（是对端），判定客户端属于端对端，对端的堵塞不折返至本机" : "（是对端）") : Resources.Messages.DZ();
            AddEventNoLock(d.IsLarge ? "异常" : "注意", d.Detail + " " + where, d.StartedAt, side == Resources.Messages.Dh() ? null : side);
        }
    }

    /// <summary>
    /// Returns the element at index n/2 and the element at floor(0.95n) clamped to the last index.
    /// For 20 values these are indices 10 and 19, so P95 equals the maximum. An empty list gives
    /// zeros.
    /// </summary>
    private static (double Mid, double P95, double Max) Stats(List<double> v)
    {
        if (v.Count == 0) return (0, 0, 0);
        var a = v.ToArray(); Array.Sort(a);
        return (a[a.Length / 2], a[(int)Math.Min(a.Length - 1, Math.Floor(a.Length * 0.95))], a[^1]);
    }

    private SpeedTestResult SummarizeMatch(ActiveSession m, DateTime end)
    {
        var r = Stats(m.RxIntervals);
        var t = Stats(m.TxIntervals);
        int big = m.RxPeaks.Count(p => p.Gap >= 100);
        // No major issue means no big peak, no low second and at most max(3, 3 per minute) peaks.
        // A 10-minute session tolerates 30 peaks.
        bool noMajor = big == 0 && m.LowSecondSet.Count == 0 && (m.RxPeaks.Count <= Math.Max(RunEnded, (end - m.StartedAt).TotalMinutes * 3));
        AddEventNoLock("信息", "突发结束", end);
        // Conditions are checked in order. No major issue wins, then only local incidents, then
        // only remote incidents, then mixed incidents, then low seconds, then the big-peak count.
        string result = noMajor ? "主机 → 对端，延迟尖峰" :
            m.LocalIncidents > 0 && m.RemoteIncidents == 0 ? Resources.Messages.dC() :
            m.RemoteIncidents > 0 && m.LocalIncidents == 0 ? (m.IsP2P ? Resources.Messages.dD() : Resources.Messages.dc()) :
            m.LocalIncidents > 0 ? $"{Resources.Messages.dd()}{m.LocalIncidents}{Resources.Messages.dE()}{m.RemoteIncidents} {(m.IsP2P ? Resources.Messages.dF() : Resources.Messages.de())}" :
            big <= 0 ? $"{m.LowSecondSet.Count}{Resources.Messages.df()}" :
            big != 1 ? $"{big}{Resources.Messages.dG()}" : Resources.Messages.dg();
        // RxRate divides all received samples by the session length, including the backdated 5 s.
        // It is 0 for sessions of one second or less.
        double seconds = (end - m.StartedAt).TotalSeconds;
        return new SpeedTestResult
        {
            Start = m.StartedAt, End = end, Device = Id,
            Remote = m.IsP2P ? "对端" : m.Remote.ToString(),
            Kind = m.Location?.Kind ?? Resources.Messages.Dh(),
            Where = DescribeLocation(m.Location),
            RxRate = seconds > 1 ? Math.Round(m.RxSamples / seconds, 1) : 0,
            RxMedianMs = Math.Round(r.Mid, 1),
            TxMedianMs = Math.Round(t.Mid, 1),
            Peaks = m.RxPeaks.Count,
            BigPeaks = big,
            LowSeconds = m.LowSecondSet.Count,
            LocalIncidents = m.LocalIncidents,
            RemoteIncidents = m.RemoteIncidents,
            Level = noMajor ? Resources.Messages.DI() : "注意",
            Result = result,
            Moments = m.SessionMoments.Count == 0 ? null : m.SessionMoments.ToList()
        };
    }

    public object Snapshot(DateTime at)
    {
        lock (_lock)
        {
            long nowSec = SecondOf(at);
            // Sixty receive counts for the seconds from nowSec - 62 to nowSec - 3. They stay zero
            // when no session is open.
            var sparks = new int[60];
            RemoteHistory? cs = null;
            if (_current is not null) _remotes.TryGetValue(_current.Remote, out cs);
            long lastSec = nowSec - 3;
            if (cs is not null)
                for (int i = 0; i < 60; i++) sparks[i] = cs.RxCounts.GetValueOrDefault(lastSec - 59 + i);
            object? match = null;
            if (_current is { } m)
            {
                var r = Stats(m.RxIntervals);
                var t = Stats(m.TxIntervals);
                int b = cs is null ? 0 : BaselineAt(m, cs, lastSec);
                bool p2p = m.IsP2P;
                // Active is true only during the session's first ServerSmoothSec seconds. Sediment
                // is the current baseline, 0 until ten seconds have been recorded.
                match = new
                {
                    Ip = p2p ? "对端" : m.Remote.ToString(), Kind = m.Location?.Kind ?? Resources.Messages.Dh(),
                    Resolving = m.Location == null,
                    Where = p2p ? Resources.Messages.DR() : m.Location?.Provider,
                    City = p2p ? null : m.Location?.City,
                    Country = p2p ? null : m.Location?.Country,
                    Hostname = p2p ? null : m.Location?.Hostname,
                    WhereDetail = DescribeLocation(m.Location, true),
                    Since = m.StartedAt,
                    Seconds = (int)(at - m.StartedAt).TotalSeconds,
                    Rx = new { Packets = m.RxSamples, MedianMs = Math.Round(r.Mid, 1), P95Ms = Math.Round(r.P95, 1), MaxMs = Math.Round(r.Max, 1) },
                    Tx = new { Packets = m.TxSamples, MedianMs = Math.Round(t.Mid, 1), P95Ms = Math.Round(t.P95, 1), MaxMs = Math.Round(t.Max, 1) },
                    Peaks = m.RxPeaks.Count,
                    BigPeaks = m.RxPeaks.Count(p => p.Gap >= 100),
                    LowSeconds = m.LowSecondSet.Count,
                    Incidents = new { local = m.LocalIncidents, remote = m.RemoteIncidents },
                    Active = (at - m.StartedAt).TotalSeconds < ServerSmoothSec,
                    Sediment = b
                };
            }
            // Returns the newest 40 events by time, whatever order they were added in.
            return new { Id, Remote = match, Sparks = sparks, Events = _events.OrderByDescending(e => e.At).Take(40).Select(e => new { Time = e.At.ToString("HH:mm:ss"), e.Level, e.Text, e.Side }).ToList() };
        }
    }

    public (int peaks, int big, int low, double mins, int local, int remote, bool p2p)? GetSessionStats()
    {
        lock (_lock)
        {
            var m = _current;
            if (m is null) return null;
            // Minutes are measured against the local clock and never fall below 0.1, so per-minute
            // rates derived from them stay finite.
            return (m.RxPeaks.Count, m.RxPeaks.Count(p => p.Gap >= 100), m.LowSecondSet.Count,
                Math.Max(0.1, (DateTime.Now - m.StartedAt).TotalMinutes), m.LocalIncidents, m.RemoteIncidents, m.IsP2P);
        }
    }
}
