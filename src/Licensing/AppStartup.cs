using System.Windows.Forms;

namespace Licensing;

internal static class AppStartup
{
    /// <summary>
    /// Sets up WinForms before the first window and starts reading the build info in the
    /// background.
    /// </summary>
    public static void Initialize()
    {
        Application.SetHighDpiMode(HighDpiMode.SystemAware);
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        BuildInfo.StartLoading();
    }
}
