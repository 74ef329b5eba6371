using System.Text.Json;
using App.Data;

namespace Licensing;

/// <summary>Preferências do app, persistidas em JSON na pasta de dados local do usuário.</summary>
public sealed class AppSettings
{
    public bool AutoStart { get; set; } = true;
    public bool WatchPs5 { get; set; } = true;
    public string? Ps5Ip { get; set; }
    public string? CaptureDevice { get; set; }
    public bool LookupIpInfo { get; set; } = true;
    public bool SaveHistory { get; set; } = true;
    public int PeakThresholdMs { get; set; } = 50;
    public int CpuAlertPercent { get; set; } = 80;

    public string ReferenceHost { get; set; } = StringTable.Da();

    /// <summary>Versão do schema de settings: permite migrar defaults antigos sem destruir preferências.</summary>
    public int SettingsVersion { get; set; } = 1;

    public bool StartWithWindows { get; set; }
    public bool MobilePanel { get; set; }
    public string ViewMode { get; set; } = StringTable.@as();

    // ── Contratação ──────────────────────────────────────────────────────
    public bool AutoDnsCheck { get; set; } = true;
    public string? IspName { get; set; }
    public int? PlanDownMbps { get; set; }
    public int? PlanUpMbps { get; set; }

    public static string DataDir => DataDirPath;

    private static readonly string DataDirPath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.aj());
    private static string FilePath => Path.Combine(DataDir, StringTable.cz());

    /// <summary>Carrega as preferências; se o JSON estiver ilegível, usa os padrões.</summary>
    public static AppSettings Load()
    {
        // Only IO and JSON errors fall back to defaults. Any other exception reaches the caller. A
        // literal JSON null also yields defaults.
        try
        {
            if (File.Exists(FilePath))
                return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(FilePath), JsonOptions.Options) ?? new AppSettings();
        }
        catch (Exception ex) when (ex is IOException or JsonException)
        {
            // preferências ilegíveis: continua com os padrões
        }
        return new AppSettings();
    }

    public void Save()
    {
        // Creates the folder first so the first save works on a fresh profile.
        Directory.CreateDirectory(DataDir);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, JsonOptions.Options));
    }

    public void Normalize()
    {
        // Clamps user edits into the supported ranges. For example, a threshold of 10 ms becomes
        // 30, and a CPU alert of 120% becomes 100.
        PeakThresholdMs = Math.Clamp(PeakThresholdMs, 30, 200);
        CpuAlertPercent = Math.Clamp(CpuAlertPercent, 50, 100);
        // Migra o host de referência antigo e restaura o padrão se o campo estiver vazio.
        if (SettingsVersion < 2)
        {
            if (ReferenceHost == StringTable.DA())
                ReferenceHost = StringTable.Da();
            SettingsVersion = 2;
        }
        if (string.IsNullOrWhiteSpace(ReferenceHost))
            ReferenceHost = StringTable.Da();

        // Contratação vem do usuário: descarta valores não positivos e limita valores absurdos.
        IspName = string.IsNullOrWhiteSpace(IspName) ? null : IspName.Trim()[..Math.Min(60, IspName.Trim().Length)];
        // Zero or negative plan speeds become null, which means unknown. Values above 100000 are
        // capped.
        if (PlanDownMbps is <= 0) PlanDownMbps = null;
        if (PlanUpMbps is <= 0) PlanUpMbps = null;
        if (PlanDownMbps is { } d) PlanDownMbps = Math.Min(d, 100000);
        if (PlanUpMbps is { } u) PlanUpMbps = Math.Min(u, 100000);

        // An address that does not parse is dropped. A valid one is stored trimmed.
        if (Ps5Ip is not null && !System.Net.IPAddress.TryParse(Ps5Ip.Trim(), out _))
            Ps5Ip = null;
        Ps5Ip = Ps5Ip?.Trim();
        // Any value outside the three known modes falls back to the default mode.
        if (ViewMode != StringTable.@as() && ViewMode != StringTable.ak() && ViewMode != StringTable.aL())
            ViewMode = StringTable.@as();
    }
}

public static class JsonOptions
{
    /// <summary>
    /// Load and Save share these options, so the camelCase names must stay in sync for old files to
    /// deserialize.
    /// </summary>
    public static readonly JsonSerializerOptions Options = new() { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, WriteIndented = false };
}
