/*
 * Formats a Color as a CSS rgba() string, with alpha scaled to 0–1 in the invariant culture, so
 * opaque red gives "rgba(255,0,0,1)".
 */
using System.Drawing;
using System.Globalization;

namespace GlobalTimesPanel
{
    public static class ColorExtension
    {
        public static string ColorToRGBAForCSS(this Color c)
        {
            return $"rgba({c.R},{c.G},{c.B},{(c.A / 255.0).ToString(CultureInfo.InvariantCulture)})";
        }
    }
}
