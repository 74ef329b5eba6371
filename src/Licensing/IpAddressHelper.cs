using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Licensing;

internal static class IpAddressHelper
{
    /// <summary>
    /// The first IPv4 gateway of an interface that is up and not loopback, or null when there is
    /// none.
    /// </summary>
    public static IPAddress? GetDefaultGateway() =>
        NetworkInterface.GetAllNetworkInterfaces()
            .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(n => n.GetIPProperties().GatewayAddresses)
            .Select(g => g.Address)
            .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !a.Equals(IPAddress.Any));

    /// <summary>
    /// Loopback, link-local, the private IPv4 ranges and carrier-grade NAT (100.64.0.0/10), and
    /// IPv6 link-local, site-local and unique-local addresses.
    /// </summary>
    public static bool IsPrivateOrLocal(IPAddress address)
    {
        if (IPAddress.IsLoopback(address)) return true;
        if (address.AddressFamily == AddressFamily.InterNetworkV6)
            return address.IsIPv6LinkLocal || address.IsIPv6SiteLocal || address.IsIPv6UniqueLocal;
        byte[] b = address.GetAddressBytes();
        return b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168)
            || (b[0] == 169 && b[1] == 254) || (b[0] == 100 && b[1] >= 64 && b[1] <= 127);
    }
}
