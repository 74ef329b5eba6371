/*
 * Downloads, verifies and launches an update package, and serves files packed into the assembly.
 * UpdateDownloader.DownloadAsync goes ahead only when the running executable sits in a fixed
 * folder under Program Files and the URL starts with the activation URL plus a fixed suffix. It
 * then streams the file to a temp folder with percentage callbacks, checks its SHA-256 against the
 * expected hash and starts it. Failures come back as StringTable message strings; success returns
 * null. EmbeddedFiles reads matching manifest resources once into a case-insensitive map that
 * GetBytes looks up by request path.
 */
namespace Licensing;

using System.Diagnostics;

using System.IO.Compression;

using System.Net.Http;

using System.Security.Cryptography;

using System.Text.Json;

using App.Data;

public static class UpdateDownloader

{

    /// <summary>
    /// One client is shared by every download; a timeout surfaces as TaskCanceledException, which
    /// DownloadAsync catches.
    /// </summary>
    private static readonly HttpClient http = new HttpClient
{Timeout = TimeSpan.FromMinutes(10)};

    /// <summary>
    /// True only when both folders, fully resolved and with trailing backslashes removed, match
    /// ignoring case, so "C:\Program Files\X\" equals "c:\program files\x".
    /// </summary>
    public static bool Installed
    {
        get
        {
            var currentDir = Path.GetDirectoryName(Environment.ProcessPath)??StringTable.By();
            var installDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), StringTable.aj());
            return string.Equals(Path.GetFullPath(currentDir).TrimEnd('\\'),
                                 Path.GetFullPath(installDir).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase);
        }
    }

    public static async Task<string?> DownloadAsync(string version, string url, string? expectedHash, Action<int> progress)
    {
        if (!Installed)
            return StringTable.LU();
        // The activation URL loses any trailing slash before the fixed suffix is appended, and the
        // prefix test ignores case.
        if (!url.StartsWith(LicenseManager.ActivationUrl.TrimEnd('/') + StringTable.Lu(), StringComparison.OrdinalIgnoreCase))
            return StringTable.LV();
        var tempDir = Path.Combine(Path.GetTempPath(), StringTable.Lv());
        Directory.CreateDirectory(tempDir);
        // Only digits and dots of the version reach the file name, so "v1.2.3-beta" contributes
        // "1.2.3".
        var filePath = Path.Combine(tempDir, StringTable.LW() + new string(version.Where(c => char.IsDigit(c) || c == '.').ToArray()) + StringTable.JJ());
        try
        {
            // Reading headers first lets the body be copied in chunks instead of being buffered
            // whole.
            using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            if (!response.IsSuccessStatusCode)
                return StringTable.Lw();
            var total = response.Content.Headers.ContentLength??0;
            await using(var input = await response.Content.ReadAsStreamAsync())
            await using(var output = File.Create(filePath))
            {
                var buffer = new byte[81920];
                long written = 0;
                var lastPercent = -1;
                int read;
                while((read = await input.ReadAsync(buffer)) > 0)
                {
                    await output.WriteAsync(buffer.AsMemory(0, read));
                    written += read;
                    // With 200000 total bytes, the first 81920-byte chunk gives 40; with an
                    // unknown length, 0 is reported once because lastPercent blocks repeats.
                    var percent = total > 0 ? (int)(written*100/total) : 0;
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        progress(percent);
                    }
                }
            }
            string hex;
            await using(var output = File.OpenRead(filePath))
            {
                var hash = await SHA256.HashDataAsync(output);
                hex = Convert.ToHexString(hash).ToLowerInvariant();
            }
            // A null expectedHash never equals the computed hex, so the file is deleted and
            // rejected.
            if (!string.Equals(hex, expectedHash, StringComparison.OrdinalIgnoreCase))
            {
                try { File.Delete(filePath); } catch {}
                return StringTable.LX();
            }
            // The package starts with a fixed argument string in the temp folder, and the method
            // returns without waiting for it.
            Process.Start(new ProcessStartInfo(filePath, StringTable.Lx()){UseShellExecute = false, WorkingDirectory = tempDir});
            return null;
        }
        catch(Exception ex) when(ex is HttpRequestException || ex is TaskCanceledException || ex is IOException || ex is System.ComponentModel.Win32Exception)
        {
            return StringTable.Lw();
        }
    }
}



internal static class EmbeddedFiles
{
    private static readonly Dictionary<string, byte[]> files = LoadAll();

    private static Dictionary<string, byte[]> LoadAll()
    {
        var assembly = typeof(EmbeddedFiles).Assembly;
        var result = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        foreach (var name in assembly.GetManifestResourceNames())
        {
            if (!name.StartsWith(StringTable.Jj(), StringComparison.Ordinal))
                continue;
            using var stream = assembly.GetManifestResourceStream(name);
            if(stream==null)continue;
            using var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            var data = buffer.ToArray();
            // Data starting with the gzip magic bytes 1F 8B is decompressed; anything else is
            // stored as read.
            if (data.Length>2 && data[0]==0x1F && data[1]==0x8B)
            {
                using var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress);
                using var unpacked = new MemoryStream();
                gzip.CopyTo(unpacked);
                data = unpacked.ToArray();
            }
            // The key drops the first four characters and uses forward slashes; a later name equal
            // under case-insensitive comparison overwrites an earlier one.
            result[name.Substring(4).Replace('\\','/')] = data;
        }

        return result;
    }

    public static int Count => files.Count;

    public static byte[]? GetBytes(string path)
    {
        // "/css/site.css?v=2" becomes "css/site.css"; a null or empty path falls back to a fixed
        // default key.
        path = (path ?? StringTable.By()).Split('?', '#')[0].TrimStart('/');
        if (path.Length == 0)
            path = StringTable.JK();
        return files.TryGetValue(path, out var data) ? data : null;
    }

    public static string GetContentType(string path)
    {
        // The extension is read after stripping query and fragment, and an unmatched extension
        // gets the final fallback value.
        var extension = Path.GetExtension(path.Split('?', '#')[0]).ToLowerInvariant();
        if (extension == StringTable.JL()) return StringTable.HC();
        if (extension == StringTable.Hb()) return StringTable.Hc();
        if (extension == StringTable.Jl()) return StringTable.Jm();
        if (extension == StringTable.JM()) return StringTable.Jn();
        if (extension == StringTable.HB()) return StringTable.HD();
        if (extension == StringTable.an()) return StringTable.JN();
        if (extension == StringTable.Jk()) return StringTable.Ha();
        return StringTable.JO();
    }
}
