using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Licensing;

public sealed class GeoResolver : IDisposable
{
    public GeoResolver(Func<bool> run)
    {
        onlineAllowed = run;
        http.DefaultRequestHeaders.UserAgent.ParseAdd(Resources.Messages.Ew());
    }

    private readonly ConcurrentDictionary<IPAddress, Task<IpLookupResult>> cache = new();
    private readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(4) };
    private readonly Func<bool> onlineAllowed;
    private readonly GeoIpLookup geoIp = new();

    public bool OfflineAvailable => geoIp.Available;
    /// <summary>
    /// The task itself is cached, so concurrent callers for one address share a single lookup, and
    /// a finished result is reused for the process lifetime.
    /// </summary>
    public Task<IpLookupResult> ResolveAsync(IPAddress ip) => cache.GetOrAdd(ip, LookupAsync);

    private async Task<IpLookupResult> LookupAsync(IPAddress ip)
    {
        var e = new IpLookupResult();
        (var city, var country, var db, _) = geoIp.Lookup(ip);
        e.City = city; e.Country = country; e.Org = db;
        try
        {
            var dns = Dns.GetHostEntryAsync(ip);
            // DNS is given 2 seconds; after that the hostname stays null while the lookup keeps
            // running unobserved.
            var h = await Task.WhenAny(dns, Task.Delay(2000));
            if (ReferenceEquals(h, dns) && dns.IsCompletedSuccessfully) e.Hostname = dns.Result.HostName;
        }
        catch { }
        // Online queries run only when the local database gave no organisation and the callback
        // allows network use at call time.
        if (e.Org == null && onlineAllowed())
        {
            try
            {
                using var d = JsonDocument.Parse(await http.GetStringAsync(Resources.Messages.jn() + ip + Resources.Messages.jO()));
                var r = d.RootElement;
                e.Org = r.TryGetProperty(Resources.Messages.jo(), out var o) ? o.GetString() : null;
                // ??= keeps the offline city and country, using the online values only to fill
                // gaps.
                e.City ??= r.TryGetProperty(Resources.Messages.Ej(), out var c) ? c.GetString() : null;
                e.Country ??= r.TryGetProperty(Resources.Messages.EK(), out var k) ? k.GetString() : null;
            }
            catch { }
            // The registry is the last resort, tried only if the first online service also gave no
            // organisation.
            if (e.Org == null) await QueryRegistryAsync(ip, e);
        }
        // Provider keys are matched as lowercase substrings of organisation and hostname together;
        // the first matching entry in table order wins.
        var joined = (e.Org + Resources.Messages.da() + e.Hostname).ToLowerInvariant();
        var hit = knownProviders.FirstOrDefault(c => joined.Contains(c.Key));
        if (hit.Name != null) { e.Kind = Resources.Messages.bV(); e.Provider = hit.Name; }
        else if (e.Org != null) { e.Kind = Resources.Messages.bv(); e.Provider = StripPrefix(e.Org); }
        else { e.Kind = Resources.Messages.Dh(); e.Provider = e.Hostname; }
        return e;
    }

    private async Task QueryRegistryAsync(IPAddress ip, IpLookupResult e)
    {
        try
        {
            using var d = JsonDocument.Parse(await http.GetStringAsync(Resources.Messages.jl() + ip));
            var r = d.RootElement;
            if (e.Country == null) e.Country = r.TryGetProperty(Resources.Messages.EK(), out var c) ? c.GetString() : null;
            string f = null;
            if (r.TryGetProperty(Resources.Messages.jM(), out var frn))
                foreach (var fe in frn.EnumerateArray())
                {
                    var fl = fe.TryGetProperty(Resources.Messages.jm(), out var la) ? la.EnumerateArray().Select(static x => x.GetString()).ToList() : new();
                    string f2 = ReadEntityName(fe);
                    if (f2 == null) continue;
                    // The first named entity is the fallback; an entity carrying the preferred
                    // role replaces it and ends the search.
                    f ??= f2;
                    if (fl.Contains(Resources.Messages.jN()))
                    {
                        f = f2;
                        break;
                    }
                }
            // With no named entity, the top-level name field is used instead.
            e.Org = f ?? (r.TryGetProperty(Resources.Messages.Fb(), out var op) ? op.GetString() : null);
        }
        catch { }
    }

    private static readonly (string Key, string Name)[] knownProviders =
    {
        (Resources.Messages.Ey(), Resources.Messages.EZ()),
        (Resources.Messages.Ez(), Resources.Messages.EZ()),
        (Resources.Messages.eA(), Resources.Messages.ea()),
        (Resources.Messages.eB(), Resources.Messages.ea()),
        (Resources.Messages.eb(), Resources.Messages.eC()),
        (Resources.Messages.ec(), Resources.Messages.eC()),
        (Resources.Messages.eD(), Resources.Messages.eC()),
        (Resources.Messages.ed(), Resources.Messages.eE()),
        (Resources.Messages.ee(), Resources.Messages.eE()),
        (Resources.Messages.eF(), Resources.Messages.dt()),
        (Resources.Messages.ef(), Resources.Messages.eG()),
        (Resources.Messages.eg(), Resources.Messages.eH()),
        (Resources.Messages.eh(), Resources.Messages.eI()),
        (Resources.Messages.ei(), Resources.Messages.eJ()),
        (Resources.Messages.ej(), Resources.Messages.eK()),
        (Resources.Messages.ek(), Resources.Messages.eL()),
        (Resources.Messages.el(), Resources.Messages.eM()),
        (Resources.Messages.em(), Resources.Messages.eN()),
        (Resources.Messages.en(), Resources.Messages.eO()),
    };

    private static string ReadEntityName(JsonElement entity)
    {
        // The card must have at least two elements; its field list is the second, and each field
        // needs four items with the value at index 3.
        if (!entity.TryGetProperty(Resources.Messages.EX(), out var card) || card.GetArrayLength() < 2) return null;
        foreach (var field in card[1].EnumerateArray())
            if (field.GetArrayLength() >= 4 && field[0].GetString() == Resources.Messages.Ex()) return field[3].GetString();
        return null;
    }

    private static string StripPrefix(string org)
    {
        // Only the first word is tested; a single-word name is returned unchanged.
        var parts = org.Split(' ', 2);
        return parts.Length == 2 && parts[0].StartsWith(Resources.Messages.EY(), StringComparison.OrdinalIgnoreCase) ? parts[1] : org;
    }

    public void Dispose()
    {
        geoIp.Dispose();
        http.Dispose();
    }
}
