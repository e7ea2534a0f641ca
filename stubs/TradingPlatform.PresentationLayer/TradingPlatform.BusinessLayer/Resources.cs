// Stand-in for the trading platform's API: the UI's shared resources (its fonts).
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public static partial class Resources
    {
        public static partial class Fonts
        {
            private static readonly FontFamily Family = FontFamily.GenericSansSerif;

            public static Font TableDefault { get; } = new Font(Family, 9f);
            public static Font Regular9F { get; } = new Font(Family, 9f);
            public static Font UbuntuRegular10 { get; } = new Font(Family, 10f);
            public static Font UbuntuRegular11 { get; } = new Font(Family, 11f);
            public static Font UbuntuRegular12 { get; } = new Font(Family, 12f);
            public static Font UbuntuMedium8 { get; } = new Font(Family, 8f);
            public static Font UbuntuMedium10 { get; } = new Font(Family, 10f);
            public static Font UbuntuBold8 { get; } = new Font(Family, 8f, FontStyle.Bold);
            public static Font UbuntuBold10 { get; } = new Font(Family, 10f, FontStyle.Bold);
            public static Font UbuntuBold17 { get; } = new Font(Family, 17f, FontStyle.Bold);
            public static Font IconsFont10 { get; } = new Font(Family, 10f);
            public static Font IconsFont12 { get; } = new Font(Family, 12f);
            public static Font IconsFont16 { get; } = new Font(Family, 16f);
            public static Font ChartIconsFont12 { get; } = new Font(Family, 12f);
        }
    }
}
