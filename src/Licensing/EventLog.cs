/*
 * Logs speed-test results to a file under AppSettings.DataDir, one JSON object per line. Append
 * adds a line, ReadRecent parses the lines back newest first, Clear deletes the file, and
 * ExportReport writes every entry as a table into the Documents folder.
 */
using System.IO;
using System.Text;
using System.Text.Json;

namespace Licensing;

/// <summary>
/// Die letzten Sitzungen: eine JSON-Zeile je Sitzung.
/// </summary>
public sealed class EventLog
{
    /// <summary>
    /// Append, ReadRecent and Clear all share this lock. It belongs to one instance, so separate
    /// EventLog objects do not block each other.
    /// </summary>
    private readonly object sync = new object();
    private readonly string filePath = Path.Combine(AppSettings.DataDir, Resources.Messages.EQ());

    public string FilePath => filePath;

    public void Append(SpeedTestResult result)
    {
        lock (sync)
        {
            // AppendAllText creates a missing file but not a missing folder.
            Directory.CreateDirectory(AppSettings.DataDir);
            File.AppendAllText(FilePath, JsonSerializer.Serialize(result, JsonOptions.Options) + Environment.NewLine);
        }
    }

    /// <summary>Die jüngsten Sitzungen, neueste zuerst.</summary>
    public List<SpeedTestResult> ReadRecent(int count = 500)
    {
        lock (sync)
        {
            if (!File.Exists(FilePath))
                return new List<SpeedTestResult>();
            List<SpeedTestResult> results = new List<SpeedTestResult>();
            foreach (string line in File.ReadLines(FilePath))
            {
                try
                {
                    // Lines that fail to parse, or that yield null, are skipped, so one damaged
                    // line does not hide the rest.
                    SpeedTestResult? result = JsonSerializer.Deserialize<SpeedTestResult>(line, JsonOptions.Options);
                    if (result != null)
                        results.Add(result);
                }
                catch (JsonException) { }
            }
            // Sorting happens only after the whole file is read. With 800 valid lines and count
            // 500, all 800 are parsed and the newest 500 by Start are returned.
            return results.OrderByDescending(r => r.Start).Take(count).ToList();
        }
    }

    public void Clear()
    {
        lock (sync)
        {
            if (File.Exists(FilePath))
                File.Delete(FilePath);
        }
    }

    /// <summary>Ablage als Tabelle – gleiche Zeilen wie JSONL.</summary>
    public string ExportReport()
    {
        // The name carries the time to the second, so two exports in the same second write the
        // same file and the second overwrites the first.
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), $"{Resources.Messages.Em()}{DateTime.Now:yyyyMMdd_HHmmss}{Resources.Messages.En()}");
        StringBuilder report = new StringBuilder(Resources.Messages.EO());
        string separator = Resources.Messages.EP();
        string dateFormat = Resources.Messages.Eo();
        // int.MaxValue lifts the limit, so every parsable entry becomes a row. Only Where and
        // Result pass through EscapeField.
        foreach (SpeedTestResult r in ReadRecent(int.MaxValue))
        {
            report.Append($"{r.Start.ToString(dateFormat)}{separator}{r.End.ToString(dateFormat)}{separator}{r.Device}{separator}{r.Kind}{separator}" +
                $"{EscapeField(r.Where)}{separator}{r.Remote}{separator}{r.PingMs}{separator}{r.RxMedianMs}{separator}{r.TxMedianMs}{separator}" +
                $"{r.Peaks}{separator}{r.BigPeaks}{separator}{r.LowSeconds}{separator}{r.LocalIncidents}{separator}{r.RemoteIncidents}{separator}" +
                $"{EscapeField(r.Result)}{Resources.Messages.Ep()}");
        }
        File.WriteAllText(path, report.ToString(), new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
        return path;
    }

    internal static string EscapeField(string? s) => Resources.Messages.ap() + (s ?? Resources.Messages.By()).Replace(Resources.Messages.ap(), Resources.Messages.Eq()) + Resources.Messages.ap();
}
