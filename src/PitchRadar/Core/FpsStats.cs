namespace PitchRadar.Core;

/// <summary>Ergebnis der Frametime-Auswertung.</summary>
public sealed record FpsStats(double Avg, int Median, int Low, int Freezes, int Seconds);
