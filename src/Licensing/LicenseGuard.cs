/*
 * Decides whether the program may run as licensed. IsAllowed takes one lock and returns false
 * under a debugger or when BuildInfo.ApmEnabled is set. Otherwise it reuses the result of
 * VerifyLicenseFile for five minutes at a time. VerifyLicenseFile reads a token from the common
 * application data folder and checks its ECDSA SHA-256 signature against the key rebuilt from
 * keyParts. It then checks the signed JSON's machine binding and expiry. After a failed check, a
 * grace window of random length keeps returning true until it runs out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Licensing
{
    internal static class LicenseGuard
    {
        // Release signing public key (X.509 SubjectPublicKeyInfo, Base64), stored reversed.
        // Split so a static grep of the binary does not surface one obvious contiguous blob.
        private static readonly string[] keyParts = new[]
        {
            "PUBLIC_KEY_PART_1",
            "PUBLIC_KEY_PART_2",
            "PUBLIC_KEY_PART_3",
            "PUBLIC_KEY_PART_4",
            "PUBLIC_KEY_PART_5",
            "PUBLIC_KEY_PART_6",
            "PUBLIC_KEY_PART_7",
        };
        /// <summary>
        /// Set at the first failed check after a success and cleared by any success; null means no
        /// grace window is running.
        /// </summary>
        private static DateTime? graceStart;
        /// <summary>
        /// MinValue makes the first IsAllowed call verify at once.
        /// </summary>
        private static DateTime lastCheck = DateTime.MinValue;
        private static bool cachedLicensed = true;
        /// <summary>
        /// Fixed once per process: 10 plus 0 to 29, so 10 to 39 minutes.
        /// </summary>
        private static readonly TimeSpan gracePeriod = TimeSpan.FromMinutes(
            10 + System.Security.Cryptography.RandomNumberGenerator.GetInt32(30));
        private static readonly object sync = new();

        /// <summary>
        /// Joins the parts in order, then reverses the whole string.
        /// </summary>
        private static string PublicKey
            => new string(Enumerable.ToArray(Enumerable.Reverse(string.Concat(keyParts))));

        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "IsDebuggerPresent")]
        private static extern bool IsDebuggerPresent();

        public static bool DebuggerAttached
        {
            // An exception from either check counts as no debugger.
            get { try { return Debugger.IsAttached || IsDebuggerPresent(); } catch (Exception) { return false; } }
        }

        public static bool IsAllowed()
        {
            lock (sync)
            {
                if (BuildInfo.ApmEnabled || DebuggerAttached) return false; // intercepted / debugger, never cached

                // Example: after a verify at minute 0, calls at minute 3 reuse its result and a
                // call at minute 5 verifies again.
                if ((DateTime.UtcNow - lastCheck).TotalMinutes >= 5.0) { cachedLicensed = VerifyLicenseFile(); lastCheck = DateTime.UtcNow; }
                if (cachedLicensed) { graceStart = null; return true; } // confirmed licensed: reset the grace clock
                graceStart ??= DateTime.UtcNow;              // cache miss: start the grace clock at the first miss
                // Example: a first miss at 12:00 with a 15-minute window returns true until 12:15,
                // then false until a verify succeeds.
                return DateTime.UtcNow - graceStart.Value < gracePeriod; // grace expired -> gate again
            }
        }

        public static bool VerifyLicenseFile()
        {
            // Returns true without reading any file unless the manager's state equals fr().
            if (LicenseManager.Current.State != Resources.Messages.fr()) return true;
            try
            {
                var userPath = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "PitchRadar", "license.key");
                // A missing file gives an empty token, which fails the prefix test.
                var token = File.Exists(userPath) ? File.ReadAllText(userPath).Trim() : "";

                const string prefix = "PRX2.";
                if (!token.StartsWith(prefix, StringComparison.Ordinal)) return false;
                var parts = token[prefix.Length..].Split('.');
                if (parts.Length != 2) return false;
                var payload = DecodeBase64Url(parts[0]);
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(PublicKey), out _);
                // The signature covers the raw payload bytes, so the JSON is parsed only after
                // they verify.
                if (!ecdsa.VerifyData(payload, DecodeBase64Url(parts[1]), HashAlgorithmName.SHA256)) return false;
                using var doc = JsonDocument.Parse(payload);
                var root = doc.RootElement;
                var boundMachine = root.TryGetProperty("machine", out var m0) ? m0.GetString() ?? "" : "";
                // Both sides Normalize -> a cosmetic key re-chunking can never mismatch.
                if (NormalizeCode(boundMachine) != NormalizeCode(LicenseManager.MachineCode)) return false;
                // A missing, non-string or unparsable expiry means no expiry, and only a parsed
                // time before now rejects.
                if (root.TryGetProperty("expires", out var exp)
                    && exp.ValueKind == System.Text.Json.JsonValueKind.String
                    && DateTime.TryParse(exp.GetString(),
                       null,
                       System.Globalization.DateTimeStyles.RoundtripKind, out var expires)
                    && expires.ToUniversalTime() < DateTime.UtcNow) return false;
                return true;
            }
            catch (Exception)
            {
                // Any failure in reading, decoding, key import, verifying or parsing counts as
                // unlicensed.
                return false;
            }
        }

        private static byte[] DecodeBase64Url(string w) // base64url decode (no '+'/'/'/'=' on the wire)
        {
            w = w.Replace('-', '+').Replace('_', '/');
            // Pads to a multiple of four, so length 10 gets (4 - 2) % 4 = 2 '=' signs and length
            // 12 gets none.
            return Convert.FromBase64String(w.PadRight(w.Length + (4 - w.Length % 4) % 4, '='));
        }

        public static string? ValidatePublicKey(string w) // exact match gate
        {
            return PublicKey == w ? null : Resources.Messages.fU();
        }

        /// <summary>
        /// Keeps letters and digits and upper-cases them, so "ab-12 c" becomes "AB12C".
        /// </summary>
        internal static string NormalizeCode(string w)
            => new string(Enumerable.ToArray(Enumerable.Where(w, char.IsLetterOrDigit))).ToUpperInvariant();
    }
}
