/*
 * Runs the app's main window, which creates the monitors and wires them together: captured packets
 * feed the link monitor, its stalled windows are judged against the connectivity probes, and each
 * ended session is saved to history and, with the report feature, opened as a JSON report window.
 * After load, a one-second timer drives everything. It advances the link monitor and samples CPU
 * and the gateway, and once a minute it appends a measurement and revalidates the licence. Each
 * tick redraws the whole state as indented JSON. A named wait handle lets another launch bring the
 * window back, and the timer, capture, probes and handle are disposed on close.
 */
using System.Net;
using System.Text.Json;
using System.Windows.Forms;
using Licensing.Resources;

namespace Licensing;

/// <summary>
/// The main window: creates the monitors, sets them going and shows their state as JSON once a
/// second.
/// </summary>
internal sealed class MainForm : Form
{
    /// <summary>
    /// A copy of the shared options with indentation and IncludeFields added, so public fields of
    /// the shown objects are written as well as properties; used by both the state box and the
    /// report windows.
    /// </summary>
    private static readonly JsonSerializerOptions ViewOptions = new(JsonOptions.Options) { WriteIndented = true, IncludeFields = true };

    private readonly AppSettings settings = AppSettings.Load();
    private readonly EventLog history = new();
    private readonly JsonLineStore<Measurement> store = new("measurements.jsonl", m => m.Timestamp);
    private readonly ConnectivityMonitor connectivity = new();
    private readonly GatewayMonitor gateway = new();
    private readonly CpuMonitor cpu = new();
    private readonly GeoResolver geo;
    private readonly LinkMonitor link;
    private readonly PacketSniffer sniffer = new();
    private readonly SpeedTester speedTester = new();
    /// <summary>
    /// Auto-reset: each Set from another process releases the registered wait once and the handle
    /// resets, so one signal brings the window back once.
    /// </summary>
    private readonly EventWaitHandle showSignal = new(false, EventResetMode.AutoReset, Messages.aq());
    private readonly TextBox stateBox = new() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
    private readonly TextBox keyBox = new() { Dock = DockStyle.Bottom };
    private readonly System.Windows.Forms.Timer ticker = new() { Interval = 1000 };
    /// <summary>
    /// Start of the current one-minute measurement span; OnTick summarizes from here to now and
    /// then moves it forward.
    /// </summary>
    private DateTime minuteStart = DateTime.Now;

    public MainForm(bool startupLogs, bool restart)
    {
        // Normalized before any monitor below reads a setting.
        settings.Normalize();
        store.Prune();
        // Given a delegate rather than the value, so each lookup reads LookupIpInfo as it stands
        // at that moment.
        geo = new GeoResolver(() => settings.LookupIpInfo);
        link = new LinkMonitor(Messages.FullTestDevice(), geo.ResolveAsync) { PeakThresholdMs = settings.PeakThresholdMs };
        link.MatchEnded += OnMatchEnded;
        // Each captured packet goes straight into the link monitor, so link sessions come from the
        // captured traffic.
        sniffer.Packet += link.RecordSample;
        connectivity.StartProbing(settings.ReferenceHost);
        // The first system DNS server, or null when none is found.
        connectivity.SetDnsServer(SpeedTester.GetDnsServers().FirstOrDefault(), null);
        // Capture starts only when watching is on, a device and a console address are set, the
        // licence has the console feature and the guard allows it.
        if (settings.WatchPs5 && settings.CaptureDevice is { } device && settings.Ps5Ip is { } console
            && LicenseManager.Current.Features.Ps5 && LicenseGuard.IsAllowed())
            sniffer.Start(device, IPAddress.Parse(console));

        Text = Messages.aj();
        Width = 720;
        Height = 640;
        // Launched for startup logging, the window opens minimized.
        if (startupLogs) WindowState = FormWindowState.Minimized;
        var speedButton = new Button { Text = "Testar velocidade", Dock = DockStyle.Top };
        speedButton.Click += (_, _) => StartSpeedTest();
        var activateButton = new Button { Text = "Ativar chave", Dock = DockStyle.Bottom };
        // A non-null result from ActivateKey is shown as is; null shows the current licence title
        // instead.
        activateButton.Click += (_, _) => MessageBox.Show(LicenseManager.ActivateKey(keyBox.Text) ?? LicenseManager.Current.Title, Text);
        // The Fill box is added first, so docking lays it out last and it takes only the space the
        // button and key box leave.
        Controls.Add(stateBox);
        Controls.Add(speedButton);
        Controls.Add(keyBox);
        Controls.Add(activateButton);

        Load += (_, _) =>
        {
            // Registered on Load because BeginInvoke needs the window handle. The wait never times
            // out and repeats for every signal, and its pool-thread callback marshals BringBack
            // onto the UI thread.
            ThreadPool.RegisterWaitForSingleObject(showSignal, (_, _) => BeginInvoke(BringBack), null, Timeout.Infinite, false);
            // Startup registration runs off the UI thread.
            _ = Task.Run(() => StartupRegistration.ApplyStartup(settings.StartWithWindows));
            // No update is offered when started as a restart.
            if (!restart) _ = OfferUpdateAsync();
            ticker.Start();
        };
        ticker.Tick += (_, _) => OnTick(DateTime.Now);
        FormClosed += (_, _) =>
        {
            ticker.Dispose();
            sniffer.Dispose();
            connectivity.Dispose();
            gateway.Dispose();
            cpu.Dispose();
            geo.Dispose();
            showSignal.Dispose();
        };
    }

