/*
 * Works out the app's license status from three local sources and talks to an activation server
 * over HTTP. The sources are a signed key file under ProgramData, a trial start sealed into both
 * the registry and a hidden file, and a sealed last-seen time in the registry. `Current` caches
 * the result of `ComputeStatus` for 60 seconds under `StatusLock`. Any code that changes the key
 * file, the suspension file or `BuildInfo.ApmEnabled` clears that cache so the next read
 * recomputes. Keys returned by the server (activation, actions, validation) are always passed
 * through `ActivateKey`, which re-checks signature, machine and expiry before writing the key
 * file. `MachineCode` binds keys and trial seals to this computer and is sent with every server
 * request.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using PitchRadar.Core;
using Microsoft.Win32;
using Messages = Licensing.Resources.Messages;

namespace Licensing;

/// <summary>
/// Licenciamento do desktop. Duas camadas:
///  • ONLINE — o app conversa com o servidor de ativação: ativa a chave lá,
///    valida periodicamente e aplica revogação/suspensão.
///  • OFFLINE — chave JSON assinada (ECDSA P-256).
/// Travada na máquina (MachineGuid) e o relógio do sistema é vigiado:
/// volta no tempo = trial considerado encerrado.
/// </summary>
public static class LicenseManager
{
    /// <summary>
    /// Used in `ComputeStatus` as 7 minus the whole days elapsed, so the trial stays active while
    /// fewer than 7 full days have passed since its start.
    /// </summary>
    public const int TrialLengthDays = 7;

    // DER SubjectPublicKeyInfo → Base64 de uma linha.
    private static readonly string PublicKey =
        "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEBW/6Xxt6SNBNQH08Y/N7bO2y" +
        "xIKZFbkZzUjtIkG582gZl+L2cQ4Gi9XsiAYMZVXJXtJUJ5wmfB7CgAEwCA==";

    // URL do servidor de ativação. Variável de ambiente PITCHRADAR_LICENSE_URL
    // sobrescreve (testes).
    private static readonly string DefaultActivationUrl =
        "https://desktop.pitchradar.example";

    /// <summary>
    /// Evaluated once when the type is initialised. `??` only replaces null, so an environment
    /// variable set to an empty string gives an empty URL and turns online features off.
    /// </summary>
    public static string ActivationUrl { get; } =
        Environment.GetEnvironmentVariable("PITCHRADAR_LICENSE_URL")
        ?? DefaultActivationUrl;

    /// <summary>
    /// Every network method checks this first and returns its offline result without sending a
    /// request.
    /// </summary>
    public static bool OnlineEnabled => ActivationUrl.Length > 0;


    /// <summary>
    /// Returns the same embedded SubjectPublicKeyInfo that `ParseLicense` uses when no key is
    /// passed in.
    /// </summary>
    internal static string PublicKeyForSelfTest => PublicKey;

    /// <summary>
    /// Looked up by license Id in `ComputeStatus` and `ActivateKey`. Ids are compared ignoring
    /// case.
    /// </summary>
    private static readonly HashSet<string> RevokedIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// `ParseLicense` rejects any key that does not start with this prefix (ordinal comparison),
    /// and `SignLicense` prepends it.
    /// </summary>
    private static readonly string KeyPrefix = Messages.fs();
    private static readonly string RegistryPath = Messages.gn();
    /// <summary>
    /// Base32 alphabet indexed with values 0–31 in `Base32`, so it must hold at least 32
    /// characters.
    /// </summary>
    private static readonly string B32 = Messages.gO();
    /// <summary>
    /// Guards `cachedStatus` and `cachedStatusAt`. Every code path that invalidates the status sets
    /// `cachedStatus` to null inside this lock.
    /// </summary>
    private static readonly object StatusLock = new object();

    /// <summary>
    /// Null means the next `Current` read recomputes. `cachedStatusAt` is the UTC moment of the
    /// last computation.
    /// </summary>
    private static Status? cachedStatus;
    private static DateTime cachedStatusAt;
    /// <summary>
    /// Throttle for `ValidateOnlineAsync`. Starting at MinValue lets the first call in a process go
    /// through.
    /// </summary>
    private static DateTime lastValidation = DateTime.MinValue;

    // -- caminhos persistentes (ProgramData) --------
    private static string ProgramDataDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Messages.aj());

    /// <summary>
    /// Holds the trimmed text of the last key accepted by `ActivateKey`.
    /// </summary>
    private static string KeyFile => Path.Combine(ProgramDataDir, "PitchRadar.key");
    /// <summary>
    /// Holds a sealed trial-start timestamp, mirroring the registry copy.
    /// </summary>
    private static string TrialFile => Path.Combine(ProgramDataDir, "trial.dat");
    /// <summary>
    /// Holds the Id of a license the server reported as suspended. `IsSuspended` matches against
    /// it.
    /// </summary>
    private static string SuspendedFile => Path.Combine(ProgramDataDir, "suspensa.txt");

    // -- identificador desta máquina ---------------------------------------
    private static string? MachineCodeCache;

    /// <summary>
    /// Built on first read and reused for the rest of the process.
    /// </summary>
    public static string MachineCode => MachineCodeCache ??= BuildMachineCode();

    /// <summary>
    /// Reads the 64-bit view's `MachineGuid` and the Windows `ProductId`. A failed read leaves that
    /// part empty, and an empty GUID falls back to the machine name. It then hashes a fixed prefix
    /// plus the lowercased GUID and the product id with SHA-256. The first 13 bytes (104 bits)
    /// Base32-encode to 21 symbols, the first 20 are kept, and `FormatKey` groups them into four
    /// blocks of five.
    /// </summary>
    private static string BuildMachineCode()
    {
        string hw = "";
        string sid = "";
        try
        {
            // Forcing `Registry64` makes a 32-bit process read the same `MachineGuid` as a 64-bit
            // one.
            using var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
            hw = root?.GetValue("MachineGuid") as string ?? "";
        }
        catch (Exception)
        {
        }
        try
        {
            using var id = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
            sid = ((id?.GetValue("ProductId") as string) ?? "").Trim();
        }
        catch (Exception)
        {
        }
        // Without a GUID the code depends on the machine name, so renaming the computer changes
        // the code.
        if (hw.Length == 0)
            hw = Environment.MachineName;
        return FormatKey(Base32(SHA256.HashData(Encoding.UTF8.GetBytes("PitchRadar-MachineCode|" + hw.ToLowerInvariant() + "|" + sid))[..13]).Substring(0, 20));
    }

    /// <summary>
    /// Uppercases, drops every non-alphanumeric character and joins blocks of five with hyphens.
    /// Example: "ab-cd12efg" becomes "ABCD12EFG", which is 9 chars, so (9+4)/5 = 2 blocks:
    /// "ABCD1-2EFG". Empty input gives an empty string.
    /// </summary>
    public static string FormatKey(string raw)
    {
        string c = new string(raw.ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
        return string.Join('-', Enumerable.Range(0, (c.Length + 4) / 5).Select(i => c.Substring(i * 5, Math.Min(5, c.Length - i * 5))));
    }

    /// <summary>
    /// Packs bits most-significant first and emits one symbol per 5 bits, with no padding. Leftover
    /// bits are shifted left to fill a final symbol. Example for the single byte 0xFF:
    /// (255&gt;&gt;3)&amp;31 = 31, then 3 bits remain, and (255&lt;&lt;2)&amp;31 = 28. The high
    /// bits of `value` overflow away unchecked, but at most the low 12 are ever read.
    /// </summary>
    private static string Base32(ReadOnlySpan<byte> bytes)
    {
        var sb = new StringBuilder();
        int value = 0, bits = 0;
        foreach (byte b in bytes)
        {
            value = (value << 8) | b;
            bits += 8;
            while (bits >= 5) { sb.Append(B32[(value >> (bits - 5)) & 31]); bits -= 5; }
        }
        if (bits > 0) sb.Append(B32[(value << (5 - bits)) & 31]);
        return sb.ToString();
    }

    private static string Base64UrlEncode(byte[] data)
    {
        // URL-safe Base64 without '=' padding, so the key contains only letters, digits, '-' and
        // '_' around the separator.
        return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }

    private static byte[] Base64UrlDecode(string text)
    {
        text = text.Replace('-', '+').Replace('_', '/');
        // Restores padding to a multiple of 4. A 6-char segment gets (4-2)%4 = 2 '=' characters;
        // an 8-char one gets (4-0)%4 = 0.
        return Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '='));
    }

    // -- chave offline ------------------------------------------------------
    public static string SignLicense(License license, ECDsa signer)
    {
        // The signature covers these exact serialized bytes, and the key carries them verbatim.
        // Verification therefore never depends on re-serializing the `License`.
        byte[] payload = JsonSerializer.SerializeToUtf8Bytes(license, JsonOptions.Options);
        byte[] signature = signer.SignData(payload, HashAlgorithmName.SHA256);
        return KeyPrefix + Base64UrlEncode(payload) + Messages.Gg() + Base64UrlEncode(signature);
    }

    /// <summary>
    /// Returns the license or null with `error` set, and never both. The payload signature is
    /// verified before the JSON is deserialized, and only `Version` 1 is accepted. `publicKey`
    /// replaces the embedded key when given. Only format, JSON, crypto and argument exceptions are
    /// turned into an error message; others propagate.
    /// </summary>
    public static License? ParseLicense(string? key, out string? error, string? publicKey = null)
    {
        error = null;
        // All whitespace is removed, not just trimmed, so a key pasted across several lines still
        // parses.
        key = new string((key ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
        try
        {
            if (!key.StartsWith(KeyPrefix, StringComparison.Ordinal))
            {
                error = Messages.GH();
                return null;
            }
            // The remainder after the prefix must split on '.' into exactly payload and signature.
            string[] parts = key.Substring(KeyPrefix.Length).Split('.');
            if (parts.Length != 2)
            {
                error = Messages.Gh();
                return null;
            }
            byte[] payload = Base64UrlDecode(parts[0]);
            byte[] signature = Base64UrlDecode(parts[1]);
            using ECDsa ecdsa = ECDsa.Create();
            ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey ?? PublicKey), out _);
            if (!ecdsa.VerifyData(payload, signature, HashAlgorithmName.SHA256))
            {
                error = Messages.GI();
                return null;
            }
            License? license = JsonSerializer.Deserialize<License>(payload, JsonOptions.Options);
            if (license == null || license.Version != 1)
            {
                error = Messages.Gi();
                return null;
            }
            return license;
        }
        catch (Exception ex) when (ex is FormatException or JsonException or CryptographicException or ArgumentException)
        {
            error = Messages.GJ();
            return null;
        }
    }

    public static Status Current
    {
        get
        {
            lock (StatusLock)
            {
                // Recomputed when the cache is empty or older than 60 s. The file and registry
                // work runs while the lock is held, so concurrent readers wait for it.
                if (cachedStatus is null || (DateTime.UtcNow - cachedStatusAt).TotalSeconds > 60d)
                {
                    cachedStatus = ComputeStatus();
                    cachedStatusAt = DateTime.UtcNow;
                }
                return cachedStatus;
            }
        }
    }

    /// <summary>
    /// Precedence: blocked by `BuildInfo.ApmEnabled`, then revoked, then suspended, then a valid or
    /// expired license for this machine, then the trial, then the blocked default. A missing key,
    /// an unparsable key or a key for another machine falls through to the trial check.
    /// </summary>
    private static Status ComputeStatus()
    {
        DateTime now = DateTime.Now;
        // Runs before every early return, so the last-seen stamp keeps advancing even while the
        // app is blocked.
        bool clockRolledBack = DetectClockRollback(now);
        if (BuildInfo.ApmEnabled)
            return new Status(Messages.Gj(), Messages.GK(), Messages.Gk(), PitchRadar.Core.Features.None, null, 0);

        string? stored = ReadStoredKey();
        if (stored != null)
        {
            License? license = ParseLicense(stored, out _);
            if (license != null && RevokedIds.Contains(license.Id))
                return new Status(Messages.Gj(), Messages.GL(), Messages.Gl(), PitchRadar.Core.Features.None, null, null);
            if (license != null && IsThisMachine(license.Machine) && IsSuspended(license.Id))
                return new Status(Messages.Gj(), Messages.GM(), Messages.Gm(), PitchRadar.Core.Features.None, null, 0);
            if (license != null && IsThisMachine(license.Machine))
            {
                // Only licenses with `Expires` can expire. A detected clock rollback expires them
                // too, but a license without an expiry ignores rollback.
                bool expired = license.Expires.HasValue && (now > license.Expires.Value.ToLocalTime() | clockRolledBack);
                // Two editions unlock `Features.All`; any other edition string gets `WithoutPs5`.
                PitchRadar.Core.Features features = license.Edition == Messages.bp() || license.Edition == Messages.GN()
                    ? PitchRadar.Core.Features.All
                    : PitchRadar.Core.Features.WithoutPs5;
                string editionName = license.Edition == Messages.bp() ? Messages.Gn()
                    : license.Edition == Messages.GN() ? Messages.GO()
                    : Messages.bu();

                if (!expired)
                {
                    string validity;
                    if (license.Expires.HasValue)
                    {
                        string expires = license.Expires.Value.ToLocalTime().ToString(Messages.GQ());
                        if (license.Term == Messages.Go())
                            validity = Messages.GR() + expires;
                        else if (license.Term == Messages.GP())
                            validity = Messages.Gq() + expires;
                        else
                            validity = Messages.Gp() + expires;
                    }
                    else
                    {
                        validity = Messages.Gr();
                    }
                    // The literal state "Licenciada" is what the online methods compare against
                    // before sending the stored key.
                    return new Status("Licenciada", Messages.au() + editionName, Messages.GS() + license.Name + Messages.Ds() + validity, features, license, null);
                }

                string detail = clockRolledBack
                    ? Messages.GV()
                    : Messages.Gt() + editionName + Messages.GU() + license.Expires?.ToLocalTime().ToString(Messages.GQ()) + Messages.Gu();
                return new Status(Messages.Gs(), Messages.GT(), detail, PitchRadar.Core.Features.None, license, null);
            }
        }

        // A tampered seal makes `GetTrialStart` return null, which gives 0 days. Example: a start
        // 2.5 days ago gives floor 2, so 5 days left. At 7.0 days 0 remain and the trial ends.
        DateTime? trialStart = GetTrialStart(now);
        int daysLeft = !trialStart.HasValue ? 0 : TrialLengthDays - (int)Math.Floor((now - trialStart.Value).TotalDays);
        if (trialStart.HasValue && daysLeft > 0 && !clockRolledBack)
        {
            // The plural suffix is left out when exactly one day remains.
            string detail = Messages.Gw() + daysLeft + Messages.GX() + (daysLeft == 1 ? "" : Messages.Gx()) + Messages.Gg();
            return new Status(Messages.Gv(), Messages.GW(), detail, PitchRadar.Core.Features.All, null, daysLeft);
        }
        return new Status(Messages.Gj(), Messages.GY(), Messages.Gy(), PitchRadar.Core.Features.None, null, 0);
    }

    /// <summary>
    /// Compares only letters and digits, ignoring case, so hyphenated and plain forms of the same
    /// code match.
    /// </summary>
    private static bool IsThisMachine(string machine)
    {
        return string.Equals(
            new string(machine.Where(char.IsLetterOrDigit).ToArray()),
            new string(MachineCode.Where(char.IsLetterOrDigit).ToArray()),
            StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Returns null on success or a user message otherwise. Order: signature/format, revocation,
    /// machine, expiry. Only then is the trimmed key written and the status cache cleared.
    /// Server-supplied keys all arrive here, so they get the same checks as typed ones.
    /// </summary>
    public static string? ActivateKey(string key)
    {
        License? license = ParseLicense(key, out string? error);
        if (license == null)
            return error;
        if (RevokedIds.Contains(license.Id))
            return Messages.Gl();
        if (!IsThisMachine(license.Machine))
            return Messages.GZ() + license.Machine + Messages.Gz() + MachineCode + Messages.gA();
        if (license.Expires.HasValue && DateTime.Now > license.Expires.Value.ToLocalTime())
            return Messages.ga() + license.Expires.Value.ToLocalTime().ToString(Messages.GQ()) + Messages.Gg();

        Directory.CreateDirectory(ProgramDataDir);
        File.WriteAllText(KeyFile, key.Trim());
        lock (StatusLock) { cachedStatus = null; }
        return null;
    }

    /// <summary>
    /// Deserializes embedded sample replies and checks that each record maps the expected fields
    /// and values. Returns null when all match, one message when the AI-related replies differ, and
    /// another when the rest differ.
    /// </summary>
    internal static string? RunSelfTest()
    {
        var server = JsonSerializer.Deserialize<ServerReply>(Messages.gB(), JsonOptions.Options);
        var checkout = JsonSerializer.Deserialize<CheckoutReply>(Messages.gb(), JsonOptions.Options);
        var status = JsonSerializer.Deserialize<StatusReply>(Messages.gC(), JsonOptions.Options);
        var aiStatus = JsonSerializer.Deserialize<AiStatusReply>(Messages.gc(), JsonOptions.Options);
        var aiReady = JsonSerializer.Deserialize<StatusReply>(Messages.gD(), JsonOptions.Options);

        // Looks up the "ConnectAi" entry in the `Recursos` dictionary. A missing dictionary or
        // entry yields null and fails the check below.
        AiFeatureReply? feature = aiStatus?.Recursos?.GetValueOrDefault("ConnectAi");
        if (!(aiStatus is { Pacote: true, CotaRestante: 9, Preco: 29.9 } && aiReady is { Ia: true } && feature is { Cota: 30, Restante: 28 }))
            return Messages.gd();

        var complaint = JsonSerializer.Deserialize<ComplaintReply>(Messages.gE(), JsonOptions.Options);
        bool ok = server != null && server.Key == Messages.ge() && server.Error == Messages.gF() && server.Status == Messages.Gx()
            && checkout != null && checkout.Url == Messages.gf() && checkout.Ref == Messages.gG()
            && status != null && status.Status == Messages.gg() && status.Key == Messages.ge()
            && complaint != null && complaint.Texto == Messages.gH() && complaint.SemPacote && complaint.AmostraDisponivel
            && complaint.CotaRestante == 3;
        if (!ok)
            return Messages.gh();
        return null;
    }

    /// <summary>
    /// With no stored key it returns null. Otherwise it confirms the key parses and names a machine
    /// and edition. It then changes one character five positions from the end, inside the signature
    /// segment, and expects verification to fail. It returns a message if the altered key is still
    /// accepted.
    /// </summary>
    internal static string? CheckKeyTampering()
    {
        string? stored = ReadStoredKey();
        if (stored == null)
            return null;
        License? license = ParseLicense(stored, out string? error);
        if (license == null)
            return Messages.gI() + error;
        if (string.IsNullOrEmpty(license.Machine) || string.IsNullOrEmpty(license.Edition))
            return Messages.gi();
        int pos = stored.Length - 5;
        char flipped = stored[pos] == 'A' ? 'B' : 'A';
        string tampered = stored.Substring(0, pos) + flipped + stored.Substring(pos + 1);
        if (ParseLicense(tampered, out _) != null)
            return Messages.gJ();
        return null;
    }

    // -------------------- cliente HTTP --------------------------------------
    private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

    /// <summary>
    /// Shared client with a 75 s timeout, used for the complaint and AI endpoints.
    /// </summary>
    private static readonly HttpClient SlowHttp = new HttpClient { Timeout = TimeSpan.FromSeconds(75) };

    /// <summary>
    /// Written by `CheckoutAsync` with the checkout reference and local ticks; read back by
    /// `PendingPurchase`.
    /// </summary>
    private static string PendingFile => Path.Combine(ProgramDataDir, "purchase.pending");

    /// <summary>
    /// `TrialDaysLeft` is the count during a trial, 0 for the blocked states and null for licensed,
    /// expired-license and revoked states.
    /// </summary>
    public sealed record Status(string State, string Title, string Detail, PitchRadar.Core.Features Features, License? License, int? TrialDaysLeft);

    private sealed record ServerReply(string? Key, string? Error, string? Status);

    /// <summary>
    /// Also built locally with only `Error` set when the server is unreachable or replies with
    /// something unusable.
    /// </summary>
    public sealed record ComplaintReply(
        string? Texto,
        string? Destino,
        string? Error,
        bool SemPacote,
        bool AmostraDisponivel,
        bool Amostra,
        int? CotaRestante
    );

    public sealed record AiFeatureReply(
        int Cota,
        int Restante,
        bool Amostra
    );

    /// <summary>
    /// `Recursos` maps feature names (e.g. "ConnectAi") to per-feature quota. It stays null when
    /// the reply omits it.
    /// </summary>
    public sealed record AiStatusReply(
        bool Pacote,
        DateTime? Expira,
        int Cota,
        int CotaRestante,
        bool AmostraDisponivel,
        double Preco,
        Dictionary<string, AiFeatureReply>? Recursos = null,
        bool Incluido = false
    );

    private sealed record CheckoutReply(string? Url, string? Ref, string? Error);
    private sealed record StatusReply(string? Status, string? Key, bool Ia = false);

    /// <summary>
    /// Reply of the "/verificar-versao" endpoint, read by `FetchVersionInfoAsync`.
    /// </summary>
    public sealed record VersionInfo(
        string? Ultima,
        string? Minima,
        string? Url,
        string? Notas,
        InstaladorInfo? Instalador
    );

    public sealed record InstaladorInfo(string? Url, string? Sha256, long? Bytes);

    /// <summary>
    /// Lê a pendência local do checkout, com validade de 7 dias.
    /// </summary>
    public static (string SessionId, DateTime At)? PendingPurchase
    {
        // The file must split on '\n' into exactly two parts: the reference and local ticks.
        // Entries older than 7 days are deleted and treated as absent. Any read or parse error
        // also yields null.
        get
        {
            try
            {
                if (!File.Exists(PendingFile)) return null;
                var parts = File.ReadAllText(PendingFile).Trim().Split('\n');
                if (parts.Length != 2 || !long.TryParse(parts[1], out var ticks)) return null;
                var at = new DateTime(ticks, DateTimeKind.Local);
                if (DateTime.Now - at > TimeSpan.FromDays(7))
                {
                    File.Delete(PendingFile);
                    return null;
                }
                return (parts[0], at);
            }
            catch (Exception) { return null; }
        }
    }

    public static bool LastPurchaseWasAi { get; private set; }

    /// <summary>
    /// Sends the stored key only while `Current` reports licensed; reading `Current` may trigger a
    /// status recomputation. Returns null when offline, on a non-success status, or on network,
    /// timeout or JSON failure.
    /// </summary>
    public static async Task<AiStatusReply?> FetchAiStatusAsync()
    {
        if (!OnlineEnabled) return null;
        try
        {
            using var resp = await Http.PostAsync(ActivationUrl.TrimEnd('/') + "/ai-status",
                new StringContent(JsonSerializer.Serialize(new { machine = MachineCode, key = Current.State == "Licenciada" ? ReadStoredKey() : null }),
                    Encoding.UTF8, "application/json"));
            if (!resp.IsSuccessStatusCode) return null;
            return JsonSerializer.Deserialize<AiStatusReply?>(await resp.Content.ReadAsStringAsync(), JsonOptions.Options);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return null;
        }
    }

    public static async Task<ComplaintReply?> SendComplaintAsync(string texto, JsonObject ctx, bool semPacote)
    {
        // Never returns null: every failure becomes a reply with only `Error` set.
        if (!OnlineEnabled)
        {
            return new ComplaintReply(null, null,
                "Servidor de ativação indisponível no momento. Tente novamente em instantes.",
                false, false, false, null);
        }

        string? key = Current.State == "Licenciada" ? ReadStoredKey() : null;
        try
        {
            using var resp = await SlowHttp.PostAsync(
                ActivationUrl.TrimEnd('/') + "/complaint",
                new StringContent(
                    JsonSerializer.Serialize(new { key, machine = MachineCode, texto, ctx, semPacote }),
                    Encoding.UTF8,
                    "application/json"
                )
            );
            // The body is parsed even for non-success statuses, so error text from the server
            // reaches the caller.
            var cr = JsonSerializer.Deserialize<ComplaintReply>(await resp.Content.ReadAsStringAsync(), JsonOptions.Options);
            return cr ?? new ComplaintReply(null, null, "Resposta inválida do servidor.",
                false, false, false, null);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return new ComplaintReply(null, null,
                "Sem conexão com o servidor no momento.",
                false, false, false, null);
        }
    }

    /// <summary>
    /// Only two endpoint names are forwarded; anything else is answered locally without a request.
    /// </summary>
    public static async Task<JsonObject> PostJsonAsync(string endpoint, JsonObject body, bool ctx)
    {
        if (!OnlineEnabled)
            return BuildErrorResponse("Servidor de ativação indisponível no momento. Tente novamente em instantes.");
        if (endpoint is not ("ConnectAi" or "ScoutIa"))
            return BuildErrorResponse("Este recurso cobra do PitchRadar — só o Connect-IA e o PitchScout são.");
        string? key = Current.State == "Licenciada" ? ReadStoredKey() : null;
        try
        {
            using var resp = await SlowHttp.PostAsync(
                ActivationUrl.TrimEnd('/') + "/ai/" + endpoint,
                new StringContent(
                    JsonSerializer.Serialize(new { key, machine = MachineCode, body, ctx }),
                    Encoding.UTF8,
                    "application/json"
                )
            );
            string raw = await resp.Content.ReadAsStringAsync();
            // A body that is valid JSON but not an object, such as an array, is reported as an
            // invalid response.
            var node = JsonNode.Parse(raw) as JsonObject;
            if (node is null) return BuildErrorResponse("Resposta inválida do servidor.");
            // The server's own "ok" is overwritten. The result is true only for a 2xx status with
            // no "error" field.
            node["ok"] = resp.IsSuccessStatusCode && node["error"] is null;
            return node;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return BuildErrorResponse("Sem conexão com o servidor no momento.");
        }
    }

    public static async Task<VersionInfo?> FetchVersionInfoAsync()
    {
        if (!OnlineEnabled) return null;
        try
        {
            // `GetStringAsync` throws `HttpRequestException` on a non-success status, which the
            // catch turns into null.
            var body = await Http.GetStringAsync(ActivationUrl.TrimEnd('/') + "/verificar-versao");
            return JsonSerializer.Deserialize<VersionInfo>(body, JsonOptions.Options);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return null;
        }
    }

    /// <summary>
    /// Parses the body whatever the status code, and returns null only for unparsable JSON.
    /// Transport exceptions propagate, and each caller catches them.
    /// </summary>
    private static async Task<ServerReply?> PostObjectAsync(string endpoint, object body)
    {
        using var resp = await Http.PostAsync(ActivationUrl.TrimEnd('/') + endpoint,
            new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json"));
        string json = await resp.Content.ReadAsStringAsync();
        try { return JsonSerializer.Deserialize<ServerReply?>(json, JsonOptions.Options); }
        catch (JsonException) { return null; }
    }

    /// <summary>
    /// Ativa a chave de pagamento no servidor.
    /// </summary>
    public static async Task<string?> ActivateKeyAsync(string chave, string email)
    {
        // Returns null on success or a message to show.
        if (!OnlineEnabled)
            return "Servidor de ativação não configurado neste aplicativo.";
        if (string.IsNullOrWhiteSpace(chave) || string.IsNullOrWhiteSpace(email))
            return "Preencha o e-mail da chave de ativação.";

        try
        {
            var body = new
            {
                key = chave.Trim(),
                email = email.Trim(),
                machine = MachineCode,
                version = BuildInfo.Build,
            };
            var reply = await PostObjectAsync("/activate-key", body);

            // "desativado" switches the app into the blocked state and clears the cache, but a key
            // in the same reply is still processed below.
            if (reply?.Status == "desativado")
            {
                BuildInfo.ApmEnabled = true;
                lock (StatusLock) { cachedStatus = null; }
            }

            // A returned key is not trusted directly: `ActivateKey` verifies signature, machine
            // and expiry and then stores it.
            string? staged = reply?.Key;
            if (staged is not null && staged.Length > 0)
                return ActivateKey(staged);

            return reply?.Error ?? "Resposta inválida do servidor.";
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
            return "Sem conexão com o servidor no momento.";
        }
    }

    /// <summary>
    /// Returns a `JsonObject` that always has "ok" and, on failure, "error". Only two action values
    /// are accepted.
    /// </summary>
    public static async Task<JsonObject> PostActionAsync(string action, string code, string email, string name, string phone, string document, string? note = null)
    {
        if (!OnlineEnabled)
            return BuildFailureResponse(Messages.kE());
        if (action != Messages.bI() && action != Messages.Jx())
            return BuildFailureResponse("Este recurso cobra do PitchRadar — só o Connect-IA e o PitchScout são.");
        try
        {
            using var resp = await Http.PostAsync(
                ActivationUrl.TrimEnd('/') + Messages.ke() + action,
                new StringContent(
                    JsonSerializer.Serialize(new
                    {
                        code = code.Trim(),
                        machine = MachineCode,
                        email,
                        name,
                        phone = phone?.Trim(),
                        document = document?.Trim(),
                        note,
                        version = BuildInfo.Build,
                    }),
                    Encoding.UTF8,
                    "application/json"
                )
            );
            string raw = await resp.Content.ReadAsStringAsync();
            JsonObject node = JsonNode.Parse(raw) as JsonObject ?? BuildFailureResponse(Messages.kF());
            // For this action the server may return a key. It is activated locally and removed
            // from the reply before the caller sees it. An activation error replaces the whole
            // reply.
            if (action == Messages.Jx())
            {
                string? key = (string?)node[Messages.bD()];
                if (key != null && key.Length > 0)
                {
                    string? activationError = ActivateKey(key);
                    node.Remove(Messages.bD());
                    if (activationError != null)
                        return BuildFailureResponse(activationError);
                }
            }
            node["ok"] = resp.IsSuccessStatusCode && node["error"] is null;
            return node;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return BuildFailureResponse(Messages.kf());
        }
    }

    /// <summary>
    /// Returns (url, null) on success or (null, error) otherwise. The stored key is sent only for
    /// one specific plan.
    /// </summary>
    public static async Task<(string?, string?)> CheckoutAsync(string plan, string cycle, string name, string email, string? coupon = null, string? terms = null)
    {
        if (!OnlineEnabled)
            return (null, Messages.kj());
        try
        {
            using var resp = await Http.PostAsync(
                ActivationUrl.TrimEnd('/') + Messages.kK(),
                new StringContent(
                    JsonSerializer.Serialize(new
                    {
                        machine = MachineCode,
                        plan,
                        cycle,
                        name = name.Trim(),
                        email = email.Trim(),
                        key = plan == Messages.Jv() ? ReadStoredKey() : null,
                        coupon = string.IsNullOrWhiteSpace(coupon) ? null : coupon.Trim(),
                        terms,
                        version = BuildInfo.Build,
                    }),
                    Encoding.UTF8,
                    "application/json"
                )
            );
            var reply = JsonSerializer.Deserialize<CheckoutReply>(await resp.Content.ReadAsStringAsync(), JsonOptions.Options);
            string? url = reply?.Url;
            // A reply needs both a URL and a reference. Without them the server's error, or a
            // default message, is returned.
            if (url == null || url.Length <= 0 || reply!.Ref == null)
                return (null, reply?.Error ?? Messages.kk());
            // A URL without the expected prefix is rejected, and no pending purchase is recorded.
            if (!url.StartsWith(Messages.aM(), StringComparison.OrdinalIgnoreCase))
                return (null, Messages.kL());
            Directory.CreateDirectory(ProgramDataDir);
            // The reference and local ticks are saved for `PendingPurchase` only after the URL
            // passes the checks.
            File.WriteAllText(PendingFile, reply.Ref + Messages.Ep() + DateTime.Now.Ticks.ToString());
            return (url, null);
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return (null, Messages.kl());
        }
    }

    /// <summary>
    /// Returns true only when local state changed: key removed, app blocked, license suspended, or
    /// a new key activated. The interval is 24 h, shortened to 6 h when the license expires within
    /// 7 days; for example, expiry in 3 days gives 6 h. `lastValidation` is set before the request,
    /// so a failed request still waits a full interval.
    /// </summary>
    public static async Task<bool> ValidateOnlineAsync()
    {
        if (!OnlineEnabled) return false;
        string? stored = ReadStoredKey();
        License? license = stored == null ? null : ParseLicense(stored, out _);
        if (license == null || !IsThisMachine(license.Machine)) return false;
        bool nearExpiry = license.Expires.HasValue && license.Expires.Value.ToLocalTime() < DateTime.Now.AddDays(7d);
        if ((DateTime.Now - lastValidation).TotalHours < (nearExpiry ? 6 : 24)) return false;
        lastValidation = DateTime.Now;

        try
        {
            var reply = await PostObjectAsync(Messages.kg(), new
            {
                id = license.Id,
                machine = MachineCode,
                version = BuildInfo.Build,
                integrity = LicenseGuard.VerifyLicenseFile(),
                debugger = LicenseGuard.DebuggerAttached,
            });
            // This status deletes the key file, so the next status read falls back to the trial
            // check.
            if (reply?.Status == Messages.kD())
            {
                DeactivateLocal();
                return true;
            }
            if (reply?.Status == "desativado")
            {
                BuildInfo.ApmEnabled = true;
                lock (StatusLock) { cachedStatus = null; }
                return true;
            }
            // Records the suspended license Id. Failure to write the file is ignored, but the
            // cache is still cleared.
            if (reply?.Status == Messages.kH())
            {
                try
                {
                    Directory.CreateDirectory(ProgramDataDir);
                    File.WriteAllText(SuspendedFile, license.Id);
                }
                catch (IOException) { }
                lock (StatusLock) { cachedStatus = null; }
                return true;
            }
            // Clears both the blocked flag and any suspension, resetting the cache only if one was
            // set. Returns false even then, unless the server also sent a different key that
            // activates successfully.
            if (reply?.Status == Messages.kh())
            {
                bool changed = BuildInfo.ApmEnabled || IsSuspended(license.Id);
                BuildInfo.ApmEnabled = false;
                try
                {
                    if (File.Exists(SuspendedFile)) File.Delete(SuspendedFile);
                }
                catch (IOException) { }
                if (changed)
                {
                    lock (StatusLock) { cachedStatus = null; }
                }
                string? newKey = reply.Key;
                if (newKey != null && newKey.Length > 0 && newKey.Trim() != stored!.Trim())
                    return ActivateKey(newKey) == null;
            }
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException)
        {
        }
        return false;
    }

    /// <summary>
    /// True only when the file exists and its trimmed text equals this license Id, ignoring case.
    /// Any read error counts as not suspended.
    /// </summary>
    private static bool IsSuspended(string id)
    {
        try
        {
            return File.Exists(SuspendedFile) && string.Equals(File.ReadAllText(SuspendedFile).Trim(), id, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception) { return false; }
    }

    /// <summary>
    /// Returns (text, null) when the reply carries the expected field, otherwise (null, error). The
    /// error prefers the server's "error" text over the default.
    /// </summary>
    public static async Task<(string?, string?)> RequestContactAsync(string message, string contato)
    {
        if (!OnlineEnabled)
            return (null, Messages.kI());
        try
        {
            using var resp = await Http.PostAsync(
                ActivationUrl.TrimEnd('/') + Messages.ki(),
                new StringContent(
                    JsonSerializer.Serialize(new { machine = MachineCode, version = BuildInfo.Version, contact = contato, message }),
                    Encoding.UTF8,
                    "application/json"
                )
            );
            JsonNode? node = JsonNode.Parse(await resp.Content.ReadAsStringAsync());
            string? result = (string?)node?[Messages.II()];
            return result != null && result.Length > 0
                ? (result, null)
                : (null, (string?)node?["error"] ?? Messages.kJ());
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return (null, Messages.kf());
        }
    }

    /// <summary>
    /// Removes only the key file; the trial seals stay, so status falls back to the trial or the
    /// blocked default. An IO failure on delete is ignored, but the cache is still cleared.
    /// </summary>
    public static void DeactivateLocal()
    {
        try
        {
            if (File.Exists(KeyFile)) File.Delete(KeyFile);
        }
        catch (IOException) { }
        lock (StatusLock) { cachedStatus = null; }
    }

    private static string? ReadStoredKey()
    {
        try
        {
            // Null when the file is missing or unreadable. Otherwise the trimmed content, which
            // may still fail to parse.
            return File.Exists(KeyFile) ? File.ReadAllText(KeyFile).Trim() : null;
        }
        catch (Exception) { return null; }
    }

    // -- trial e relógio ----------------------------------------------------
    private static byte[] SealKey => SHA256.HashData(Encoding.UTF8.GetBytes(Messages.gK() + MachineCode));

    /// <summary>
    /// Stores UTC ticks, a separator and the first 16 hex characters (8 bytes) of an HMAC-SHA256
    /// over the ticks text. `SealKey` is a SHA-256 over a fixed value plus `MachineCode`, so a seal
    /// copied from another machine fails to verify.
    /// </summary>
    private static string SealTimestamp(DateTime moment)
    {
        string ticks = moment.ToUniversalTime().Ticks.ToString();
        return ticks + Messages.gk() + Convert.ToHexString(HMACSHA256.HashData(SealKey, Encoding.UTF8.GetBytes(ticks))).Substring(0, 16);
    }

    /// <summary>
    /// Three outcomes: null for absent or blank input, `DateTime.MinValue` for a wrong shape or a
    /// mismatched HMAC, otherwise the stored moment in local time. Callers treat MinValue as
    /// tampering.
    /// </summary>
    private static DateTime? UnsealTimestamp(string? value)
    {
        if (string.IsNullOrWhiteSpace(value))
            return null;
        // The value must split on ':' into exactly ticks and tag.
        string[] parts = value.Trim().Split(':');
        if (parts.Length != 2 || !long.TryParse(parts[0], out long ticks))
            return DateTime.MinValue;
        string expected = Convert.ToHexString(HMACSHA256.HashData(SealKey, Encoding.UTF8.GetBytes(parts[0]))).Substring(0, 16);
        // Constant-time comparison of the uppercase hex tag. A tag written in lowercase would not
        // match.
        if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(parts[1])))
            return DateTime.MinValue;
        return new DateTime(ticks, DateTimeKind.Utc).ToLocalTime();
    }

    private static string? ReadRegistryValue(string name)
    {
        try
        {
            using var key = Registry.LocalMachine.OpenSubKey(RegistryPath);
            return key?.GetValue(name) as string;
        }
        catch (Exception) { return null; }
    }

    /// <summary>
    /// Errors are swallowed. When HKLM cannot be written, the file copy alone carries the trial
    /// start and no last-seen stamp is kept.
    /// </summary>
    private static void WriteRegistryValue(string name, string value)
    {
        try
        {
            using var key = Registry.LocalMachine.CreateSubKey(RegistryPath);
            key.SetValue(name, value);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Returns null (trial over) if either copy is tampered. Otherwise it takes the earliest
    /// present value, or `now` when neither exists, which starts the trial. Whichever copy is
    /// missing is rewritten with the chosen start. Example: registry holds day 1 and the file is
    /// deleted, so the start stays day 1 and the file is recreated from it.
    /// </summary>
    private static DateTime? GetTrialStart(DateTime now)
    {
        DateTime? fromRegistry = UnsealTimestamp(ReadRegistryValue(Messages.gL()));
        DateTime? fromFile = null;
        try
        {
            fromFile = File.Exists(TrialFile) ? UnsealTimestamp(File.ReadAllText(TrialFile)) : null;
        }
        catch (Exception) { }

        if (fromRegistry == DateTime.MinValue || fromFile == DateTime.MinValue)
            return null;

        DateTime start = new[] { fromRegistry, fromFile }
            .Where(d => d.HasValue)
            .Select(d => d!.Value)
            .DefaultIfEmpty(now)
            .Min();
        string sealedStart = SealTimestamp(start);
        if (!fromRegistry.HasValue)
            WriteRegistryValue(Messages.gL(), sealedStart);
        if (!fromFile.HasValue)
        {
            try
            {
                Directory.CreateDirectory(ProgramDataDir);
                File.WriteAllText(TrialFile, sealedStart);
                // Hidden only to keep it out of normal directory listings; the seal, not the
                // attribute, protects the value.
                File.SetAttributes(TrialFile, FileAttributes.Hidden);
            }
            catch (Exception) { }
        }
        return start;
    }

    /// <summary>
    /// A tampered stamp counts as rollback. So does a current time more than 2 hours before the
    /// last seen time: with last seen 10:00, now 08:30 passes but 07:59 is a rollback. The stamp
    /// only moves forward, so times within the 2-hour window never lower it.
    /// </summary>
    private static bool DetectClockRollback(DateTime now)
    {
        DateTime? lastSeen = UnsealTimestamp(ReadRegistryValue(Messages.gl()));
        if (lastSeen == DateTime.MinValue)
            return true;
        if (lastSeen.HasValue && now < lastSeen.Value.AddHours(-2d))
            return true;
        if (!lastSeen.HasValue || now > lastSeen.Value)
            WriteRegistryValue(Messages.gl(), SealTimestamp(now));
        return false;
    }

    /// <summary>
    /// Same shape as `BuildFailureResponse`; callers read the "ok" and "error" fields.
    /// </summary>
    internal static JsonObject BuildErrorResponse(string message)
    {
        return new JsonObject { ["ok"] = false, ["error"] = message };
    }

    internal static JsonObject BuildFailureResponse(string message)
    {
        return new JsonObject { ["ok"] = false, ["error"] = message };
    }
}
