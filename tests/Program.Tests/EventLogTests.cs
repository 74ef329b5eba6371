/*
 * Appends three sessions around a damaged line and checks that reading skips the damage and sorts
 * newest first. It also checks that the export has a header and one row per session with escaped
 * fields, and that clearing empties the log.
 */
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class EventLogTests
{
    private static SpeedTestResult Session(int day, string? where = null) => new()
    {
        Start = new DateTime(2026, 3, day, 20, 0, 0),
        End = new DateTime(2026, 3, day, 20, 30, 0),
        Where = where,
        Result = "r" + day,
    };

    [Fact]
    public void SessionsComeBackNewestFirstAndExportAsOneRowEach()
    {
        var log = new EventLog();
        // Cleared first so sessions left in the log file by earlier runs cannot change the counts.
        log.Clear();
        log.Append(Session(2, "a" + Messages.ap() + "b"));
        File.AppendAllText(log.FilePath, "{ damaged" + Environment.NewLine);
        log.Append(Session(5));
        log.Append(Session(1));

        var recent = log.ReadRecent();
        // Appended in day order 2, 5, 1 but read back 5, 2, 1: sorted by start, not by write
        // order.
        Assert.Equal(new[] { 5, 2, 1 }, recent.Select(r => r.Start.Day));

        string path = log.ExportReport();
        string text = File.ReadAllText(path);
        File.Delete(path);
        Assert.StartsWith(Messages.EO(), text);
        // After the header exactly three row ends appear, so the damaged line yields no row.
        Assert.Equal(3, text[Messages.EO().Length..].Split(Messages.Ep()).Length - 1);
        foreach (var session in recent)
            Assert.Contains(EventLog.EscapeField(session.Result) + Messages.Ep(), text);
        Assert.Contains(EventLog.EscapeField("a" + Messages.ap() + "b"), text);
        // Escaping wraps a field in ap and replaces each ap inside it with Eq; a null field
        // becomes By wrapped the same way.
        Assert.Equal(Messages.ap() + "a" + Messages.Eq() + "b" + Messages.ap(), EventLog.EscapeField("a" + Messages.ap() + "b"));
        Assert.Equal(Messages.ap() + Messages.By() + Messages.ap(), EventLog.EscapeField(null));

        log.Clear();
        Assert.Empty(log.ReadRecent());
    }
}
