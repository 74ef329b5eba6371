/*
 * Turns one speed-test run, or a set of tests and sessions, into JSON statistics objects whose
 * keys and labels all come from Messages. BuildReport filters the measurements once, dropping Test
 * entries and sorting by timestamp. That list then feeds the per-hop loss figures, the list of
 * high-loss samples and BuildLoadSummary, and the history block is added after them.
 * BuildSessionReport starts from the forecast JSON of ForecastMapper and adds usage from
 * BuildUsage, the latest completed test, and sessions grouped by hour band and by the reasons
 * NormalizeLabel returns. Both reports use BufferbloatMs, and they share no state except the
 * read-only Inv culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Messages = Licensing.Resources.Messages;

namespace Licensing;

/// <summary>
/// Pure-logic report building: turns one speed-test result, the link
/// measurements, past tests and past sessions into the JSON statistics
/// objects handed on for analysis. Side-effect free (no network, disk or UI
/// access).
/// </summary>
public static class ReportBuilder
{
    /// <summary>Wire schema of <see cref="BuildReport"/>.</summary>
    public const int SchemaVersion = 1;

    /// <summary>Culture used for formatting the wire dates.</summary>
    private static readonly CultureInfo Inv =
        CultureInfo.GetCultureInfo(Messages.CultureName());

    #region Run report

    /// <summary>Packet loss of one hop sample in percent (one decimal).</summary>
    private static double LossPercent(LinkSample sample)
    {
        // In this formula Index is the number sent and Count the number received, so Index 20 and
        // Count 18 give 10.0. A sample with Index 0 reports 0 instead of dividing by zero.
        if (sample.Index != 0)
            return Math.Round(100d * (sample.Index - sample.Count) / sample.Index, 1);
        return 0d;
    }

    /// <summary>
    /// Builds the per-run statistics report of one speed-test result: the
    /// result context, the headline statistics, the moments, the per-hop link
    /// measurements, the load summary, the test before this run and a short
    /// summary of the recent history.
    /// </summary>
    /// <param name="result">The run record.</param>
    /// <param name="measurements">The link measurements taken around the run.</param>
    /// <param name="testBefore">The speed test before this run, or null.</param>
    /// <param name="history">The earlier results.</param>
    /// <param name="link">The configured link value; only sent for the web device.</param>
    /// <param name="planDownMbps">The subscribed download speed, if known.</param>
    public static JsonObject BuildReport(
        SpeedTestResult result,
        List<Measurement> measurements,
        TestResult? testBefore,
        List<SpeedTestResult> history,
        string? link,
        int? planDownMbps = null)
    {
        // Every device other than the full-test device counts as web. This one flag chooses the
        // device label, whether the mobile note is sent and whether the link is sent.
        bool isWeb = result.Device != Messages.FullTestDevice();

        // The schema version and type go first, so the receiver can tell this run report from the
        // session report, whose type is set differently.
        var root = new JsonObject
        {
            [Messages.SchemaKey()] = SchemaVersion,
            [Messages.TypeKey()] = Messages.ResultKey(),
        };

        // --- RESULT ---
        var res = new JsonObject
        {
            [Messages.StartKey()] = result.Start.ToString(Messages.DateTimeFormat(), Inv),
            [Messages.EndKey()] = result.End.ToString(Messages.DateTimeFormat(), Inv),
            [Messages.DurationKey()] = (int)Math.Round((result.End - result.Start).TotalMinutes),
            [Messages.DeviceKey()] = isWeb ? Messages.WebDevice() : Messages.MobileDevice(),
            [Messages.KindKey()] = result.Kind == Messages.KindGood() ? Messages.GoodLabel()
                : result.Kind == Messages.KindBad() ? Messages.BadLabel()
                : Messages.NeutralLabel(),
            [Messages.WhereSide()] = WhereWords(result),
            [Messages.ResultTextKey()] = result.Result,
        };
        // The duration is the whole span rounded to the nearest minute, so 10:00:00 to 10:07:40 is
        // 7.67 minutes and becomes 8. Math.Round rounds halves to even. Any kind other than good
        // or bad gets the neutral label.
        root[Messages.ResultKey()] = res;

        // --- HEADLINE STATISTICS ---
        root[Messages.StatsKey()] = new JsonObject
        {
            [Messages.PingKey()] = result.PingMs.HasValue ? (JsonNode)Math.Round(result.PingMs.Value) : null,
            [Messages.RxMedianKey()] = result.RxMedianMs,
            [Messages.TxMedianKey()] = result.TxMedianMs,
            [Messages.PeaksKey()] = result.Peaks,
            [Messages.BigPeaksKey()] = result.BigPeaks,
            [Messages.LowSecondsKey()] = result.LowSeconds,
            [Messages.LocalIncidentsKey()] = result.LocalIncidents,
            [Messages.RemoteIncidentsKey()] = result.RemoteIncidents,
        };
        // This flag tells a missing moments list from an empty one. An empty list still gives true
        // even though the array stays empty.
        root[Messages.HasMomentsKey()] = result.Moments != null;

        // --- MOMENTS ---
        var momentsArr = new JsonArray();
        // A null list counts as empty, and at most the first 25 moments are sent, in list order.
        foreach (var t in (result.Moments ?? new List<UsageMoment>()).Take(25))
        {
            // The minute offset is floored and clamped at 0. A moment 90 s after the start gives
            // 1, and one 30 s before the start gives floor(-0.5) = -1, which becomes 0. On the
            // other side, the label depends on whether the whole run was bad.
            var mo = new JsonObject
            {
                [Messages.MinuteKey()] = Math.Max(0, (int)Math.Floor(
                    (t.At - result.Start).TotalMinutes)),
                [Messages.ClockKey()] = t.At.ToString(Messages.ClockFormat(), Inv),
                [Messages.SideKey()] = t.Side == Messages.WhereSide() ? Messages.WhereSideLabel()
                    : t.Side == Messages.OtherSide()
                        ? (result.Kind == Messages.KindBad() ? Messages.BadOtherSideLabel() : Messages.OtherSideLabel())
                        : Messages.UnknownSideLabel(),
                [Messages.BigKey()] = t.Big,
                [Messages.DetailKey()] = t.Detail,
                [Messages.WhyKey()] = t.Why,
            };
            // The net object is sent only when home Mbps or an app is known, and null otherwise.
            // Only the category from TrafficMonitor.CategorizeProcess is sent, never the raw app
            // name.
            mo[Messages.NetKey()] = t.HomeMbps is not null || t.App is not null
                ? new JsonObject
                {
                    [Messages.HomeMbpsKey()] = t.HomeMbps,
                    [Messages.OthersMbpsKey()] = t.OthersMbps,
                    [Messages.AppKey()] = t.App == null ? null : TrafficMonitor.CategorizeProcess(t.App),
                    [Messages.AppMbpsKey()] = t.AppMbps,
                }
                : null;

            momentsArr.Add(mo);
        }

        root[Messages.MomentsKey()] = momentsArr;

        // --- LINK MEASUREMENTS ---
        var samples = measurements
            .Where(m => !m.Test)
            .OrderBy(m => m.Timestamp)
            .ToList();

        // Test measurements are left out of samples, which are in timestamp order. That ordering
        // decides which bad samples the Take(15) below keeps.
        var hops = new JsonArray();
        foreach (var (name, select) in Hops())
        {
            // The hops are taken in the fixed order Hops gives. Samples where the hop is missing
            // or sent nothing are dropped, and a hop left with no samples is left out of the
            // array.
            var hopSamples = samples
                .Select(select)
                .Where(h => h != null && h.Index > 0)
                .Cast<LinkSample>()
                .ToList();
            if (hopSamples.Count == 0)
                continue;

            // Loss is worked out from summed counts, so it is weighted by packets sent. Samples of
            // 10/10 and 90/81 give 100 sent and 91 received, which is 9.0%, while averaging the
            // two percentages would give 5.0.
            int sent = hopSamples.Sum(h => h.Index);
            int received = hopSamples.Sum(h => h.Count);
            // Only samples that have a ratio count towards the average, which is null when no
            // sample has one.
            var ratios = hopSamples
                .Where(h => h.Ratio.HasValue)
                .Select(h => h.Ratio!.Value)
                .ToList();

            // HighLossCount counts this hop's samples with at least 5% loss by LossPercent, and
            // MaxBytes is the largest Total among them.
            hops.Add(new JsonObject
            {
                [Messages.HopKey()] = name,
                [Messages.LossKey()] = sent == 0 ? 0d : Math.Round(100d * (sent - received) / sent, 1),
                [Messages.HighLossCountKey()] = hopSamples.Count(h => LossPercent(h) >= 5d),
                [Messages.AverageKey()] = ratios.Count == 0 ? null : (JsonNode)Math.Round(ratios.Average(), 1),
                [Messages.MaxBytesKey()] = hopSamples.Max(h => h.Total),
            });
        }

        // A measurement counts as bad when any of its hops sent at least 10 and lost 5% or more.
        // Only the first 15 in time order are listed.
        var badSamples = new JsonArray();
        foreach (var m in samples
            .Where(m => new[] { m.Router, m.Modem, m.Net }
                .Any(h => h != null && h.Index >= 10 && LossPercent(h) >= 5d))
            .Take(15))
        {
            // A hop that is missing or sent nothing gets a null loss, not 0, so "no data" is not
            // mistaken for "no loss".
            badSamples.Add(new JsonObject
            {
                [Messages.ClockKey()] = m.Timestamp.ToString(Messages.SampleTimeFormat(), Inv),
                [Messages.RouterLossKey()] = m.Router != null && m.Router.Index > 0 ? (JsonNode)LossPercent(m.Router) : null,
                [Messages.ModemLossKey()] = m.Modem != null && m.Modem.Index > 0 ? (JsonNode)LossPercent(m.Modem) : null,
                [Messages.NetLossKey()] = m.Net != null && m.Net.Index > 0 ? (JsonNode)LossPercent(m.Net) : null,
                [Messages.NetRatioKey()] = m.Net?.Ratio is double ratio ? (JsonNode)Math.Round(ratio, 1) : null,
            });
        }

        // The mobile note is added only for the full-test device, matching isWeb being false.
        root[Messages.MeasurementsKey()] = new JsonObject
        {
            [Messages.SampleCountKey()] = samples.Count,
            [Messages.NoteKey()] = isWeb ? null : Messages.MobileNote(),
            [Messages.HopsKey()] = hops,
            [Messages.SamplesKey()] = badSamples,
        };

        // --- LINK ---
        root[Messages.LinkKey()] = isWeb ? link : null;

        // --- LOAD ---
        root[Messages.LoadKey()] = BuildLoadSummary(samples, planDownMbps);

        // --- TEST BEFORE ---
        if (testBefore is not null && !testBefore.Aborted)
        {
            // A test before the run is reported only when present and not aborted. Minutes ago is
            // not clamped, so a test dated after the run start gives a negative value. Bloat here
            // is plain loaded minus idle, rounded and not clamped at zero, unlike BufferbloatMs.
            root[Messages.TestBeforeKey()] = new JsonObject
            {
                [Messages.MinutesAgoKey()] = (int)Math.Round((result.Start - testBefore.At).TotalMinutes),
                [Messages.TitleKey()] = testBefore.Title,
                [Messages.IdlePingKey()] = testBefore.IdlePingMs.HasValue ? (JsonNode)Math.Round(testBefore.IdlePingMs.Value) : null,
                [Messages.LoadedPingKey()] = testBefore.LoadedPingMs.HasValue ? (JsonNode)Math.Round(testBefore.LoadedPingMs.Value) : null,
                [Messages.BloatKey()] = testBefore.IdlePingMs.HasValue && testBefore.LoadedPingMs.HasValue
                    ? (JsonNode)Math.Round(testBefore.LoadedPingMs.Value - testBefore.IdlePingMs.Value) : null,
                [Messages.LossKey()] = testBefore.LossPct,
            };
        }
        else
        {
            // The key is set to null instead of left out, so it appears in the report whether or
            // not a test exists.
            root[Messages.TestBeforeKey()] = null;
        }

        // --- HISTORY ---
        var recent = history
            .Where(r => r.Start != result.Start)
            .Take(20)
            .ToList();
        // The history drops the entry with this run's Start and keeps the first 20 in the caller's
        // order; it is not sorted here. Similar runs share both the kind and the raw Where text,
        // not the filtered words.
        var similar = recent
            .Where(r => r.Kind == result.Kind && r.Where == result.Where)
            .ToList();
        // Pings are sorted so that index Count / 2 picks the median. With an even count this is
        // the upper middle value: for 4 pings, index 2, the third smallest.
        var pings = recent
            .Where(r => r.PingMs.HasValue)
            .Select(r => r.PingMs!.Value)
            .OrderBy(p => p)
            .ToList();

        // The bad counts include only results whose Level equals the critical level.
        root[Messages.HistoryKey()] = new JsonObject
        {
            [Messages.TotalKey()] = recent.Count,
            [Messages.BadCountKey()] = recent.Count(r => r.Level == Messages.CriticalLevel()),
            [Messages.MedianPingKey()] = pings.Count == 0 ? null : (JsonNode)Math.Round(pings[pings.Count / 2]),
            [Messages.SimilarKey()] = new JsonObject
            {
                [Messages.TotalKey()] = similar.Count,
                [Messages.BadCountKey()] = similar.Count(r => r.Level == Messages.CriticalLevel()),
            },
        };

        return root;
    }

    /// <summary>
    /// Idle and loaded ping summary of the measurements; null when no idle
    /// ping was measured.
    /// </summary>
    private static JsonObject? BuildLoadSummary(List<Measurement> samples, int? planDownMbps)
    {
        // Only idle pings decide whether a summary exists. Loaded values without any idle ping
        // give null as well.
        var idle = samples.Where(m => m.PingDownMs.HasValue).ToList();
        if (idle.Count == 0)
            return null;

        var loaded = samples.Where(m => m.DownloadMs.HasValue).ToList();
        var node = new JsonObject
        {
            [Messages.LoadedTestedKey()] = loaded.Count > 0,
            [Messages.IdlePingAverageKey()] = Math.Round(idle.Average(m => m.PingDownMs!.Value), 1),
            [Messages.IdlePingMaxKey()] = idle.Max(m => m.PingDownMs!.Value),
            [Messages.PlanKey()] = planDownMbps,
        };

        // The loaded keys are added only when a loaded value exists, so they are absent rather
        // than null otherwise.
        if (loaded.Count > 0)
        {
            node[Messages.LoadedPingAverageKey()] = Math.Round(loaded.Average(m => m.DownloadMs!.Value), 1);
            node[Messages.LoadedPingMaxKey()] = loaded.Max(m => m.DownloadMs!.Value);
            // Bufferbloat is computed per measurement before the maximum is taken. DownloadMs 80
            // with PingDownMs 25 gives 55, and a measurement without an idle ping counts its full
            // loaded value.
            node[Messages.BufferbloatMaxKey()] = Math.Round(loaded.Max(m => BufferbloatMs(m)), 1);
        }

        return node;
    }

    /// <summary>
    /// The place words of a result without the words that hold digits; a
    /// bad result gets its own fixed label.
    /// </summary>
    private static string? WhereWords(SpeedTestResult result)
    {
        // A bad result always gets the fixed label, whatever its Where text holds.
        if (result.Kind == Messages.KindBad())
            return Messages.BadWhereLabel();

        if (string.IsNullOrWhiteSpace(result.Where))
            return null;

        // Words are split on single spaces, and any word holding a digit is dropped, so "Flat 3B
        // upstairs" becomes "Flat upstairs".
        var words = result.Where
            .Split(' ', StringSplitOptions.None)
            .Where(w => !w.Any(char.IsDigit));
        string joined = string.Join(' ', words).Trim();
        // Text that is blank or made only of words with digits gives null, not an empty string.
        return joined.Length != 0 ? joined : null;
    }

    /// <summary>The measured hops with their selectors.</summary>
    private static IEnumerable<(string Name, Func<Measurement, LinkSample?> Select)> Hops()
    {
        // This order (router, modem, net) is the order of the hops array in the report.
        return new (string, Func<Measurement, LinkSample?>)[]
        {
            (Messages.RouterName(), m => m.Router),
            (Messages.ModemName(), m => m.Modem),
            (Messages.NetName(), m => m.Net),
        };
    }

    #endregion

    #region Session report

    /// <summary>
    /// An advice line when the forecast span is short and there are too few
    /// tests and sessions to judge; otherwise null.
    /// </summary>
    public static string? GetAdvisory(object forecast, List<TestResult> tests, List<SpeedTestResult> sessions)
    {
        // A forecast that is not already a JsonNode is serialized with the shared JsonOptions, so
        // typed and prebuilt forecasts are read the same way.
        var node = forecast as JsonNode ?? JsonSerializer.SerializeToNode(forecast, JsonOptions.Options);
        // A missing or null span counts as 0. The advice is returned only when the span is under
        // 360, no test is complete and there are fewer than 3 sessions. Failing any one of these
        // gives null.
        if (((int?)node![Messages.SpanKey()]).GetValueOrDefault() < 360)
        {
            if (!tests.Any(t => !t.Aborted) && sessions.Count < 3)
                return Messages.NotEnoughDataAdvice();
        }

        return null;
    }

    /// <summary>
    /// Builds the session report: the forecast, the usage summary, the last
    /// completed speed test with DNS quality, and the sessions split into
    /// hour bands with the most frequent reasons.
    /// </summary>
    public static JsonObject BuildSessionReport(
        object forecast,
        List<TestResult> tests,
        List<SpeedTestResult> sessions,
        AppSettings settings,
        string? link,
        List<Measurement>? minutes = null)
    {
        // The forecast JSON is the base object, and the internal key is removed before the type,
        // link and usage are set on top of it.
        var root = ForecastMapper.BuildForecastJson(forecast);
        root.Remove(Messages.InternalKey());
        root[Messages.TypeKey()] = Messages.SessionType();
        root[Messages.LinkKey()] = link;
        // Null minutes are treated as an empty list, so usage then comes from the session apps
        // alone.
        root[Messages.UsageKey()] = BuildUsage(minutes ?? new List<Measurement>(), sessions, settings.PlanDownMbps);

        // Completed tests are sorted oldest first, so the last element is the most recent one.
        var done = tests
            .Where(t => !t.Aborted)
            .OrderBy(t => t.At)
            .ToList();

        if (done.Count > 0)
        {
            var last = done[done.Count - 1];
            // Average bloat covers every completed test with both pings, not just the last. Each
            // value is loaded minus idle without clamping, so the average can be negative.
            var bloats = done
                .Where(t => t.IdlePingMs.HasValue && t.LoadedPingMs.HasValue)
                .Select(t => t.LoadedPingMs!.Value - t.IdlePingMs!.Value)
                .ToList();
            // The best DNS is the non-current entry with a median and no failures that has the
            // lowest median. OrderBy is stable, so ties keep the first listed. The DNS block is
            // sent only when a current entry exists.
            var currentDns = last.Dns.FirstOrDefault(d => d.Current);
            var bestDns = last.Dns
                .Where(d => !d.Current && d.MedianMs.HasValue && d.Fails == 0)
                .OrderBy(d => d.MedianMs)
                .FirstOrDefault();

            // The plan percent needs a plan above zero; a null plan fails that test. 450 Mbps down
            // on a 500 Mbps plan gives 90.
            root[Messages.TestsKey()] = new JsonObject
            {
                [Messages.TotalKey()] = done.Count,
                [Messages.LastTestKey()] = new JsonObject
                {
                    [Messages.AtKey()] = last.At.ToString(Messages.DateTimeFormat(), Inv),
                    [Messages.TitleKey()] = last.Title,
                    [Messages.IdlePingKey()] = last.IdlePingMs.HasValue ? (JsonNode)Math.Round(last.IdlePingMs.Value) : null,
                    [Messages.LoadedPingKey()] = last.LoadedPingMs.HasValue ? (JsonNode)Math.Round(last.LoadedPingMs.Value) : null,
                    [Messages.BloatKey()] = last.IdlePingMs.HasValue && last.LoadedPingMs.HasValue
                        ? (JsonNode)Math.Round(last.LoadedPingMs.Value - last.IdlePingMs.Value) : null,
                    [Messages.JitterKey()] = last.JitterMs.HasValue ? (JsonNode)Math.Round(last.JitterMs.Value, 1) : null,
                    [Messages.LossKey()] = last.LossPct,
                    [Messages.DownKey()] = last.DownMbps.HasValue ? (JsonNode)Math.Round(last.DownMbps.Value) : null,
                    [Messages.UpKey()] = last.UpMbps.HasValue ? (JsonNode)Math.Round(last.UpMbps.Value) : null,
                    [Messages.PlanPercentKey()] = last.DownMbps.HasValue && settings.PlanDownMbps > 0
                        ? (JsonNode)Math.Round(100d * last.DownMbps.Value / settings.PlanDownMbps.Value) : null,
                },
                [Messages.AverageBloatKey()] = bloats.Count == 0 ? null : (JsonNode)Math.Round(bloats.Average()),
                [Messages.DnsKey()] = currentDns is not null
                    ? new JsonObject
                    {
                        [Messages.DnsMedianKey()] = currentDns.MedianMs.HasValue ? (JsonNode)Math.Round(currentDns.MedianMs.Value) : null,
                        [Messages.DnsFailsKey()] = currentDns.Fails,
                        [Messages.BestDnsKey()] = bestDns?.Name,
                        [Messages.BestDnsMedianKey()] = bestDns?.MedianMs is double best ? (JsonNode)Math.Round(best) : null,
                    }
                    : null,
            };
        }
        else
        {
            root[Messages.TestsKey()] = null;
        }

        // The bands are half-open hour ranges, so each hour of Start falls in exactly one band.
        // Hour 6, for example, is morning.
        var bands = new (string Name, int From, int To)[]
        {
            (Messages.NightBand(), 0, 6),
            (Messages.MorningBand(), 6, 12),
            (Messages.AfternoonBand(), 12, 18),
            (Messages.EveningBand(), 18, 24),
        };

        // Only reasons on the where side are counted, and one Why can hold several reasons joined
        // by the separator. The top 5 are kept by count. GroupBy keeps first-seen order and
        // OrderByDescending is stable, so ties stay in the order they first appeared.
        var reasons = sessions
            .SelectMany(r => r.Moments ?? new List<UsageMoment>())
            .Where(m => m.Side == Messages.WhereSide() && m.Why != null)
            .SelectMany(m => m.Why.Split(Messages.WhySeparator(), StringSplitOptions.None))
            .Select(NormalizeLabel)
            .GroupBy(w => w)
            .OrderByDescending(g => g.Count())
            .Take(5);

        // OtherDevice and FullTestCount split the sessions on the same device test, so together
        // they equal the total.
        root[Messages.SessionsKey()] = new JsonObject
        {
            [Messages.TotalKey()] = sessions.Count,
            [Messages.BadCountKey()] = sessions.Count(r => r.Level == Messages.CriticalLevel()),
            [Messages.OtherDeviceKey()] = sessions.Count(r => r.Device != Messages.FullTestDevice()),
            [Messages.FullTestCountKey()] = sessions.Count(r => r.Device == Messages.FullTestDevice()),
            [Messages.LocalIncidentsKey()] = sessions.Sum(r => r.LocalIncidents),
            [Messages.RemoteIncidentsKey()] = sessions.Sum(r => r.RemoteIncidents),
            [Messages.BandsKey()] = new JsonArray(bands
                .Select(band =>
                {
                    // Bands with no sessions are dropped after they are built, so the array can
                    // hold fewer than four entries.
                    var inBand = sessions
                        .Where(r => r.Start.Hour >= band.From && r.Start.Hour < band.To)
                        .ToList();
                    return (JsonNode)new JsonObject
                    {
                        [Messages.BandKey()] = band.Name,
                        [Messages.SessionsKey()] = inBand.Count,
                        [Messages.BadCountKey()] = inBand.Count(r => r.Level == Messages.CriticalLevel()),
                    };
                })
                .Where(n => (int)n[Messages.SessionsKey()]! > 0)
                .ToArray()),
            [Messages.ReasonsKey()] = new JsonArray(reasons
                .Select(g => (JsonNode)new JsonObject
                {
                    [Messages.WhyKey()] = g.Key,
                    [Messages.ReasonCountKey()] = g.Count(),
                })
                .ToArray()),
        };

        return root;
    }

    /// <summary>
    /// Usage summary of the minute measurements and the apps seen in the
    /// sessions; null when there is neither.
    /// </summary>
    private static JsonObject? BuildUsage(List<Measurement> minutes, List<SpeedTestResult> sessions, int? planDownMbps)
    {
        var tested = minutes
            .Where(m => !m.Test && m.PingDownMs.HasValue)
            .ToList();

        // Moments with an app are grouped by category, and the 4 most frequent are kept. Peak Mbps
        // is the highest AppMbps that is not null, and null when every moment lacks one.
        var apps = sessions
            .SelectMany(r => r.Moments ?? new List<UsageMoment>())
            .Where(m => m.App != null)
            .GroupBy(m => TrafficMonitor.CategorizeProcess(m.App))
            .OrderByDescending(g => g.Count())
            .Take(4)
            .Select(g => (JsonNode)new JsonObject
            {
                [Messages.TypeKey()] = g.Key,
                [Messages.MomentCountKey()] = g.Count(),
                [Messages.PeakMbpsKey()] = g.Max(m => m.AppMbps),
            })
            .ToArray();

        // Usage is null only when there are neither tested minutes nor apps. With apps alone, the
        // sample count is 0 and loaded is false.
        if (tested.Count == 0 && apps.Length == 0)
            return null;

        var loaded = tested.Where(m => m.DownloadMs.HasValue).ToList();
        // The threshold is half the plan, rounded half to even, and 50 when there is no positive
        // plan. A plan of 300 gives 150, and a plan of 75 gives 37.5, which rounds to 38. It is
        // compared with BufferbloatMs values.
        double threshold = planDownMbps > 0 ? Math.Round(planDownMbps.Value * 0.5) : 50d;

        var node = new JsonObject
        {
            [Messages.SampleCountKey()] = tested.Count,
            [Messages.LoadedTestedKey()] = loaded.Count > 0,
            [Messages.AppsKey()] = new JsonArray(apps),
        };

        if (loaded.Count > 0)
        {
            // Evening means a Timestamp hour of 18 or later. When no loaded minute is that late,
            // its average is null.
            var evening = loaded.Where(m => m.Timestamp.Hour >= 18).ToList();
            node[Messages.LoadedPingMaxKey()] = loaded.Max(m => m.DownloadMs!.Value);
            node[Messages.EveningAverageKey()] = evening.Count == 0
                ? null
                : (JsonNode)Math.Round(evening.Average(m => m.DownloadMs!.Value), 1);
            node[Messages.ThresholdKey()] = threshold;
            node[Messages.AboveThresholdKey()] = loaded.Count(m => BufferbloatMs(m) >= threshold);
            // This count is the subset of the previous one limited to measurements marked
            // Completed.
            node[Messages.CompletedAboveThresholdKey()] = loaded.Count(m => m.Completed && BufferbloatMs(m) >= threshold);
        }

        return node;
    }

    /// <summary>Normalizes one reason label.</summary>
    private static string NormalizeLabel(string label)
    {
        // The text is trimmed first, so the pattern and the prefix test both see it without
        // surrounding spaces. A pattern match gives the fixed prefix plus capture group 1.
        string trimmed = label.Trim();
        var match = Regex.Match(trimmed, Messages.LabelPattern());
        if (match.Success)
            return Messages.LabelPrefix() + match.Groups[1].Value;

        // The prefix test is ordinal and case-sensitive, and every label with that prefix becomes
        // the one shared label. All other labels are returned trimmed.
        if (trimmed.StartsWith(Messages.SharedPrefix(), StringComparison.Ordinal))
            return Messages.SharedLabel();

        return trimmed;
    }

    #endregion

    /// <summary>Loaded minus idle ping of one measurement, never below zero.</summary>
    internal static double BufferbloatMs(Measurement measurement)
    {
        // DownloadMs must have a value, and every caller filters on it first. A missing idle ping
        // counts as 0, and the result never drops below 0: loaded 40 with idle 55 gives 0, and
        // loaded 40 with no idle gives 40.
        return Math.Max(0d, measurement.DownloadMs!.Value - measurement.PingDownMs.GetValueOrDefault());
    }
}
