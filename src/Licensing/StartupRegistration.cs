/*
 * Turns start-with-Windows on or off by running an external tool with hidden, redirected output.
 * The tool's exit code decides the result when enabling. Any exception makes the call return
 * false.
 */
using System.Diagnostics;
using App.Data;

namespace Licensing;

/// <summary>Ativa ou desativa a inicialização com o Windows executando uma ferramenta externa.</summary>
public static class StartupRegistration
{
    private const string TaskName = "PitchRadar (iniciar com o Windows)";

    public static bool ApplyStartup(bool enable)
    {
        // Environment.ProcessPath can be null, so this falls back to a file name in the app's base
        // directory.
        string exe = Environment.ProcessPath ?? Path.Combine(AppContext.BaseDirectory, StringTable.DB());
        string args = enable
            ? $"{StringTable.DC()}{StringTable.Dc()}{StringTable.DD()}{exe}{StringTable.Dd()}"
            : StringTable.Db();

        try
        {
            var psi = new ProcessStartInfo(StringTable.DE(), args)
            {
                CreateNoWindow = true,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var proc = Process.Start(psi);
            if (proc is null) return false;
            // Reading both streams before waiting keeps a full pipe buffer from blocking the tool.
            proc.StandardOutput.ReadToEnd(); proc.StandardError.ReadToEnd();  // drena a saída da ferramenta
            // If the tool is still running after 10 seconds, reading ExitCode throws, and the
            // catch returns false.
            proc.WaitForExit(10000);
            return proc.ExitCode == 0 || !enable;  // desativar sempre conta como sucesso
        }
        catch (Exception)
        {
            return false;
        }
    }
}
