/*
 * Polls a gateway for two byte counters and turns consecutive readings into receive and send
 * rates. RefreshAsync drives everything: while no control URL is known it runs a throttled
 * DiscoverGatewayAsync, then posts two QueryCounterAsync requests per call and diffs the results.
 * Five failed reads in a row, or CheckLinkRate seeing near-zero reported traffic against a higher
 * measurement, clear the control URL and Rates and set Status, so a later refresh starts discovery
 * again.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Licensing.Resources;

namespace Licensing;

/// <summary>
/// Reads the default gateway's WAN byte counters over UPnP and turns consecutive
/// samples into download / upload rates in Mbit/s.
/// </summary>
public sealed class GatewayMonitor : IDisposable
{
    private const string ServiceType = "urn:schemas-upnp-org:service:WANCommonInterfaceConfig:1";

    /// <summary>
    /// One client is shared by all instances; its 3-second timeout surfaces as
    /// TaskCanceledException, which RefreshAsync treats as a failed read.
    /// </summary>
    private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };

    private Uri? _controlUrl;
    private DateTime _nextDiscovery = DateTime.MinValue;
    /// <summary>
    /// -1 means no baseline yet, so the next successful read only records counters instead of
    /// computing a rate.
    /// </summary>
    private long _lastReceived = -1;
    private long _lastSent = -1;
    private DateTime _lastSampleTime;
    private int _refreshing;
    private int _failures;
    private int _lowRateStreak;

    public string? Status { get; private set; } = Messages.IW();

    public (double Received, double Sent)? Rates { get; private set; }

    public async Task RefreshAsync()
    {
        // A call made while another is still running returns at once instead of waiting.
        if (Interlocked.Exchange(ref _refreshing, 1) == 1) return;
        try
        {
            try
            {
                if (_controlUrl is null)
                {
                    // The next attempt time is set before awaiting, so a discovery that finds
                    // nothing or throws still waits ten minutes before retrying.
                    if (DateTime.Now < _nextDiscovery) return;
                    _nextDiscovery = DateTime.Now.AddMinutes(10);
                    _controlUrl = await DiscoverGatewayAsync();
                    Status = _controlUrl is null ? Messages.Lf() : null;
                    // Counters from a previous gateway must not be diffed against the new one, so
                    // the next read becomes a fresh baseline.
                    _lastSent = _lastReceived = -1;
                    _failures = 0;
                    if (_controlUrl is null) return;
                }

                long? received = await QueryCounterAsync(Messages.LG(), Messages.Lg());
                long? sent = await QueryCounterAsync(Messages.LH(), Messages.Lh());
                if (!received.HasValue || !sent.HasValue)
                {
                    CountFailedRead();
                    return;
                }

                _failures = 0;
                DateTime now = DateTime.Now;
                double seconds = (now - _lastSampleTime).TotalSeconds;
                // The first sample after a reset, and gaps outside 0.5 to 15 seconds, only rebase
                // the stored counters without changing Rates.
                if (_lastReceived >= 0 && seconds > 0.5 && seconds < 15)
                {
                    long receivedDelta = received.Value - _lastReceived;
                    long sentDelta = sent.Value - _lastSent;
                    // 32-bit counters wrap around
                    if (receivedDelta < 0) receivedDelta += 4294967296L;
                    if (sentDelta < 0) sentDelta += 4294967296L;
                    // 12,500,000 bytes received over 2 s gives 12,500,000 × 8 / 1e6 / 2 = 50.0
                    // Mbit/s; after a wrap, 1,000,000 − 4,294,000,000 + 4,294,967,296 = 1,967,296
                    // bytes.
                    Rates = (Math.Round(receivedDelta * 8L / 1e6 / seconds, 1),
                             Math.Round(sentDelta * 8L / 1e6 / seconds, 1));
                }
                _lastReceived = received.Value;
                _lastSent = sent.Value;
                _lastSampleTime = now;
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or SocketException
                                        or XmlException or FormatException)
            {
                // gateway unreachable or reply malformed — a read against a found gateway counts
                // as failed; try again on the next refresh
                if (_controlUrl != null) CountFailedRead();
            }
        }
        finally
        {
            Interlocked.Exchange(ref _refreshing, 0);
        }
    }

    private void CountFailedRead()
    {
        // The fifth consecutive failure clears the control URL so discovery resumes once
        // _nextDiscovery has passed; earlier failures keep the last Rates.
        if (++_failures < 5) return;
        _controlUrl = null;
        Rates = null;
        Status = Messages.LI();
    }

    /// <summary>Drops the gateway when it keeps reporting almost no traffic while the
    /// measured throughput is clearly higher, and waits an hour before rediscovery.</summary>
    public void CheckLinkRate(double measuredMbps)
    {
        if (Rates is not { } rates) return;
        // Any call not meeting both conditions resets the streak, so only ten consecutive
        // suspicious readings trigger the drop; with no Rates the streak is left unchanged.
        _lowRateStreak = measuredMbps > 5 && rates.Received < 0.5 ? _lowRateStreak + 1 : 0;
        if (_lowRateStreak >= 10)
        {
            Rates = null;
            _controlUrl = null;
            _nextDiscovery = DateTime.Now.AddHours(1);
            Status = Messages.Iv();
            _lowRateStreak = 0;
        }
    }

    private static async Task<Uri?> DiscoverGatewayAsync()
    {
        IPAddress? gateway = IpAddressHelper.GetDefaultGateway();
        if (gateway == null) return null;

        using var udp = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
        byte[] request = Encoding.ASCII.GetBytes(Messages.LA());
        await udp.SendAsync(request, request.Length, new IPEndPoint(IPAddress.Parse(Messages.La()), 1900));

        DateTime deadline = DateTime.Now.AddSeconds(3);
        while (DateTime.Now < deadline)
        {
            var receive = udp.ReceiveAsync();
            if (await Task.WhenAny(receive, Task.Delay(deadline - DateTime.Now)) != receive) return null;

            UdpReceiveResult reply = receive.Result;
            if (!reply.RemoteEndPoint.Address.Equals(gateway)) continue;

            Match match = Regex.Match(Encoding.ASCII.GetString(reply.Buffer), Messages.LB());
            // Group 1 of the pattern must be an absolute URI on the gateway's host, otherwise the
            // reply is ignored.
            if (!match.Success || !Uri.TryCreate(match.Groups[1].Value, UriKind.Absolute, out Uri? location)
                || location.Host != gateway.ToString())
                continue;

            // An HTTP or XML failure here escapes to RefreshAsync, where it is not counted because
            // no control URL is set yet.
            string description = await Http.GetStringAsync(location);
            XElement? service = XDocument.Parse(description).Descendants().FirstOrDefault(HasServiceChild);
            string? controlPath = service?.Elements().FirstOrDefault(IsUrlElement)?.Value.Trim();
            if (controlPath != null)
            {
                var control = new Uri(location, controlPath);
                // The path is resolved relative to the description URL; a result on another host
                // ends discovery rather than trying the next reply.
                return control.Host == gateway.ToString() ? control : null;
            }
        }
        return null;
    }

    private async Task<long?> QueryCounterAsync(string payloadValue, string elementName)
    {
        string body = $"{Messages.Lb()}{payloadValue}{Messages.LC()}{Messages.kZ()}{Messages.Lc()}";
        using var request = new HttpRequestMessage(HttpMethod.Post, _controlUrl)
        {
            Content = new StringContent(body, Encoding.UTF8, Messages.LD())
        };
        request.Headers.TryAddWithoutValidation(Messages.Ld(),
            $"{Messages.ap()}{Messages.kZ()}{Messages.LE()}{payloadValue}{Messages.ap()}");

        using HttpResponseMessage response = await Http.SendAsync(request);
        if (!response.IsSuccessStatusCode) return null;

        string xml = await response.Content.ReadAsStringAsync();
        Match match = Regex.Match(xml, $"{Messages.Le()}{elementName}{Messages.LF()}{elementName}{Messages.hX()}");
        // A non-numeric capture throws FormatException, which RefreshAsync counts as a failed
        // read.
        return match.Success ? long.Parse(match.Groups[1].Value) : null;
    }

    private static bool HasServiceChild(XElement element) =>
        element.Name.LocalName == Messages.kY() && element.Elements().Any(IsMatchingValue);

    private static bool IsMatchingValue(XElement element) =>
        element.Name.LocalName == Messages.ky() && element.Value.Trim() == Messages.kZ();

    private static bool IsUrlElement(XElement element) =>
        element.Name.LocalName == Messages.kz();

    public void Dispose()
    {
    }
}
