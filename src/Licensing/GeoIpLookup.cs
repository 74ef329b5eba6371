/*
 * Looks up city, country, operator name and AS number for an IP address in up to two local
 * database files in a folder under the program's base directory. The constructor opens each file
 * once. A file that is missing or cannot be opened leaves its reader null, and Available reports
 * whether at least one opened. Lookup asks each present reader and fills in what it finds, and
 * Dispose closes both.
 */
using System.IO;
using System.Net;

using MaxMind.Db;

namespace Licensing;

/// <summary>
/// Lokaler IP-Ort: MaxMind-Datenbanken neben der EXE, ohne Internet.
/// </summary>
public sealed class GeoIpLookup : IDisposable
{
    private readonly Reader? cityReader, asnReader;

    public bool Available => cityReader != null || asnReader != null;

    public GeoIpLookup()
    {
        string folder = Path.Combine(AppContext.BaseDirectory, Resources.Messages.EI());
        cityReader = OpenReader(Path.Combine(folder, Resources.Messages.Ei()));
        asnReader = OpenReader(Path.Combine(folder, Resources.Messages.EJ()));
    }

    private static Reader? OpenReader(string path)
    {
        try
        {
            return File.Exists(path) ? new Reader(path) : null;
        }
        catch (Exception ex) when (ex is IOException or InvalidDatabaseException)
        {
            return null; // kaputte Datei macht nichts kaputt
        }
    }

    /// <summary>Ort und Betreiber einer Adresse; jedes Stück darf fehlen.</summary>
    public (string? City, string? Country, string? Operator, long? Asn) Lookup(IPAddress address)
    {
        string? city = null, country = null, operatorName = null;
        long? asn = null;
        try
        {
            // If reading throws InvalidDatabaseException, the values read so far are kept, but a
            // failure on the city side also skips the operator lookup.
            Dictionary<string, object>? cityRecord = cityReader?.Find<Dictionary<string, object>>(address);
            if (cityRecord != null)
            {
                city = ReadName(cityRecord, Resources.Messages.Ej());
                country = ReadName(cityRecord, Resources.Messages.EK());
            }
            Dictionary<string, object>? asnRecord = asnReader?.Find<Dictionary<string, object>>(address);
            if (asnRecord != null)
            {
                operatorName = asnRecord.GetValueOrDefault(Resources.Messages.Ek()) as string;
                object? number = asnRecord.GetValueOrDefault(Resources.Messages.EL());
                if (number != null)
                    asn = Convert.ToInt64(number);
            }
        }
        catch (InvalidDatabaseException) { }
        return (city, country, operatorName, asn);
    }

    /// <summary>
    /// Walks record[key] and then its El() entry, and returns null unless both are dictionaries. If
    /// cZ() is present but not a string, the result is null and EM() is never tried.
    /// </summary>
    private static string? ReadName(Dictionary<string, object> record, string key)
    {
        if (record.GetValueOrDefault(key) is not Dictionary<string, object> entry)
            return null;
        if (entry.GetValueOrDefault(Resources.Messages.El()) is not Dictionary<string, object> names)
            return null;
        return (names.GetValueOrDefault(Resources.Messages.cZ()) ?? names.GetValueOrDefault(Resources.Messages.EM())) as string;
    }

    public void Dispose()
    {
        cityReader?.Dispose();
        asnReader?.Dispose();
    }
}
