/*
 * Carries one DNS server's probe outcome: name, address, current flag, median latency, and failed
 * versus total query counts.
 */
namespace Licensing;

/// Probe result for one DNS server.
public sealed class DnsServer
{
    public string Name { get; set; } = Resources.Messages.By();
    public string Address { get; set; } = Resources.Messages.By();
    public bool Current { get; set; }
    public double? MedianMs { get; set; }
    public int Fails { get; set; }
    public int Queries { get; set; }
}
