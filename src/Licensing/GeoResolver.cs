/*
 * Resolves an IP address to city, country, organization, hostname and a provider classification.
 * ResolveAsync stores one task per address, so repeated and concurrent callers share a single
 * lookup. Each lookup reads the offline GeoIpLookup, then tries reverse DNS for at most two
 * seconds. It goes online only when no organization is known and the constructor's callback
 * returns true: first a JSON service, then a registry query. Organization and hostname are then
 * matched against knownProviders to set Kind and Provider.
 */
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
    /// <summary>
    /// The callback is invoked on every lookup that lacks an organization, so online access can
    /// change while the resolver lives.
    /// </summary>
    public GeoResolver(Func<bool> run)
    {
        onlineAllowed = run;
        http.DefaultRequestHeaders.UserAgent.ParseAdd(Resources.Messages.Ew());
    }

    private readonly ConcurrentDictionary<IPAddress, Task<IpLookupResult>> cache = new();
    /// <summary>
    /// A request that exceeds four seconds throws, and the surrounding catch swallows it.
    /// </summary>
    private readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(4) };
    private readonly Func<bool> onlineAllowed;
    private readonly GeoIpLookup geoIp = new();

    public bool OfflineAvailable => geoIp.Available;
    /// <summary>
    /// Entries are never removed, so each result, even one with null fields, is reused for the
    /// resolver's lifetime. Under a race GetOrAdd may start LookupAsync twice but keeps one task.
    /// </summary>
    public Task<IpLookupResult> ResolveAsync(IPAddress ip) => cache.GetOrAdd(ip, LookupAsync);

    private async Task<IpLookupResult> LookupAsync(IPAddress ip)
    {
        var result = new IpLookupResult();
        (var city, var country, var org, _) = geoIp.Lookup(ip);
        result.City = city; result.Country = country; result.Org = org;
        try
        {
            var dns = Dns.GetHostEntryAsync(ip);
            // The slow DNS task is abandoned rather than cancelled. Hostname is set only if DNS
            // finished first and succeeded.
            var first = await Task.WhenAny(dns, Task.Delay(2000));
            if (ReferenceEquals(first, dns) && dns.IsCompletedSuccessfully) result.Hostname = dns.Result.HostName;
        }
        catch { }
        if (result.Org == null && onlineAllowed())
        {
            try
            {
                // The URL is prefix + address + suffix. Org is taken directly from the response,
                // while City and Country only fill gaps left by the offline data.
                using var document = JsonDocument.Parse(await http.GetStringAsync(Resources.Messages.jn() + ip + Resources.Messages.jO()));
                var root = document.RootElement;
                result.Org = root.TryGetProperty(Resources.Messages.jo(), out var o) ? o.GetString() : null;
                result.City ??= root.TryGetProperty(Resources.Messages.Ej(), out var c) ? c.GetString() : null;
                result.Country ??= root.TryGetProperty(Resources.Messages.EK(), out var k) ? k.GetString() : null;
            }
            catch { }
            // The registry query is the last attempt at an organization, made only after the JSON
            // service left Org null.
            if (result.Org == null) await QueryRegistryAsync(ip, result);
        }
        // The separator lets a key match in either part, and a null part concatenates as empty.
        // Contains compares ordinally, so keys only match lower-case text.
        var joined = (result.Org + Resources.Messages.da() + result.Hostname).ToLowerInvariant();
        // The first matching entry in array order wins. When none matches, the default tuple has a
        // null Name.
        var hit = knownProviders.FirstOrDefault(c => joined.Contains(c.Key));
        if (hit.Name != null) { result.Kind = Resources.Messages.bV(); result.Provider = hit.Name; }
        else if (result.Org != null) { result.Kind = Resources.Messages.bv(); result.Provider = StripPrefix(result.Org); }
        else { result.Kind = Resources.Messages.Dh(); result.Provider = result.Hostname; }
        return result;
    }

    private async Task QueryRegistryAsync(IPAddress ip, IpLookupResult result)
    {
        try
        {
            using var document = JsonDocument.Parse(await http.GetStringAsync(Resources.Messages.jl() + ip));
            var root = document.RootElement;
            // A country already found by the offline or online step is kept.
            if (result.Country == null) result.Country = root.TryGetProperty(Resources.Messages.EK(), out var c) ? c.GetString() : null;
            string entityName = null;
            if (root.TryGetProperty(Resources.Messages.jM(), out var entities))
                foreach (var entity in entities.EnumerateArray())
                {
                    var roles = entity.TryGetProperty(Resources.Messages.jm(), out var roleList) ? roleList.EnumerateArray().Select(static x => x.GetString()).ToList() : new();
                    string name = ReadEntityName(entity);
                    if (name == null) continue;
                    // The first named entity is the fallback; an entity holding the jN() role
                    // replaces it and ends the scan.
                    entityName ??= name;
                    if (roles.Contains(Resources.Messages.jN()))
                    {
                        entityName = name;
                        break;
                    }
                }
            // When no entity has a name, Org falls back to a top-level property, or stays null.
            result.Org = entityName ?? (root.TryGetProperty(Resources.Messages.Fb(), out var op) ? op.GetString() : null);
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
        // Expects an array whose second element lists fields, each an array with the field name at
        // index 0 and the value at index 3. It returns the first matching field's value. Non-array
        // shapes throw, and the caller's catch absorbs that.
        if (!entity.TryGetProperty(Resources.Messages.EX(), out var card) || card.GetArrayLength() < 2) return null;
        foreach (var field in card[1].EnumerateArray())
            if (field.GetArrayLength() >= 4 && field[0].GetString() == Resources.Messages.Ex()) return field[3].GetString();
        return null;
    }

    private static string StripPrefix(string org)
    {
        // Only the first space splits, so "P1 Foo Bar" becomes "Foo Bar" when "P1" starts with the
        // prefix, case-insensitively.
        var parts = org.Split(' ', 2);
        return parts.Length == 2 && parts[0].StartsWith(Resources.Messages.EY(), StringComparison.OrdinalIgnoreCase) ? parts[1] : org;
    }

    public void Dispose()
    {
        geoIp.Dispose();
        http.Dispose();
    }
}
