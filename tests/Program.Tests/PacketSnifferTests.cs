/*
 * Checks that device listing includes loopback as "lo", and that starting on an unknown device
 * fails with its error and leaves no active device.
 */
using System.Net;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class PacketSnifferTests
{
    [Fact]
    public void LoopbackIsListedAndAnUnknownDeviceIsRefused()
    {
        Assert.Contains(PacketSniffer.ListDevices(), d => d.Id == "lo");

        using var sniffer = new PacketSniffer();
        Assert.False(sniffer.Start("no-such-device", IPAddress.Loopback));
        Assert.Equal(Messages.Iw(), sniffer.LastError);
        Assert.Null(sniffer.ActiveDevice);
    }
}
