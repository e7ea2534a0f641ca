// Stand-in for the trading platform's API: a volume analysis field's group, a figure formatted as its field is (counts of
// trades whole, volumes as the symbol's quantities, abbreviated when the user asked for it, percents with two decimals),
// and the largest font that fits a row's height.
using System;
using System.Drawing;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static VolumeAnalysisResultItemFieldTypeGroup GetGroup(VolumeAnalysisField field) => field switch
        {
            VolumeAnalysisField.Trades or VolumeAnalysisField.BuyTrades or VolumeAnalysisField.SellTrades or VolumeAnalysisField.TotalTrades => VolumeAnalysisResultItemFieldTypeGroup.Trade,
            VolumeAnalysisField.Delta or VolumeAnalysisField.DeltaPercent or VolumeAnalysisField.BuyDelta or VolumeAnalysisField.SellDelta or VolumeAnalysisField.CumulativeDelta => VolumeAnalysisResultItemFieldTypeGroup.Delta,
            VolumeAnalysisField.Volume or VolumeAnalysisField.BuyVolume or VolumeAnalysisField.SellVolume => VolumeAnalysisResultItemFieldTypeGroup.Volume,
            _ => VolumeAnalysisResultItemFieldTypeGroup.Special,
        };

        /// <summary>The value as its field shows it (the presentation layer's value provider is not used here).</summary>
        public static string FormatValue(double value, VolumeAnalysisField field, Symbol symbol, object formattedValueProvider)
        {
            if (double.IsNaN(value))
                return string.Empty;
            if (field is VolumeAnalysisField.BuyVolumePercent or VolumeAnalysisField.DeltaPercent or VolumeAnalysisField.AskPercent or VolumeAnalysisField.BidPercent)
                return value.ToString("0.##", CultureInfo.InvariantCulture) + "%";
            if (GetGroup(field) == VolumeAnalysisResultItemFieldTypeGroup.Trade)
                return value.ToString("0", CultureInfo.InvariantCulture);
            if (AbbreviateVolume && Math.Abs(value) >= 1000)
                return Math.Abs(value) >= 1_000_000
                    ? (value / 1_000_000).ToString("0.##", CultureInfo.InvariantCulture) + "M"
                    : (value / 1000).ToString("0.##", CultureInfo.InvariantCulture) + "K";
            return symbol?.FormatQuantity(value, DisplayInLots, false) ?? value.ToString("0.########", CultureInfo.InvariantCulture);
        }

        /// <summary>The largest font (of 6 to 20 points) whose line fits the height (and, when it is given, the width).</summary>
        public static Font GetMaxFontSizeForHeight(int width, int height, bool bold)
        {
            var style = bold ? FontStyle.Bold : FontStyle.Regular;
            for (var size = 20f; size > 6; size--)
            {
                var font = new Font(FontFamily.GenericSansSerif, size, style, GraphicsUnit.Pixel);
                if (font.Height <= height && size <= width)
                    return font;
                font.Dispose();
            }
            return new Font(FontFamily.GenericSansSerif, 6, style, GraphicsUnit.Pixel);
        }
    }
}
