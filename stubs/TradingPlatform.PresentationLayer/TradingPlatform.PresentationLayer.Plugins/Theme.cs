// Stand-in for the trading platform's API: a UI theme's colours.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Theme
    {
        /// <summary>The platform's dark theme.</summary>
        public static Theme Dark { get; } = new Theme
        {
            Name = "Dark",
            PrimaryBackColor = Color.FromArgb(30, 34, 40),
            SecondaryBackColor = Color.FromArgb(38, 43, 51),
            MiddleBackColor = Color.FromArgb(52, 58, 68),
            WindowBackColor = Color.FromArgb(30, 34, 40),
            WindowInternalBorderColor = Color.FromArgb(60, 66, 76),
            PrimaryTextColor = Color.FromArgb(220, 224, 230),
            SecondaryTextColor = Color.FromArgb(140, 148, 160),
            AccentTextColor = Color.White,
            ActiveTextColor = Color.White,
            DisabledTextColor = Color.FromArgb(100, 106, 116),
            ContextMenuTextColor = Color.FromArgb(220, 224, 230),
            ContextMenuDisabledTextColor = Color.FromArgb(100, 106, 116),
            AccentColor = Color.FromArgb(0, 122, 204),
            AccentHoverColor = Color.FromArgb(28, 151, 234),
            BuyColor = Color.FromArgb(38, 166, 91),
            SellColor = Color.FromArgb(222, 62, 62),
            SuccessColor = Color.FromArgb(38, 166, 91),
            SuccessHoverColor = Color.FromArgb(56, 190, 110),
            WarningColor = Color.FromArgb(230, 160, 40),
            WarningStatusColor = Color.FromArgb(230, 160, 40),
            DangerColor = Color.FromArgb(222, 62, 62),
            InfoColor = Color.FromArgb(70, 150, 230),
        };

        public string Name { get; set; }
        public Color PrimaryBackColor { get; set; }
        public Color SecondaryBackColor { get; set; }
        public Color MiddleBackColor { get; set; }
        public Color WindowBackColor { get; set; }
        public Color WindowInternalBorderColor { get; set; }
        public Color PrimaryTextColor { get; set; }
        public Color SecondaryTextColor { get; set; }
        public Color AccentTextColor { get; set; }
        public Color ActiveTextColor { get; set; }
        public Color DisabledTextColor { get; set; }
        public Color ContextMenuTextColor { get; set; }
        public Color ContextMenuDisabledTextColor { get; set; }
        public Color AccentColor { get; set; }
        public Color AccentHoverColor { get; set; }
        public Color BuyColor { get; set; }
        public Color SellColor { get; set; }
        public Color SuccessColor { get; set; }
        public Color SuccessHoverColor { get; set; }
        public Color WarningColor { get; set; }
        public Color WarningStatusColor { get; set; }
        public Color DangerColor { get; set; }
        public Color InfoColor { get; set; }
    }
}
