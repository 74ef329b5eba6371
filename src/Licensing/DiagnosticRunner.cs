/*
 * Runs a fixed series of self-checks and writes their outcomes to a JSON file. The checks cover
 * license state, key and public-key verification, build metadata, embedded assets, serialized
 * shapes, a reflection scan of the assembly's types and a CPU sampler smoke test. Each check is a
 * delegate that returns null on success or an error text, and CheckReport.Record runs it, turns
 * exceptions into error text and folds the outcome into one shared Passed flag. CpuMonitor
 * measures system CPU from GetSystemTimes deltas, GPU usage from a PDH counter, per-process CPU
 * from NtQuerySystemInformation, and GPU temperature from an external tool. Sample must run at
 * least twice, because the first call only stores the baselines that later deltas need.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Licensing {
    internal static partial class DiagnosticRunner {
        // Runs every self-check, writes the JSON report to the given path.
        // Exit 0 = all pass, 1 = at least one check failed.
        public static int Run(string outputPath) {
            // Passed starts true and each Record call ANDs in its own outcome, so one failed check
            // is enough to fail the whole run.
            var report = new CheckReport();
            report.Results = new List<object>();
            report.Passed = true;
            // Only BuildLicenseSummary fills this, so it stays null in the written record if that
            // check throws before its first assignment.
            report.LicenseSummary = null;
            report.Record(Resources.Messages.LicenseCheckName(), report.BuildLicenseSummary);
            report.Record(Resources.Messages.KeyTamperingCheckName(), () => {
                // The property pattern matches any non-null string, so the error text passes
                // straight through as the check's failure message.
                if (LicenseManager.CheckKeyTampering() is { } error) return error;
                return null;
            });
            report.Record(Resources.Messages.PublicKeyCheckName(), () => {
                // The license file is verified only after the public key validates, so a bad key
                // reports the validation error rather than PublicKeyRejected.
                string? error = LicenseGuard.ValidatePublicKey(LicenseManager.PublicKeyForSelfTest);
                if (error == null) {
                    if (LicenseGuard.VerifyLicenseFile()) return null;
                    return Resources.Messages.PublicKeyRejected();
                }
                return error;
            });
            report.Record(Resources.Messages.BuildInfoCheckName(), () => {
                if (!(BuildInfo.Hash.Length == 64 && BuildInfo.Version.Length > 0)) return Resources.Messages.BuildInfoIncomplete();
                return null;
            });
            report.Record(Resources.Messages.EmbeddedFilesCheckName(), () => {
                // The loop stops at the first asset that is null or zero-length, so the error
                // names only that one asset.
                foreach (string name in new[] { Resources.Messages.EmbeddedAsset1(), Resources.Messages.EmbeddedAsset2(), Resources.Messages.EmbeddedAsset3(), Resources.Messages.EmbeddedAsset4(), Resources.Messages.EmbeddedAsset5(), Resources.Messages.EmbeddedAsset6(), Resources.Messages.EmbeddedAsset7() }) {
                    byte[]? bytes = EmbeddedFiles.GetBytes(name);
                    if (!(bytes != null && bytes.Length > 0)) return Resources.Messages.EmbeddedFileMissing() + name;
                }
                return null;
            });
            report.Record(Resources.Messages.SelfTestCheckName(), () => {
                if (LicenseManager.RunSelfTest() is { } error) return error;
                return null;
            });
            report.Record(Resources.Messages.SettingsCheckName(), () => {
                var settings = JsonSerializer.Deserialize<AppSettings>(Resources.Messages.SampleSettingsJson(), JsonOptions.Options);
                // This covers the read side by comparing three fields of the deserialized sample,
                // then the write side by searching the serialized default AppSettings for an
                // expected substring.
                if (!(settings.ReferenceHost == Resources.Messages.SampleReferenceHost() && settings.MobilePanel && settings.PlanDownMbps == 500)) return Resources.Messages.SettingsReadMismatch();
                if (!JsonSerializer.Serialize(new AppSettings(), JsonOptions.Options).Contains(Resources.Messages.SettingsExpectedText())) return Resources.Messages.SerializedFormMismatch();
                return null;
            });
            report.Record(Resources.Messages.ValueBoxCheckName(), () => {
                // The comparison is an exact string match, so any change in property naming, order
                // or whitespace from the shared options fails it.
                if (JsonSerializer.Serialize(new ValueBox(3), JsonOptions.Options) != Resources.Messages.ValueBoxExpectedJson()) return Resources.Messages.SerializedFormMismatch();
                return null;
            });
            report.Record(Resources.Messages.SpeedTestResultCheckName(), () => CheckKeys<SpeedTestResult>(Resources.Messages.SpeedTestResultKeys()));
            report.Record(Resources.Messages.MeasurementCheckName(), () => CheckKeys<Measurement>(Resources.Messages.MeasurementKeys()));
            report.Record(Resources.Messages.TestResultCheckName(), () => CheckKeys<TestResult>(Resources.Messages.TestResultKeys()));
            report.Record(Resources.Messages.SuspectTypesCheckName(), () => {
                // A type is flagged when it either has a non-public instance property with the
                // given name, or is compiler-generated and has public properties. It must also
                // have some constructor with an unnamed parameter. Because && binds tighter than
                // ||, the compiler-generated test pairs only with the property-count test.
                var suspects = typeof(DiagnosticRunner).Assembly.GetTypes()
                    .Where(type => (type.GetProperty(Resources.Messages.HiddenPropertyName(), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic) != null
                        || type.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false) && type.GetProperties().Length > 0)
                        && type.GetConstructors().Any(ctor => ctor.GetParameters().Any(p => string.IsNullOrEmpty(p.Name))))
                    .Select(type => type.FullName!).ToList();
                if (suspects.Count > 0) return Resources.Messages.SuspectTypesFound() + string.Join(Resources.Messages.ListSeparator(), suspects);
                return null;
            });
            report.Record(Resources.Messages.CpuSamplerCheckName(), () => {
                // Two samples 300 ms apart are needed, since the first only sets baselines. The
                // negated >= test also fails a NaN value.
                using (var monitor = new CpuMonitor()) { monitor.Sample(true); Thread.Sleep(300); monitor.Sample(true);
                if (!(monitor.Cpu >= 0)) return Resources.Messages.CpuSampleInvalid(); }
                return null;
            });

            var record = new ReportRecord(report.Passed, report.LicenseSummary, report.Results);
            // Copying the shared options lets WriteIndented apply here without changing
            // JsonOptions.Options for other callers; any existing file is overwritten.
            File.WriteAllText(outputPath, JsonSerializer.Serialize(record, new JsonSerializerOptions(JsonOptions.Options) { WriteIndented = true }));
            return report.Passed ? 0 : 1;
        }

        // Serializes a new T and answers null when every key path named in expected is there,
        // otherwise the mismatch text followed by the missing paths.
        private static string? CheckKeys<T>(string expected) where T : new() {
            // With a separator s, the object {"a":{"b":1}} flattens to s+"a" and s+"a"+s+"b".
            // Every level is included, so an expected key can name an intermediate object.
            var keys = FlattenKeys(JsonSerializer.SerializeToNode(new T(), JsonOptions.Options)!).ToHashSet();
            // A missing key that is listed twice in expected is also reported twice.
            var missing = expected.Split(Resources.Messages.ListSeparator()).Where(key => !keys.Contains(key)).ToList();
            if (missing.Count == 0) return null;
            return Resources.Messages.SerializedFormMismatch() + string.Join(Resources.Messages.ListSeparator(), missing);
        }

        // Walk a node tree and yield every key path. For a JsonArray only the
        // first element is walked.
        private static IEnumerable<string> FlattenKeys(JsonNode node, string prefix = "") {
            switch (node) {
                case JsonObject o:
                    foreach (var (key, value) in o) {
                        // Properties whose value is null produce no path. A default instance with
                        // a null member therefore fails any expected key under that member.
                        if (value == null) continue;
                        yield return prefix + Resources.Messages.KeyPathSeparator() + key;
                        foreach (var path in FlattenKeys(value, prefix + Resources.Messages.KeyPathSeparator() + key)) yield return path;
                    }
                    break;
                // An empty array contributes no paths, so keys below it cannot be confirmed.
                case JsonArray r when r.Count > 0:
                    foreach (var path in FlattenKeys(r[0]!, prefix + Resources.Messages.FirstElementPath())) yield return path;
                    break;
            }
        }

        /// <summary>
        /// Collects the check results and the overall outcome for a single run; Results must be
        /// assigned before the first Record call.
        /// </summary>
        private sealed class CheckReport {
            public bool Passed;
            public List<object> Results = null!;
            public string? LicenseSummary;

            public void Record(string name, Func<string?> test) {
                string? error;
                try {
                    error = test();
                } catch (Exception ex) {
                    // A throwing check is recorded as a failure with the exception type name and
                    // message, so later checks still run.
                    error = ex.GetType().Name + Resources.Messages.ExceptionMessageSeparator() + ex.Message;
                }
                Passed &= error == null;
                Results.Add(new CheckResult(name, error == null, error));
            }

            public string? BuildLicenseSummary() {
                LicenseManager.Status status = LicenseManager.Current;
                License? license = status.License;
                // The summary is the state alone, or the state followed by edition and term when a
                // license object is present.
                LicenseSummary = status.State + (license != null ? Resources.Messages.LicenseDetailSeparator() + license.Edition + Resources.Messages.EditionTermSeparator() + license.Term : Resources.Messages.EmptyText());
                string state = status.State;
                // Only these four state strings pass; any other state, including null, fails with
                // the state appended to the message.
                bool accepted = state == Resources.Messages.AcceptedState1() || state == Resources.Messages.AcceptedState2() || state == Resources.Messages.AcceptedState3() || state == Resources.Messages.AcceptedState4();
                if (!accepted) return Resources.Messages.UnexpectedLicenseState() + status.State;
                return null;
            }
        }
    }

    public sealed class CpuMonitor : IDisposable {
        /// <summary>
        /// Holds each PID's cumulative CPU time and name from the previous process sample; the
        /// whole map is rebuilt on each update.
        /// </summary>
        private readonly Dictionary<int, (TimeSpan Time, string Name)> _processTimes = new();
        private DateTime _lastProcessSample;
        /// <summary>
        /// These are the cumulative GetSystemTimes values from the last call; _lastKernel of zero
        /// means no baseline yet.
        /// </summary>
        private long _lastIdle, _lastKernel, _lastUser;
        private IntPtr _query, _gpuCounter;
        private bool _gpuAvailable;
        private string? _hardwareMonitorPath;
        /// <summary>
        /// MinValue makes the first Sample call start a temperature read immediately.
        /// </summary>
        private DateTime _lastTemperatureRead = DateTime.MinValue;
        private readonly int _cores = Environment.ProcessorCount;

        public double Cpu { get; private set; }
        public double? Gpu { get; private set; }
        public double? GpuTemp { get; private set; }
        public List<(string Name, double Percent)> Top { get; private set; } = new();
        public int Cores => _cores;

        // Rolling CPU sample history, capped at 120 samples.
        private readonly Queue<(DateTime At, double Cpu)> _cpuHistory = new();
        /// <summary>Highest CPU sample over the last 10 seconds.</summary>
        public double RecentCpuMax => MaxCpuBetween(DateTime.Now.AddSeconds(-10), DateTime.Now);
        public double MaxCpuBetween(DateTime from, DateTime to) {
            // The lock matches the one in Sample; DefaultIfEmpty makes an empty window report 0
            // instead of throwing.
            lock (_cpuHistory) return _cpuHistory.Where(c => c.At >= from && c.At <= to).Select(c => c.Cpu).DefaultIfEmpty(0).Max();
        }

        private const uint PdhFmtDouble = 0x200, PdhMoreData = 0x800007D2u;
        [DllImport("ntdll.dll", EntryPoint = "NtQuerySystemInformation")] private static extern int NtQuerySystemInformation(int cls, IntPtr q, int len, out int ret);
        /// <summary>
        /// Joins the two 32-bit halves; High=1, Low=5 gives 4294967301.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] private struct FileTimeValue { public uint Low, High; public long Value => (long)High << 32 | Low; }
        [DllImport("kernel32.dll", EntryPoint = "GetSystemTimes", SetLastError = true)] private static extern bool GetSystemTimes(out FileTimeValue i, out FileTimeValue k, out FileTimeValue r);
        [DllImport("pdh.dll", EntryPoint = "PdhOpenQuery", CharSet = CharSet.Unicode)] private static extern uint PdhOpenQuery(string? ds, IntPtr ud, out IntPtr q);
        [DllImport("pdh.dll", EntryPoint = "PdhAddEnglishCounter", CharSet = CharSet.Unicode)] private static extern uint PdhAddEnglishCounter(IntPtr q, string path, IntPtr ud, out IntPtr c);
        [DllImport("pdh.dll", EntryPoint = "PdhCollectQueryData")] private static extern uint PdhCollectQueryData(IntPtr q);
        [DllImport("pdh.dll", EntryPoint = "PdhGetFormattedCounterArrayW", CharSet = CharSet.Unicode)] private static extern uint PdhGetFormattedCounterArray(IntPtr q, uint fmt, ref uint len, out uint items, IntPtr buf);
        [DllImport("pdh.dll", EntryPoint = "PdhCloseQuery")] private static extern uint PdhCloseQuery(IntPtr q);
        /// <summary>
        /// Describes one element of the array filled by PdhGetFormattedCounterArray, which is read
        /// item by item in ReadGpuUsage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)] private struct GpuCounterItem { public IntPtr NamePointer; public uint Status, Reserved; public double UsagePercent; }

        public CpuMonitor() {
            try {
                // GPU reading is enabled only if both the open and the counter add succeed. The
                // first collect gives later collects a prior sample, and a missing pdh.dll just
                // leaves the GPU unavailable.
                if (PdhOpenQuery(null!, 0, out _query) == 0 && PdhAddEnglishCounter(_query, Resources.Messages.GpuUtilizationCounter(), 0, out _gpuCounter) == 0) { PdhCollectQueryData(_query); _gpuAvailable = true; }
            } catch (DllNotFoundException) { }
            // The system folder is tried before the program-files path, and the first existing
            // executable wins.
            foreach (string dir in new[] { Environment.GetFolderPath(Environment.SpecialFolder.System),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), Resources.Messages.HardwareMonitorFolder(), Resources.Messages.HardwareMonitorSubfolder()) }) {
                string path = Path.Combine(dir, Resources.Messages.HardwareMonitorExe());
                if (File.Exists(path)) { _hardwareMonitorPath = path; break; }
            }
        }

        /// <summary>
        /// Updates Cpu and its history, then optionally Gpu, Top and a background temperature read;
        /// each source fails independently and keeps its previous value.
        /// </summary>
        public void Sample(bool includeProcesses) {
            if (GetSystemTimes(out var idleTime, out var kernelTime, out var userTime)) {
                long idle = idleTime.Value, kernel = kernelTime.Value, user = userTime.Value;
                // Kernel time from GetSystemTimes includes idle time, so busy time is total minus
                // idle. For example, kernel 600, user 400 and idle 700 give 100*(1000-700)/1000 =
                // 30.
                long total = kernel - _lastKernel + (user - _lastUser);
                // On the first call, or when no time has elapsed, Cpu keeps its previous value.
                if (_lastKernel != 0 && total > 0) Cpu = Math.Round(100.0 * (total - (idle - _lastIdle)) / total);
                _lastIdle = idle; _lastKernel = kernel; _lastUser = user;
                // Cpu is recorded on every successful call even when it did not change, and the
                // oldest entries are dropped beyond 120.
                lock (_cpuHistory) { _cpuHistory.Enqueue((DateTime.Now, Cpu)); while (_cpuHistory.Count > 120) _cpuHistory.Dequeue(); }
            }
            if (_gpuAvailable) Gpu = ReadGpuUsage();
            if (includeProcesses) UpdateTopProcesses();
            if (_hardwareMonitorPath != null && (DateTime.Now - _lastTemperatureRead).TotalSeconds >= 5) {
                _lastTemperatureRead = DateTime.Now;
                // The timestamp is set before the task starts, so Sample calls within the next 5
                // seconds do not launch another read.
                _ = Task.Run(ReadGpuTemperature);
            }
        }

        /// <summary>
        /// Runs on the thread pool and writes GpuTemp from there; every failure is swallowed and
        /// leaves GpuTemp as it was.
        /// </summary>
        private void ReadGpuTemperature() {
            try {
                var info = new ProcessStartInfo(_hardwareMonitorPath!, Resources.Messages.HardwareMonitorArguments()) {
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(info)) {
                    if (process == null) return;
                    Task<string?> read = process.StandardOutput.ReadLineAsync();
                    // Only the first output line is used; reading and the wait are each capped at
                    // 2 s, a tool still running then is killed, and a line that does not parse
                    // leaves GpuTemp unchanged.
                    string? line = read.Wait(2000) ? read.Result : null;
                    // Kill(true) also ends any child processes of the tool.
                    if (!process.WaitForExit(2000)) process.Kill(true);
                    if (double.TryParse(line?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double temperature)) GpuTemp = temperature;
                }
            } catch { }
        }

        private double? ReadGpuUsage() {
            // Any PDH failure returns the current Gpu, so a bad read repeats the last value
            // instead of clearing it.
            if (PdhCollectQueryData(_query) != 0) return Gpu;
            uint size = 0;
            uint count = 0;
            // The first call passes no buffer to learn the required size. Any other status, or a
            // zero size, keeps the previous value.
            if (PdhGetFormattedCounterArray(_gpuCounter, PdhFmtDouble, ref size, out count, IntPtr.Zero) != PdhMoreData || size == 0) return Gpu;
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            try {
                if (PdhGetFormattedCounterArray(_gpuCounter, PdhFmtDouble, ref size, out count, buffer) != 0) return Gpu;
                double total = 0;
                int itemSize = Marshal.SizeOf<GpuCounterItem>();
                for (int i = 0; i < count; i++) {
                    var item = Marshal.PtrToStructure<GpuCounterItem>(buffer + i * itemSize);
                    // Only items with a zero status are summed. The total across instances is
                    // capped at 100, so 60 and 55 report 100.
                    if (item.Status == 0) total += item.UsagePercent;
                }
                return Math.Round(Math.Min(100, total));
            } finally { Marshal.FreeHGlobal(buffer); }
        }

        // Per-process CPU% = delta of process time / (delta wall time * cores),
        // grouped by display name.
        private void UpdateTopProcesses() {
            var now = DateTime.UtcNow;
            // On the first call this measures from DateTime's default, but Top is left untouched
            // then.
            double elapsedMs = (now - _lastProcessSample).TotalMilliseconds;
            var current = new Dictionary<int, (TimeSpan, string)>();
            var samples = new List<(string Name, double Percent)>();
            foreach (var (pid, name, time) in EnumerateProcesses()) {
                if (pid == 0) continue;
                current[pid] = (time, name);
                // A delta is taken only when the PID held the same name last time, so a reused PID
                // is not charged with another process's time.
                if (_processTimes.TryGetValue(pid, out var previous) && previous.Name == name && elapsedMs > 0) {
                    // For example, 150 ms of process time over 1000 ms on 4 cores gives 3.75
                    // percent.
                    double percent = 100.0 * (time - previous.Time).TotalMilliseconds / elapsedMs / Cores;
                    // Samples at or below 0.3 percent are dropped before grouping, so many tiny
                    // processes in one group are not added up.
                    if (percent > 0.3) samples.Add((GroupProcessName(name), percent));
                }
            }
            // The map is replaced wholesale, so processes that have exited drop out of the next
            // comparison.
            _processTimes.Clear();
            foreach (var kv in current) _processTimes[kv.Key] = kv.Value;
            // Samples are grouped by display name, summed and rounded to one decimal, and only the
            // five highest are kept.
            if (_lastProcessSample != default) Top = samples.GroupBy(x => x.Name).Select(g => (Name: g.Key, Percent: Math.Round(g.Sum(x => x.Percent), 1))).OrderByDescending(x => x.Percent).Take(5).ToList();
            _lastProcessSample = now;
        }
        internal static string GroupProcessName(string name) {
            // The prefix test ignores case, while the alias tests below are exact, case-sensitive
            // matches.
            if (name.StartsWith(Resources.Messages.GroupedProcessPrefix(), StringComparison.OrdinalIgnoreCase)) return Resources.Messages.GroupedProcessName();
            if (name == Resources.Messages.ProcessAlias1()) return Resources.Messages.ProcessAlias1();
            if (name == Resources.Messages.ProcessAlias2()) return Resources.Messages.ProcessAlias2Group();
            if (name == Resources.Messages.ProcessAlias3()) return Resources.Messages.ProcessAlias3Group();
            if (name == Resources.Messages.ProcessAlias4()) return Resources.Messages.ProcessAlias4Group();
            if (name == Resources.Messages.ProcessAlias5()) return Resources.Messages.ProcessAlias5Group();
            return name;
        }
        /// <summary>
        /// Only the PDH query is released; the handle is zeroed so a second Dispose does nothing.
        /// </summary>
        public void Dispose() { if (_query != IntPtr.Zero) { PdhCloseQuery(_query); _query = IntPtr.Zero; } }

        /// <summary>
        /// Reads the kernel's process list as (PID, name, user plus kernel time) tuples and returns
        /// an empty list on any failure.
        /// </summary>
        private static List<(int Pid, string Name, TimeSpan Time)> EnumerateProcesses() {
            const int SystemProcessInformation = 5;
            const int StatusInfoLengthMismatch = unchecked((int)0xC0000004);
            var processes = new List<(int, string, TimeSpan)>();
            // Starts at 1 MiB and makes at most four attempts, growing the buffer whenever the
            // size is reported as too small.
            int bufferSize = 1 << 20;
            for (int attempt = 0; attempt < 4; attempt++) {
                var buffer = Marshal.AllocHGlobal(bufferSize);
                try {
                    int status = NtQuerySystemInformation(SystemProcessInformation, buffer, bufferSize, out int needed);
                    // The buffer grows to twice its size or the reported need plus 64 KiB,
                    // whichever is larger.
                    if (status == StatusInfoLengthMismatch) { bufferSize = Math.Max(bufferSize * 2, needed + 0x10000); continue; }
                    if (status != 0) return processes;
                    long offset = 0;
                    for (; ; ) {
                        var entry = buffer + (IntPtr)offset;
                        int nextOffset = Marshal.ReadInt32(entry);
                        // Fields are read at fixed offsets within each entry. The times are in
                        // 100-nanosecond units, which match TimeSpan ticks.
                        long userTime = Marshal.ReadInt64(entry + 40), kernelTime = Marshal.ReadInt64(entry + 48);
                        short nameLength = Marshal.ReadInt16(entry + 56);
                        var namePointer = Marshal.ReadIntPtr(entry + 64);
                        int pid = (int)(long)Marshal.ReadIntPtr(entry + 80);
                        // The length is in bytes, so it is halved to get characters; an entry
                        // without a name gets EmptyText.
                        string name = nameLength > 0 && namePointer != IntPtr.Zero ? Marshal.PtrToStringUni(namePointer, nameLength / 2)! : Resources.Messages.EmptyText();
                        if (name.EndsWith(Resources.Messages.ExeSuffix(), StringComparison.OrdinalIgnoreCase)) name = name[..^4];
                        processes.Add((pid, name, TimeSpan.FromTicks(userTime + kernelTime)));
                        // A zero next-offset marks the last entry; otherwise the offset is
                        // relative to the current entry.
                        if (nextOffset == 0) break;
                        offset += nextOffset;
                    }
                    return processes;
                } finally { Marshal.FreeHGlobal(buffer); }
            }
            // Reached only when all four attempts still found the buffer too small, giving an
            // empty list.
            return processes;
        }
    }
}
