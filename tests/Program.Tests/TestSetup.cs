using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace Program.Tests;

internal static class TestSetup
{
    /// <summary>Where the activation stand-in listens in the tests.</summary>
    public static string ActivationUrl { get; private set; } = "";

    /// <summary>
    /// Runs before any test touches the program: its data folder goes under a temporary HOME, and
    /// the activation server address points at a free loopback port.
    /// </summary>
    [ModuleInitializer]
    internal static void Init()
    {
        string home = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));
        // GetFolderPath answers "" for a folder that does not exist.
        Directory.CreateDirectory(Path.Combine(home, ".local", "share"));
        Environment.SetEnvironmentVariable("HOME", home);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
        ActivationUrl = $"http://127.0.0.1:{FreeLoopbackPort()}";
        Environment.SetEnvironmentVariable("PITCHRADAR_LICENSE_URL", ActivationUrl);
    }

    /// <summary>A loopback port that nothing listens on at the moment.</summary>
    internal static int FreeLoopbackPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}
