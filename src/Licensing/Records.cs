namespace Licensing;

/// <summary>The build's version and file hash, as sent to the activation server.</summary>
public sealed record lk<T1, T2>(T1 Version, T2 Hash);

/// <summary>One probed host of ConnectivityMonitor.SnapshotAll.</summary>
public sealed record ReportRow<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(
    T1 Name, T2 Kind, T3 Description, T4 Address, T5 Sent, T6 Received, T7 LossPercent,
    T8 AverageMs, T9 MaxMs, T10 MinMs, T11 Reachable);

/// <summary>The self-check report that DiagnosticRunner writes.</summary>
public sealed record ReportRecord<T1, T2, T3>(T1 Passed, T2 License, T3 Results);

/// <summary>One self-check and its outcome.</summary>
public sealed record CheckResult<T1, T2, T3>(T1 Name, T2 Ok, T3 Error);

public sealed record ValueBox<T>(T Value);
