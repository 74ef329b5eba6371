/*
 * Holds six on/off feature flags as an immutable record, with three shared presets: none on, all
 * on, and all on except Ps5.
 */
namespace PitchRadar.Core
{
    public sealed record Features(
        bool Ps5,
        bool Report,
        bool Mobile,
        bool FullHistory,
        bool Share,
        bool Export)
    {
        public static readonly Features None       = new(false, false, false, false, false, false);
        public static readonly Features All        = new(true, true, true, true, true, true);
        public static readonly Features WithoutPs5 = new(false, true, true, true, true, true);
    }
}
