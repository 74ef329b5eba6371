namespace Licensing;

/// <summary>The build's version and file hash, as sent to the activation server.</summary>
public sealed record BuildStamp(string Version, string Hash);

/// <summary>One probed host of ConnectivityMonitor.SnapshotAll.</summary>
public sealed record ReportRow(
    string Name, string Kind, string Description, string? Address, int Sent, int Received, double LossPercent,
    double? AverageMs, long? MaxMs, long? MinMs, bool Reachable);

/// <summary>The self-check report that DiagnosticRunner writes.</summary>
public sealed record ReportRecord(bool Passed, string? License, List<object> Results);

/// <summary>One self-check and its outcome.</summary>
public sealed record CheckResult(string Name, bool Ok, string? Error);

public sealed record ValueBox(int Value);
