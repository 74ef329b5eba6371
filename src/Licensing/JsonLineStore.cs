using System.Text.Json;

namespace Licensing;

/// Append only JSONL store that can read back records from a date range.
/// General purpose. TRecord is the record type and the selector passed in gives
/// the time each record is filed under.
/// The file holds the newest 120 days.
public sealed class JsonLineStore<TRecord>
{
    /// <summary>
    /// Serializes appends, loads and prunes within this instance only, so a prune never rewrites
    /// the file during an append.
    /// </summary>
    private readonly object sync = new();
    private readonly Func<TRecord, DateTime> timeSelector;

    public const int RetentionDays = 120;

    private readonly string filePath;
    public string FilePath => filePath;

    public JsonLineStore(string fileName, Func<TRecord, DateTime> selector)
    {
        filePath = Path.Combine(AppSettings.DataDir, fileName);
        timeSelector = selector;
    }

    public void Append(TRecord record)
    {
        lock (sync)
        {
            // Recreated on every append, so the data directory being removed while running does
            // not make the write fail.
            Directory.CreateDirectory(AppSettings.DataDir);
            File.AppendAllText(FilePath, JsonSerializer.Serialize(record, JsonOptions.Options) + Environment.NewLine);
        }
    }

    /// Records filed in [from, to), which is start inclusive and end exclusive.
    public List<TRecord> Load(DateTime from, DateTime to)
    {
        lock (sync)
        {
            List<TRecord> records = new();
            if (!File.Exists(FilePath))
                return records;
            // Streams line by line, so the whole file is never held in memory while filtering.
            foreach (var line in File.ReadLines(FilePath))
                try
                {
                    var record = JsonSerializer.Deserialize<TRecord>(line, JsonOptions.Options);
                    if (record == null)
                        continue;
                    var time = timeSelector(record);
                    if (time >= from && time < to)
                        records.Add(record);
                }
                catch (JsonException)
                {
                    // damaged record, which is skipped
                }
            return records;
        }
    }

    public void Prune()
    {
        lock (sync)
        {
            if (!File.Exists(FilePath))
                return;
            // Local time, so records must be filed under local time too. With 120 days, a prune on
            // 1 May keeps records from 1 January at the same clock time on.
            var cutoff = DateTime.Now.AddDays(-RetentionDays);
            var lines = File.ReadAllLines(FilePath);
            // Damaged or null lines are dropped here, unlike Load, which only skips them.
            var kept = lines.Where(line =>
            {
                try
                {
                    var record = JsonSerializer.Deserialize<TRecord>(line, JsonOptions.Options);
                    return record != null && timeSelector(record) >= cutoff;
                }
                catch (JsonException)
                {
                    return false;
                }
            }).ToArray();
            // Rewrites only when something was dropped, so a prune with nothing old leaves the
            // file untouched.
            if (kept.Length != lines.Length)
                File.WriteAllLines(FilePath, kept);
        }
    }
}
