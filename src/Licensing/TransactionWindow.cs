namespace Licensing;

/// <summary>
/// One stretch of a session in which the console's traffic stalled, handed out by
/// LinkMonitor.TakeMoments.
/// </summary>
public sealed class TransactionWindow
{
    public DateTime StartedAt { get; set; }
    public DateTime Until { get; set; }
    public bool IsLarge { get; set; }
    public string Detail { get; set; } = Resources.Messages.By();
    /// <summary>
    /// Set when a send spike fell within a second of the window.
    /// </summary>
    public bool TxStall { get; set; }
}
