/*
 * Describes one measurement run as serializable data: time, flags, three link samples and optional
 * timings.
 */
using System.Text.Json.Serialization;

namespace Licensing;

public sealed class Measurement
{
    /// <summary>
    /// The JSON names set here and below must stay fixed, or earlier serialized records read back
    /// without these values.
    /// </summary>
    [JsonPropertyName("T")]
    public DateTime Timestamp { get; set; }
    [JsonPropertyName("G")]
    public bool Completed { get; set; }
    public bool Test { get; set; }
    public LinkSample Router { get; set; }
    public LinkSample Modem { get; set; }
    public LinkSample Net { get; set; }
    [JsonPropertyName("Hd")]
    public double? DownloadMs { get; set; }
    [JsonPropertyName("Hu")]
    public double? UploadMs { get; set; }
    [JsonPropertyName("Pd")]
    public double? PingDownMs { get; set; }
    [JsonPropertyName("Pu")]
    public double? PingUpMs { get; set; }
}
