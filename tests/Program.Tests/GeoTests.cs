/*
 * Checks the resolver offline on loopback, and the local lookup when no database files exist.
 */
using System.Net;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

public class GeoTests
{
    [Fact]
    public async Task ResolvingLoopbackOfflineGivesItsHostNameAndTheUnknownKind()
    {
        using var geo = new GeoResolver(() => false);
        var first = geo.ResolveAsync(IPAddress.Loopback);
        var info = await first;
        Assert.Equal(Messages.Dh(), info.Kind);
        Assert.False(string.IsNullOrEmpty(info.Hostname));
        Assert.Equal(info.Hostname, info.Provider);
        Assert.Null(info.Org);
        // Loopback parsed anew returns the very same task, so results are cached by address value,
        // not by object.
        Assert.Same(first, geo.ResolveAsync(IPAddress.Parse("127.0.0.1")));
    }

    [Fact]
    public void WithoutDatabaseFilesTheLocalLookupAnswersNulls()
    {
        using var lookup = new GeoIpLookup();
        Assert.False(lookup.Available);
        // All four fields are null when no database is available.
        Assert.Equal((null, null, null, null), lookup.Lookup(IPAddress.Loopback));
    }
}
