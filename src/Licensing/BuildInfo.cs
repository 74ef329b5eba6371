/*
 * Computes the running executable's product version and a lowercase hex SHA-256 of its file, once
 * and lazily. StartLoading starts that work on a thread-pool task so later reads of Version, Hash
 * or Build need not wait for hashing. If a read fails, that field keeps the By() value.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace Licensing;

internal static class BuildInfo
{
    /// <summary>
    /// ExecutionAndPublication runs ReadBuildInfo only once, even when StartLoading and a property
    /// read race.
    /// </summary>
    static BuildInfo() => info = new Lazy<(string, string)>(ReadBuildInfo, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

    private static readonly Lazy<(string Version, string Hash)> info;
    public static volatile bool ApmEnabled;

    private static (string Version, string Hash) ReadBuildInfo()
    {
        string path = Environment.ProcessPath ?? Resources.Messages.By();
        string version = Resources.Messages.By();
        string hash = Resources.Messages.By();
        // Text after '+' is dropped, so a product version of 1.2.3+abc yields 1.2.3.
        try { version = FileVersionInfo.GetVersionInfo(path).ProductVersion?.Split('+')[0] ?? Resources.Messages.By(); }
        catch (Exception) { }
        try
        {
            // The share flags let the file be hashed while other handles write to it or delete it.
            using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 65536);
            hash = Convert.ToHexString(SHA256.HashData(fs)).ToLowerInvariant();
        }
        catch (Exception) { }
        return (version, hash);
    }

    public static void StartLoading() => System.Threading.Tasks.Task.Run(static () => info.Value);

    public static object Build => new BuildStamp(Version, Hash);
    public static string Version => info.Value.Version;
    public static string Hash => info.Value.Hash;
}
