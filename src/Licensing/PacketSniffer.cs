using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Licensing.Resources;
using PacketDotNet;
using SharpPcap;

namespace Licensing;

/// <summary>
/// Per-packet capture for the unified ping view. Wraps SharpPcap on a promiscuous
/// interface with a 100 ms read timeout. Emits (ip, isIncoming, timestampMs, ts) for every
/// packet to or from the watched address, except packets whose peer is a private or
/// local address.
/// </summary>
public sealed class PacketSniffer : IDisposable
{
    private ILiveDevice? _handle;
    private IPAddress? _target;

    public event Action<IPAddress, bool, double, DateTime>? Packet;

    public DateTime LastPacket { get; private set; } = DateTime.MinValue;
    public string? ActiveDevice { get; private set; }
    public string? LastError    { get; private set; }

    public static bool IsCaptureAvailable()
    {
        try { return CaptureDeviceList.Instance.Count >= 0; }
        catch { return false; }
    }

    /// <summary>Returns (rawName, friendlyDescription) for every capture-able adapter,
    /// falling back to the raw name when the adapter has no description.</summary>
    public static List<(string Id, string Name)> ListDevices()
    {
        try
        {
            return CaptureDeviceList.Instance
                .Select(d => (d.Name,
                              string.IsNullOrWhiteSpace(d.Description) ? d.Name : d.Description))
                .ToList();
        }
        catch
        {
            return new List<(string, string)>();
        }
    }

    /// <summary>
    /// Any earlier capture is stopped first, so one sniffer never holds two open devices or
    /// duplicate arrival handlers.
    /// </summary>
    public bool Start(string deviceId, IPAddress target)
    {
        Stop();
        try
        {
            // Matching is on the raw adapter name, the Id returned by ListDevices, not on the
            // friendly description.
            var dev = CaptureDeviceList.Instance.FirstOrDefault(d => d.Name == deviceId);
            if (dev == null) { LastError = Messages.Iw(); return false; }
            dev.Open(DeviceModes.Promiscuous, 100);
            // The handle is stored as soon as the device is open, so a failed filter or start
            // leaves it for Stop to close; a failed open leaves nothing to close.
            _handle        = dev;
            // The target is set before the handler is attached, so the first arriving packet
            // already has an address to compare against.
            dev.Filter = $"{Messages.IX()}{target}";
            _target      = target;
            dev.OnPacketArrival += OnArrival;
            dev.StartCapture();
            ActiveDevice   = deviceId;
            LastError      = null;
            return true;
        }
        catch (Exception e) { LastError = e.Message; Stop(); return false; }
    }

    private void OnArrival(object sender, PacketCapture e)
    {
        // Reads the field once into a local so the whole packet is judged against one target even
        // if Start runs again meanwhile.
        var target = _target;
        if (target is null) return;

        try
        {
            RawCapture raw = e.GetPacket();
            // Non-IP frames such as ARP give null here and are dropped.
            var packet = PacketDotNet.Packet.ParsePacket(raw.LinkLayerType, raw.Data).Extract<IPPacket>();
            if (packet == null) return;

            bool incoming;
            IPAddress ip;
            // Direction is seen from the target: a packet addressed to it is incoming and its peer
            // is the source.
            if (packet.DestinationAddress.Equals(target)) { 
                incoming = true; ip = packet.SourceAddress; 
            } else if (packet.SourceAddress.Equals(target)) { 
                incoming = false; ip = packet.DestinationAddress; 
            } else return;

            if (IpAddressHelper.IsPrivateOrLocal(ip)) return;

            var tv = raw.Timeval;
            // Capture timestamp in milliseconds, e.g. 12 s plus 345678 µs gives 12345.678.
            double timestampMs = tv.Seconds * 1000.0 + tv.MicroSeconds / 1000.0;
            LastPacket = DateTime.Now;
            Packet?.Invoke(ip, incoming, timestampMs, tv.Date.ToLocalTime());
        }
        catch { /* malformed packet — skip */ }
    }

    public void Stop()
    {
        // The handle is cleared before teardown, so a repeated call or Dispose finds nothing left
        // to close.
        var dev = _handle;
        _handle = null;
        ActiveDevice = null;
        if (dev == null) return;
        try
        {
            // The handler is detached before stopping so no callback runs against a closed device.
            dev.OnPacketArrival -= OnArrival;
            dev.StopCapture();
            dev.Close();
        }
        catch { /* device may already be gone (adapter unplugged, etc.) — ignore */ }
    }

    public void Dispose() => Stop();
}
