/*
 * Plain data holders for a session's results. SpeedTestResult carries start and end times, latency
 * medians, peak and incident counts, a verdict and level, and optional frame-rate figures. It also
 * holds a list of UsageMoment markers placed on the session timeline. IpLookupResult holds lookup
 * details about an address. String defaults come from StringTable, so non-nullable text properties
 * never start as null.
 */
using App.Data;

namespace Licensing;

public sealed class IpLookupResult
{
    public string Kind { get; set; } = StringTable.Dh();
    public string? Provider { get; set; }
    public string? Org { get; set; }
    public string? City { get; set; }
    public string? Country { get; set; }
    public string? Hostname { get; set; }
}

public sealed class SpeedTestResult
{
    public DateTime Start { get; set; }
    public DateTime End { get; set; }
    public string Device { get; set; } = StringTable.By();
    public string Remote { get; set; } = StringTable.By();
    public string Kind { get; set; } = StringTable.Dh();
    public string? Where { get; set; }
    /// <summary>
    /// Nullable so that a missing ping reading stays distinct from 0, unlike the receive and
    /// transmit medians, which default to 0.
    /// </summary>
    public double? PingMs { get; set; }
    public double RxMedianMs { get; set; }
    public double TxMedianMs { get; set; }
    public int Peaks { get; set; }
    public int BigPeaks { get; set; }
    public int LowSeconds { get; set; }
    public int LocalIncidents { get; set; }
    public int RemoteIncidents { get; set; }
    public string Result { get; set; } = StringTable.By();
    public string Level { get; set; } = StringTable.DI();
    public List<UsageMoment>? Moments { get; set; }
    /// <summary>
    /// These four figures are nullable and stay null unless something assigns them.
    /// </summary>
    public double? RxRate { get; set; }
    public double? FpsAvg { get; set; }
    public int? FpsLow { get; set; }
    public int? FpsFreezes { get; set; }
}

/// <summary>Marcador posicionado no tempo da sessão.</summary>
public sealed class UsageMoment
{
    public DateTime At { get; set; }
    public string Side { get; set; } = StringTable.Dh();
    public bool Big { get; set; }
    public string Detail { get; set; } = StringTable.By();
    public string? Why { get; set; }
    public double? HomeMbps { get; set; }
    public double? OthersMbps { get; set; }
    public string? App { get; set; }
    public double? AppMbps { get; set; }
}
