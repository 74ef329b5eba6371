// Stand-in for the activation and update server (see Program.cs beside this file).
using System.Security.Cryptography;

namespace Stubs;

public static class ActivationServer
{
    /// <summary>
    /// Builds the stand-in from its command line: --urls (the loopback address and port to listen
    /// on), --installer (the file the update check offers) and --version (the version it offers).
    /// </summary>
    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        string installer = Path.GetFullPath(app.Configuration["installer"] ?? throw new ArgumentException("--installer is required"));
        string version = app.Configuration["version"] ?? throw new ArgumentException("--version is required");
        string name = Path.GetFileName(installer);
        string sha256;
        using (var file = File.OpenRead(installer))
            sha256 = Convert.ToHexString(SHA256.HashData(file)).ToLowerInvariant();
        long bytes = new FileInfo(installer).Length;

        // The same shape as LicenseManager.VersionInfo, in its camelCase names.
        app.MapGet("/verificar-versao", (HttpRequest request) => Results.Json(new
        {
            ultima = version,
            instalador = new { url = $"{request.Scheme}://{request.Host}/instalador/{Uri.EscapeDataString(name)}", sha256, bytes },
        }));
        app.MapGet("/instalador/{file}", (string file) =>
            file == name ? Results.File(installer, "application/octet-stream") : Results.NotFound());
        // Activation, validation, checkout, contact, complaint and the AI calls: a licence server
        // stand-in always refuses, and a checkout gets no URL, so nothing is ever paid.
        app.MapFallback(() => Results.Json(new { error = "This stand-in server refuses licence, purchase and account requests." }, statusCode: 403));
        return app;
    }
}
