/*
 * Builds keys as a prefix plus a base64url payload and signature joined by a dot. It checks that
 * ParseLicense reads a valid key and returns null with a distinct error for each kind of damage.
 * It also checks that key codes are formatted and compared without regard to case or separators.
 */
using System.Security.Cryptography;
using System.Text.Json;
using Licensing;
using Licensing.Resources;

namespace Program.Tests;

/// <summary>
/// Offline keys, signed with a key pair made here and checked through ParseLicense's publicKey
/// argument. No key for the program's own public key is made.
/// </summary>
public class LicenseTests
{
    private static readonly ECDsa Signer = ECDsa.Create(ECCurve.NamedCurves.nistP256);
    private static readonly string PublicKey = Convert.ToBase64String(Signer.ExportSubjectPublicKeyInfo());

    /// <summary>
    /// Base64url: padding trimmed, with '+' and '/' swapped for '-' and '_'.
    /// </summary>
    private static string Base64Url(byte[] data) => Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static string Key(License license, ECDsa? signer = null)
    {
        // Serialized with the shared options, so ParseLicense reads the same property names.
        byte[] payload = JsonSerializer.SerializeToUtf8Bytes(license, JsonOptions.Options);
        // The signature covers the raw payload bytes, not their encoded text.
        return Messages.fs() + Base64Url(payload) + "." + Base64Url((signer ?? Signer).SignData(payload, HashAlgorithmName.SHA256));
    }

    [Fact]
    public void AValidKeyIsRead()
    {
        var issued = new License { Id = "L-1", Name = "Ana", Edition = "pro", Machine = "ABCDE-12345", Expires = new DateTime(2027, 1, 1, 0, 0, 0, DateTimeKind.Utc) };
        var license = LicenseManager.ParseLicense(Key(issued), out string? error, PublicKey);
        Assert.Null(error);
        Assert.NotNull(license);
        Assert.Equal("L-1", license.Id);
        Assert.Equal("ABCDE-12345", license.Machine);
        Assert.Equal(issued.Expires, license.Expires);
    }

    [Fact]
    public void EachWayAKeyIsWrongHasItsOwnError()
    {
        string valid = Key(new License { Id = "L-2" });
        string payload = valid[Messages.fs().Length..].Split('.')[0];
        using var other = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // In order: a damaged prefix, a third dot-separated part, a signature from another key, a
        // payload with Version 2, and a signature that isn't base64url; each must give its own
        // error.
        var cases = new (string Key, string Error)[]
        {
            ("X" + valid, Messages.GH()),
            (valid + ".extra", Messages.Gh()),
            (Key(new License { Id = "L-2" }, other), Messages.GI()),
            (Key(new License { Id = "L-2", Version = 2 }), Messages.Gi()),
            (Messages.fs() + payload + ".!!", Messages.GJ()),
        };
        foreach (var (key, expected) in cases)
        {
            Assert.Null(LicenseManager.ParseLicense(key, out string? error, PublicKey));
            Assert.Equal(expected, error);
        }
    }

    [Fact]
    public void CodesAreGroupedInFivesAndComparedWithoutCaseOrSeparators()
    {
        // Separators and spaces are dropped, letters uppercased and the rest grouped in fives:
        // "ab-cde fghijk" becomes ABCDEFGHIJK, then ABCDE-FGHIJ-K; only dashes give an empty
        // string.
        Assert.Equal("ABCDE-FGHIJ-K", LicenseManager.FormatKey("ab-cde fghijk"));
        Assert.Equal("", LicenseManager.FormatKey("--"));
        // Normalized codes compare equal whatever the case, spaces or dashes.
        Assert.Equal(LicenseGuard.NormalizeCode("ABCDE-12345"), LicenseGuard.NormalizeCode("abcde 123-45"));
    }
}
