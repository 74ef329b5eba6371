/*
 * Checks the line store's span filter and its pruning, each test on its own uniquely named file.
 */
using Licensing;

namespace Program.Tests;

public class JsonLineStoreTests
{
    private static JsonLineStore<Measurement> NewStore() =>
        new("store-" + Guid.NewGuid().ToString("N") + ".jsonl", m => m.Timestamp);

    [Fact]
    public void LoadKeepsTheRecordsFiledInTheHalfOpenSpan()
    {
        var store = NewStore();
        var from = new DateTime(2026, 5, 1, 10, 0, 0);
        // Minutes -1, 0, 30, 59 and 60 around the hour: the half-open span keeps 0, 30 and 59,
        // dropping -1 before it and 60 at its end.
        foreach (int minute in new[] { -1, 0, 30, 59, 60 })
            store.Append(new Measurement { Timestamp = from.AddMinutes(minute) });
        var loaded = store.Load(from, from.AddHours(1));
        Assert.Equal(new[] { 0, 30, 59 }, loaded.Select(m => (int)(m.Timestamp - from).TotalMinutes));
    }

    [Fact]
    public void PruneDropsOldAndDamagedRecordsAndLeavesAFileWithNothingOldUntouched()
    {
        var store = NewStore();
        store.Append(new Measurement { Timestamp = DateTime.Now.AddDays(-121) });
        File.AppendAllText(store.FilePath, "{ damaged" + Environment.NewLine);
        store.Append(new Measurement { Timestamp = DateTime.Now.AddDays(-119) });
        // The 121-day record and the damaged line go; the 119-day record is the single line kept.
        store.Prune();
        var kept = File.ReadAllLines(store.FilePath);
        Assert.Single(kept);
        Assert.Single(store.Load(DateTime.Now.AddDays(-120), DateTime.Now));

        var written = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // With nothing old left, a second prune must not rewrite the file, so its last-write time
        // stays at the value set here.
        File.SetLastWriteTimeUtc(store.FilePath, written);
        store.Prune();
        Assert.Equal(written, File.GetLastWriteTimeUtc(store.FilePath));
    }
}
