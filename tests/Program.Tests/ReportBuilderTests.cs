/*
 * Builds reports from synthetic sessions and measurements. It checks how hop loss is pooled and
 * flagged, and how moments, location words and an aborted test are handled. It also checks how
 * sessions are split into hour bands with their top reasons, and when the short-span advisory is
 * given.
 */
using System.Text.Json.Nodes;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class ReportBuilderTests
{
    private static readonly DateTime Start = new(2026, 4, 10, 20, 0, 0);

    /// <summary>
    /// A half-hour session on the fixed day, starting at the given hour.
    /// </summary>
    private static SpeedTestResult Session(int hour = 20, string? where = null, List<UsageMoment>? moments = null) => new()
    {
        Start = Start.Date.AddHours(hour),
        End = Start.Date.AddHours(hour).AddMinutes(30),
        Device = Messages.FullTestDevice(),
        Where = where,
        Moments = moments,
    };

    /// <summary>
    /// Index is probes sent and Count probes received; Ratio and Total are fixed so only loss
    /// differs.
    /// </summary>
    private static LinkSample Hop(int sent, int received) => new() { Index = sent, Count = received, Ratio = 2, Total = 5 };

    [Fact]
    public void BuildReportPoolsHopLossByProbesSentAndFlagsOnlyWellSampledLoss()
    {
        // The fifth sample is a test sample and is left out, so four are counted and its total
        // router loss shows nowhere.
        var measurements = new List<Measurement>
        {
            new() { Timestamp = Start.AddMinutes(1), Router = Hop(10, 10) },
            new() { Timestamp = Start.AddMinutes(2), Router = Hop(100, 90) },
            new() { Timestamp = Start.AddMinutes(3), Modem = Hop(9, 8) },
            new() { Timestamp = Start.AddMinutes(4), Modem = Hop(100, 96) },
            new() { Timestamp = Start.AddMinutes(5), Router = Hop(100, 0), Test = true },
        };

        var report = ReportBuilder.BuildReport(Session(), measurements, null, new List<SpeedTestResult>(), null);

        var node = report[Messages.MeasurementsKey()]!;
        Assert.Equal(4, (int)node[Messages.SampleCountKey()]!);
        var hops = node[Messages.HopsKey()]!.AsArray();
        // Router is listed before modem.
        Assert.Equal(new[] { Messages.RouterName(), Messages.ModemName() }, hops.Select(h => (string?)h![Messages.HopKey()]));
        // 10/10 and 100/90 pooled by probes sent: 10 of 110 lost, where the mean of the two
        // percentages would be 5.
        Assert.Equal(9.1, (double)hops[0]![Messages.LossKey()]!);
        // Only the 100/90 router sample counts as high loss.
        Assert.Equal(1, (int)hops[0]![Messages.HighLossCountKey()]!);
        // Only 100/90 is flagged: 9/8 loses 11 % but from under 10 probes, and 100/96 under 5 %.
        var flagged = Assert.Single(node[Messages.SamplesKey()]!.AsArray())!;
        // The flagged sample's router loss: 10 of 100 probes.
        Assert.Equal(10.0, (double)flagged[Messages.RouterLossKey()]!);
    }

    [Fact]
    public void BuildReportCapsMomentsDropsDigitWordsAndNullsAnAbortedTest()
    {
        // Thirty moments, of which the report keeps 25.
        var moments = Enumerable.Range(0, 30).Select(i => new UsageMoment { At = Start.AddMinutes(i) }).ToList();
        // An aborted test before the session: the report keeps the key but sets its value to null.
        var aborted = new TestResult { At = Start.AddMinutes(-10), Aborted = true };

        var report = ReportBuilder.BuildReport(Session(where: "Hall 2 upstairs B7"), new List<Measurement>(), aborted, new List<SpeedTestResult>(), null);
        var withMoments = ReportBuilder.BuildReport(Session(moments: moments), new List<Measurement>(), null, new List<SpeedTestResult>(), null);

        // Words containing digits are dropped: "Hall 2 upstairs B7" becomes "Hall upstairs".
        Assert.Equal("Hall upstairs", (string?)report[Messages.ResultKey()]![Messages.WhereSide()]);
        Assert.True(report.ContainsKey(Messages.TestBeforeKey()));
        Assert.Null(report[Messages.TestBeforeKey()]);
        Assert.Equal(25, withMoments[Messages.MomentsKey()]!.AsArray().Count);
    }

    [Fact]
    public void BuildSessionReportSplitsSessionsIntoHourBandsAndKeepsTheTopFiveReasons()
    {
        string sep = Messages.WhySeparator();
        UsageMoment Why(string why) => new() { Side = Messages.WhereSide(), Why = why };
        // Sessions at hours 1, 7, 8 and 21: hour 1 falls in the night band, 7 and 8 in the morning
        // band, and 21 in the evening band.
        var sessions = new List<SpeedTestResult>
        {
            Session(1, moments: new() { Why("a" + sep + "b"), Why("a"), Why("f") }),
            Session(7, moments: new() { Why("a" + sep + "c"), Why("b" + sep + "d") }),
            Session(8, moments: new() { Why("e"), Why("c"), new UsageMoment { Side = Messages.OtherSide(), Why = "a" } }),
            Session(21),
        };
        // The internal key must leave the report yet stay in this object, so the report works on a
        // copy.
        var forecast = new JsonObject { [Messages.SpanKey()] = 100, [Messages.InternalKey()] = "kept by the caller" };

        var report = ReportBuilder.BuildSessionReport(forecast, new List<TestResult>(), sessions, new AppSettings(), null);

        Assert.False(report.ContainsKey(Messages.InternalKey()));
        Assert.True(forecast.ContainsKey(Messages.InternalKey()));
        var sessionsNode = report[Messages.SessionsKey()]!;
        Assert.Equal(4, (int)sessionsNode[Messages.TotalKey()]!);
        var bands = sessionsNode[Messages.BandsKey()]!.AsArray()
            .Select(b => ((string?)b![Messages.BandKey()], (int)b[Messages.SessionsKey()]!)).ToList();
        Assert.Equal(new[] { (Messages.NightBand(), 1), (Messages.MorningBand(), 2), (Messages.EveningBand(), 1) }, bands);
        var reasons = sessionsNode[Messages.ReasonsKey()]!.AsArray()
            .Select(r => ((string?)r![Messages.WhyKey()], (int)r[Messages.ReasonCountKey()]!)).ToList();
        // Whys split on the separator are counted per moment on WhereSide only: a 3 (the other
        // side's a would make 4), b 2, c 2, and d, e, f 1 each. Ties keep first-seen order, so f
        // from the hour-1 session precedes d, and e, seen last, falls outside the top five.
        Assert.Equal(new[] { ("a", 3), ("b", 2), ("c", 2), ("f", 1), ("d", 1) }, reasons);
    }

    [Fact]
    public void GetAdvisoryAdvisesOnlyOnAShortSpanWithFewData()
    {
        // Advice needs all three: a span of 100 rather than 400, no test that wasn't aborted, and
        // only two sessions; each null case below breaks exactly one of them.
        var shortSpan = new JsonObject { [Messages.SpanKey()] = 100 };
        var twoSessions = new List<SpeedTestResult> { Session(), Session() };
        var noTests = new List<TestResult> { new() { Aborted = true } };

        Assert.Equal(Messages.NotEnoughDataAdvice(), ReportBuilder.GetAdvisory(shortSpan, noTests, twoSessions));
        Assert.Null(ReportBuilder.GetAdvisory(new JsonObject { [Messages.SpanKey()] = 400 }, noTests, twoSessions));
        Assert.Null(ReportBuilder.GetAdvisory(shortSpan, new List<TestResult> { new() }, twoSessions));
        Assert.Null(ReportBuilder.GetAdvisory(shortSpan, noTests, new List<SpeedTestResult> { Session(), Session(), Session() }));
    }
}
