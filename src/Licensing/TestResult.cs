/*
 * Collects a test's outcome: time, abort flag, a level with title and text, latency, jitter, loss
 * and throughput figures, plus DNS probes and display rows.
 */
namespace Licensing;

/// What a test yields.
public sealed class TestResult
{
    public DateTime At { get; set; }
    public bool Aborted { get; set; }
    public string Level { get; set; } = Resources.Messages.DI();
    public string Title { get; set; } = Resources.Messages.By();
    public string Text { get; set; } = Resources.Messages.By();
    public double? IdlePingMs { get; set; }
    public double? JitterMs { get; set; }
    public double LossPct { get; set; }
    public double? LoadedPingMs { get; set; }
    public double? DownMbps { get; set; }
    public double? UpMbps { get; set; }
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    public List<DnsServer> Dns { get; set; } = new();
    public List<ResultItem> Items { get; set; } = new();
}
