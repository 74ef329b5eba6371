/*
 * Mutable holder for an index, count, optional ratio and total.
 */
namespace Licensing;

public sealed class LinkSample
{
    public int Index { get; set; }
    public int Count { get; set; }
    public double? Ratio { get; set; }
    public long? Total { get; set; }
}
