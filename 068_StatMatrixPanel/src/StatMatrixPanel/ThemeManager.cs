/*
 * Keeps the panel's fonts and colors, seeded from the platform's selected theme, and turns them
 * into CSS-style cell and header styles. Cell values map by correlation range to one of five
 * heatmap levels, and NaN values get a separate color pair. Every setter except
 * NotApplicableCellColor raises ThemeChanged with a single flag naming what changed, so listeners
 * can refresh just that part. Styles are built anew on each call, so they always reflect the
 * current fonts and colors.
 */
using System.Drawing;
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;
using Style = CorrelationMatrixPanel.CellStyleData;

namespace StatMatrixPanel
{
    internal sealed partial class ThemeManager
    {
        public Font HeatmapFont
        {
            get => heatmapFont;
            set
            {
                heatmapFont = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }
        public Font HeaderFont
        {
            get => headerFont;
            set
            {
                headerFont = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeaderChanged = true });
            }
        }
        /// <summary>
        /// Setting this raises no event, and the new pair takes effect from the next GetCellStyle
        /// call.
        /// </summary>
        public ColorPair NotApplicableCellColor { get; set; }
        public ColorPair HeaderCellColor
        {
            get => headerCellColor;
            set
            {
                headerCellColor = value;
                // Like the font and level setters, this raises ThemeChanged only when a handler
                // is subscribed.
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeaderChanged = true });
            }
        }
        public ColorPair ActiveCellColor
        {
            get => activeCellColor;
            set
            {
                activeCellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsActiveCellColor = true });
            }
        }
        public ColorPair DeleteCellColor
        {
            get => deleteCellColor;
            set
            {
                deleteCellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsDeleteCellColor = true });
            }
        }
        /// <summary>
        /// The five level properties replace the color of the stored HeatmapLevel object in place.
        /// Each level's value range stays as set in the constructor.
        /// </summary>
        public ColorPair Level1_CellColor
        {
            get => heatmapLevels[0].CellColor;
            set
            {
                heatmapLevels[0].CellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }
        public ColorPair Level2_CellColor
        {
            get => heatmapLevels[1].CellColor;
            set
            {
                heatmapLevels[1].CellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }
        public ColorPair Level3_CellColor
        {
            get => heatmapLevels[2].CellColor;
            set
            {
                heatmapLevels[2].CellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }
        public ColorPair Level4_CellColor
        {
            get => heatmapLevels[3].CellColor;
            set
            {
                heatmapLevels[3].CellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }

        public ColorPair Level5_CellColor
        {
            get => heatmapLevels[4].CellColor;
            set
            {
                heatmapLevels[4].CellColor = value;
                ThemeChanged?.Invoke(this, new ThemeChangedEventArgs { IsHeatmapChanged = true });
            }
        }

        private Font heatmapFont;
        private Font headerFont;
        private ColorPair headerCellColor;
        private ColorPair activeCellColor;
        private ColorPair deleteCellColor;
        /// <summary>
        /// This array has exactly five entries, ordered from the most negative range to the most
        /// positive. The Level properties index it, and GetCellStyle searches it in that order.
        /// </summary>
        private readonly HeatmapLevel[] heatmapLevels;
        internal event EventHandler ThemeChanged;
        private readonly Dictionary<Color, ValueRange<double>> colorRanges;

        /// <summary>
        /// Colors are read once, from the theme selected at construction time. After that, the
        /// pairs change only through their property setters.
        /// </summary>
        public ThemeManager()
        {
            headerFont = new Font(Strings.DefaultFontFamily(), 10, FontStyle.Regular);

            headerCellColor = new ColorPair(Application.Instance.Themes.SelectedTheme.SecondaryTextColor, Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
            activeCellColor = new ColorPair(Application.Instance.Themes.SelectedTheme.AccentTextColor, Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
            deleteCellColor = new ColorPair(Application.Instance.Themes.SelectedTheme.DangerColor, Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
            NotApplicableCellColor = new ColorPair(Application.Instance.Themes.SelectedTheme.SecondaryTextColor, Application.Instance.Themes.SelectedTheme.MiddleBackColor);

            var dangerColor = Application.Instance.Themes.SelectedTheme.DangerColor;
            var middeColor = Application.Instance.Themes.SelectedTheme.WarningColor;
            var successColor = Application.Instance.Themes.SelectedTheme.SuccessColor;

            heatmapFont = new Font(Strings.DefaultFontFamily(), 12, FontStyle.Regular);

            heatmapLevels = new HeatmapLevel[5];
            // Back colors are the level's text color at alpha 35 for the outer levels and 15 for
            // the inner three. The ranges meet with overlaps at -0.6/-0.601 and -0.2/-0.201, and
            // leave gaps at (0.199, 0.2) and (0.599, 0.6).
            heatmapLevels[0] = new HeatmapLevel(new ColorPair(dangerColor, Color.FromArgb(35, dangerColor)), new ValueRange<double>(-1, -0.6));
            heatmapLevels[1] = new HeatmapLevel(new ColorPair(dangerColor, Color.FromArgb(15, dangerColor)), new ValueRange<double>(-0.601, -0.2));
            heatmapLevels[2] = new HeatmapLevel(new ColorPair(middeColor, Color.FromArgb(15, middeColor)), new ValueRange<double>(-0.201, 0.199));
            heatmapLevels[3] = new HeatmapLevel(new ColorPair(successColor, Color.FromArgb(15, successColor)), new ValueRange<double>(0.2, 0.599));
            heatmapLevels[4] = new HeatmapLevel(new ColorPair(successColor, Color.FromArgb(35, successColor)), new ValueRange<double>(0.6, 1));
        }

        /// <summary>
        /// FontWeight is RegularFontWeight for a regular font and otherwise the FontStyle name,
        /// such as Bold. FontSize is the point size followed by FontSizeUnit, so size 12 becomes 12
        /// plus that unit.
        /// </summary>
        public Style GetCellStyle(double value)
        {
            var style = new Style()
            {
                FontFamily = HeatmapFont.FontFamily.Name,
                FontWeight = (HeatmapFont.Style == FontStyle.Regular) ? Strings.RegularFontWeight() : HeatmapFont.Style.ToString(),
                FontSize = Convert.ToString(HeatmapFont.Size) + Strings.FontSizeUnit(),
            };

            // double.Equals treats NaN as equal to NaN, unlike ==, so this test does catch NaN
            // values.
            if (double.NaN.Equals(value))
            {
                style.TextColor = ToCssColor(NotApplicableCellColor.TextColor);
                style.BackColor = ToCssColor(NotApplicableCellColor.BackColor);
            }
            else
            {
                // The first level whose closed range holds the value wins, so -0.6005, which lies
                // in both level 1 and level 2, gets level 1. The gap value 0.1995 matches no range
                // and falls back to level 3, 1.2 falls back to level 5, and -1.5 to level 1.
                var cellRelationValue = heatmapLevels.FirstOrDefault(x =>
                    value >= x.Relation.MinRange
                    && value <= x.Relation.MaxRange);

                // Anything unmatched takes the highest level whose lower bound it reaches, or
                // level 1 when it lies below all of them, rather than being left unstyled.
                cellRelationValue ??= heatmapLevels.LastOrDefault(x => value >= x.Relation.MinRange) ?? heatmapLevels[0];

                style.TextColor = ToCssColor(cellRelationValue.CellColor.TextColor);
                style.BackColor = ToCssColor(cellRelationValue.CellColor.BackColor);
            }

            return style;
        }

        /// <summary>
        /// Uses the same font rules as cell styles, with HeaderCellColor for every header.
        /// </summary>
        public Style GetHeaderStyle()
        {
            var style = new Style()
            {
                FontFamily = HeaderFont.FontFamily.Name,
                FontWeight = (HeaderFont.Style == FontStyle.Regular) ? Strings.RegularFontWeight() : HeaderFont.Style.ToString(),
                FontSize = Convert.ToString(HeaderFont.Size) + Strings.FontSizeUnit(),
                TextColor = ToCssColor(HeaderCellColor.TextColor),
                BackColor = ToCssColor(HeaderCellColor.BackColor),
            };

            return style;
        }

        /// <summary>
        /// R, G and B are written as integers from 0 to 255, and alpha is scaled to the 0–1 range.
        /// Invariant culture keeps a point as the decimal separator, so alpha 15 gives 15/255,
        /// about 0.0588, and alpha 255 gives 1.
        /// </summary>
        public static string ToCssColor(Color color)
        {
            return $"{Strings.RgbaPrefix()}{color.R}{Strings.RgbaSeparator()}{color.G}{Strings.RgbaSeparator()}{color.B}{Strings.RgbaSeparator()}{(color.A / 255d).ToString(CultureInfo.InvariantCulture)}{Strings.RgbaSuffix()}";
        }
    }
}
