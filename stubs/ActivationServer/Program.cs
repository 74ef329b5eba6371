// Stand-in for the activation and update server that Program's licensing and update code talk to
// (LicenseManager.ActivationUrl). It is not that server: it offers one installer to the update
// check and refuses every other request.
// Start: dotnet run --project stubs/ActivationServer -- --urls http://127.0.0.1:5080 --installer FILE --version 1.2.3
// and point Program at it with PITCHRADAR_LICENSE_URL=http://127.0.0.1:5080.
Stubs.ActivationServer.Create(args).Run();
