using System;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace GlobalTimesPanel
{
    sealed partial class Clock
    {
        /// <summary>
        /// An empty clock, whose settings are then loaded (a clock restored from the panel's saved settings).
        /// </summary>
        public Clock()
        {
        }

        /// <summary>
        /// A new clock in the panel's current style and format: the local time zone, in the theme's text colours.
        /// </summary>
        public Clock(ClockStyleType type, TimeFormat timeFormat)
        {
            Type = type;
            TimeFormat = timeFormat;
            TimeZoneInfo = TimeZoneInfo.Local;
            Name = TimeZoneInfo.Local.StandardName;
            LabelFont = new Font(FontFamily.GenericSansSerif, 9);
            ValueFont = new Font(FontFamily.GenericSansSerif, 14);
            LabelColor = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
            ValueColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            LabelAlignment = NativeAlignment.Center;
            ValueAlignment = NativeAlignment.Center;
            DataTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, TimeZoneInfo);
        }
    }
}
