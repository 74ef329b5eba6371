/*
 * Immutable record of home, others and per-app throughput, each optional.
 */
namespace PitchRadar.Core;

public sealed record MomentUsage(double? HomeMbps, double? OthersMbps, string? App, double? AppMbps);