    /// <summary>Shows the window again when a second launch signals it.</summary>
    private void BringBack()
    {
        // Show undoes a hide and Normal undoes minimizing; Activate then brings the window to the
        // front.
        Show();
        WindowState = FormWindowState.Normal;
        Activate();
    }

    private void StartSpeedTest()
    {
        // Without a resolved internet address no test starts; the form's disposed state is passed
        // as the test's stop check, and progress is ignored.
        if (connectivity.InternetAddress is { } target)
            speedTester.TryStart(target, settings.PlanDownMbps, settings.PlanUpMbps, () => IsDisposed, _ => { });
    }

    private async Task OfferUpdateAsync()
    {
        var info = await LicenseManager.FetchVersionInfoAsync();
        // Returns quietly when the check gives nothing, no installer URL or no version, or when
        // the offered version equals the running one.
        if (info?.Instalador is not { Url: { } url } installer || info.Ultima is not { } version || version == BuildInfo.Version)
            return;
        // A null error means the download succeeded; progress is ignored and only an error is
        // shown.
        string? error = await UpdateDownloader.DownloadAsync(version, url, installer.Sha256, _ => { });
        if (error != null)
            MessageBox.Show(error, Text);
    }

    private void OnTick(DateTime now)
    {
        // Ticked first, so TakeMoments sees windows closed by this tick.
        link.Tick(now);
        foreach (var window in link.TakeMoments(now))
        {
            string? culprit = connectivity.DiagnoseLatency(window.StartedAt, window.Until, out bool corroborated);
            // A named culprit picks bY; otherwise a corroborated delay picks Cf, and neither picks
            // Dh.
            string side = culprit != null ? Messages.bY() : corroborated ? Messages.Cf() : Messages.Dh();
            link.AddSessionMoment(window, side, culprit);
        }
        cpu.Sample(true);
        _ = gateway.RefreshAsync();
        // While a speed test runs, the connectivity window is set to span from the test's start to
        // now.
        if (speedTester.Running && speedTester.StartedAt is { } testStart)
            connectivity.UpdateWindow(testStart, now);

        // E.g. minuteStart 10:00:00 and a tick at 10:01:00.4: the span is summarized and stored
        // under that tick's time, and the next span starts at 10:01:00.4, so spans chain without
        // gaps.
        if (now - minuteStart >= TimeSpan.FromMinutes(1))
        {
            var (router, modem, internet) = connectivity.SummarizeHosts(minuteStart, now);
            store.Append(new Measurement { Timestamp = now, Router = router!, Modem = modem!, Net = internet! });
            minuteStart = now;
            _ = LicenseManager.ValidateOnlineAsync();
            // Capture started earlier is stopped once the guard no longer allows it.
            if (sniffer.ActiveDevice != null && !LicenseGuard.IsAllowed())
                sniffer.Stop();
        }

        var status = LicenseManager.Current;
        // The whole state is reserialized each second and replaces the box's text.
        stateBox.Text = JsonSerializer.Serialize(new
        {
            License = new { status.Title, status.Detail },
            Hosts = connectivity.SnapshotAll(),
            Link = link.Snapshot(now),
            Gateway = new { gateway.Status, gateway.Rates },
            Cpu = new { cpu.Cpu, cpu.Gpu, cpu.GpuTemp, cpu.Top },
            SpeedTest = new { speedTester.Running, speedTester.Phase, speedTester.Percent, speedTester.Last },
        }, ViewOptions);
    }

    private void OnMatchEnded(SpeedTestResult session)
    {
        // History is saved before the feature check, so sessions are kept even without the report
        // feature.
        if (settings.SaveHistory)
            history.Append(session);
        if (!LicenseManager.Current.Features.Report)
            return;
        // The report gets the measurements stored between the session's start and end, the last
        // speed test and recent history.
        var report = ReportBuilder.BuildReport(session, store.Load(session.Start, session.End), speedTester.Last,
            history.ReadRecent(), null, settings.PlanDownMbps);
        var view = new Form { Text = Text, Width = 640, Height = 560 };
        view.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = report.ToJsonString(ViewOptions) });
        // Owned by the main window and not modal, so ticks go on while it is open.
        view.Show(this);
    }
}
