namespace PitchRadar.Core;

/// <summary>Uma entrada do log/timeline vista pelo usuário.</summary>
public sealed record EventEntry(DateTime At, string Level, string Text, string? Side = null);
