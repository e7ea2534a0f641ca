/*
 * Holds one price level's on/off state, line style, label layout and colours, and turns them into
 * a settings list and back. Colours come from OnThemeChanged or from the settings setter. Both go
 * through SetColors, which clears the cached pen and brushes so the lazy getters rebuild them on
 * the next read. Localize must run before Settings is read, since it supplies the text shown for
 * the on/off item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// One level of the price levels renderer: whether it is on, its line, its label (what it shows, where, in which
    /// font and colours) and its price marker, with their settings. The marker takes the line's colour.
    /// </summary>
    public class PriceLevelItem
    {
        private readonly string name;
        private readonly string textKey;
        private readonly string labelKey;
        /// <summary>
        /// Starts dashed, with LineOptions' own colour and width, until OnThemeChanged or the
        /// settings setter supplies them.
        /// </summary>
        private LineOptions line = new LineOptions { LineStyle = LineStyle.DashSpace };
        private Color labelBackColor;
        /// <summary>
        /// These four are built on first read by the matching public getters and stay until
        /// SetColors sets them to null.
        /// </summary>
        private Pen linePen;
        private Brush labelBrush;
        private Brush markerBackBrush;
        private Brush markerFontBrush;

        public PriceLevelItem(string name, string text, string label)
        {
            this.name = name;
            this.textKey = text;
            this.labelKey = label;
        }

        public bool IsActive { get; set; }

        public int SortIndex { get; set; }

        public LabelVerticalPosition LabelPosition { get; set; } = LabelVerticalPosition.Above;

        public string Label { get; private set; }

        public string CustomLabel { get; set; } = string.Empty;

        public LabelDataFormat LabelDataFormat { get; set; } = LabelDataFormat.LabelAndValue;

        public NativeAlignment LabelAlignment { get; set; } = NativeAlignment.Right;

        /// <summary>
        /// The label's distance from its side, in percent of the free width.
        /// </summary>
        public int LabelOffset { get; set; }

        public Font LabelFont { get; set; } = Plugins.Resources.Fonts.UbuntuMedium8;

        public Color LabelFontColor { get; private set; }

        public bool IsMarkerVisible { get; set; } = true;

        public int LineWidth => this.line.Width;

        public Pen LinePen => this.linePen ??= Utils.ProcessPen(this.line.Color, this.line.Width, this.line.LineStyle);

        public Brush LabelBrush => this.labelBrush ??= new SolidBrush(this.labelBackColor);

        public Brush MarkerBackBrush => this.markerBackBrush ??= new SolidBrush(this.line.Color);

        public Brush MarkerFontBrush => this.markerFontBrush ??= new SolidBrush(this.LabelFontColor);

        /// <summary>
        /// Filled by Localize and used only as the display text of the on/off setting; it stays
        /// null until Localize runs.
        /// </summary>
        private string Text { get; set; }

        public void Localize()
        {
            this.Text = loc._(this.textKey);
            this.Label = loc._(this.labelKey);
        }

        /// <summary>
        /// The theme's accent colours the line and the label's plate (translucent), its primary text colour the text.
        /// </summary>
        public void OnThemeChanged()
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            // The plate's alpha of 179 out of 255 makes it about 70 percent opaque over the chart.
            this.SetColors(theme.AccentColor, theme.PrimaryTextColor, Color.FromArgb(179, theme.AccentColor));
        }

        private void SetColors(Color lineColor, Color fontColor, Color backColor)
        {
            this.line.Color = lineColor;
            this.LabelFontColor = fontColor;
            this.labelBackColor = backColor;
            this.linePen = null;
            this.labelBrush = null;
            this.markerBackBrush = null;
            this.markerFontBrush = null;
        }

        public IList<SettingItem> Settings
        {
            // Each read builds a new list. The line options are copied into a fresh LineOptions,
            // so edits to the returned item don't touch this.line until it is assigned back. Keys
            // are member names, except the on/off item, which uses the level's name.
            get => new List<SettingItem>
            {
                new SettingItemBoolean(this.name, this.IsActive, 0) { Text = this.Text },
                new SettingItemLineOptions(nameof(this.LinePen), new LineOptions { Color = this.line.Color, Width = this.line.Width, LineStyle = this.line.LineStyle }, 10),
                new SettingItemSelectorLocalized(nameof(this.LabelDataFormat), this.LabelDataFormat, SelectItems<LabelDataFormat>(), 20),
                new SettingItemString(nameof(this.CustomLabel), this.CustomLabel, 30),
                new SettingItemAlignment(nameof(this.LabelAlignment), this.LabelAlignment, 40),
                new SettingItemInteger(nameof(this.LabelOffset), this.LabelOffset, 50) { Minimum = 0, Maximum = 100 },
                new SettingItemSelectorLocalized(nameof(this.LabelPosition), this.LabelPosition, SelectItems<LabelVerticalPosition>(), 60),
                new SettingItemFont(nameof(this.LabelFont), this.LabelFont, 70),
                new SettingItemPairColor(nameof(this.LabelBrush), new PairColor(this.LabelFontColor, this.labelBackColor, loc._(nameof(this.LabelFontColor)), loc._(nameof(this.LabelBrush))), 80),
                new SettingItemBoolean(nameof(this.IsMarkerVisible), this.IsMarkerVisible, 90),
            };
            // Each setting is applied only when its key is present with the expected type, so a
            // partial list changes just those fields and keeps the rest.
            set
            {
                if (value.TryGetValue(this.name, out bool isActive))
                    this.IsActive = isActive;
                if (value.TryGetValue(nameof(this.LinePen), out LineOptions lineOptions))
                {
                    // The incoming object replaces the line, and SetColors then clears the cached
                    // pen so the new width and style take effect. Because this runs before the
                    // LabelBrush step, a list holding both passes the updated line colour along to
                    // it.
                    this.line = lineOptions;
                    this.SetColors(lineOptions.Color, this.LabelFontColor, this.labelBackColor);
                }
                if (value.TryGetValue(nameof(this.LabelDataFormat), out LabelDataFormat dataFormat))
                    this.LabelDataFormat = dataFormat;
                if (value.TryGetValue(nameof(this.CustomLabel), out string customLabel))
                    this.CustomLabel = customLabel;
                if (value.TryGetValue(nameof(this.LabelAlignment), out NativeAlignment alignment))
                    this.LabelAlignment = alignment;
                if (value.TryGetValue(nameof(this.LabelOffset), out int offset))
                    this.LabelOffset = offset;
                if (value.TryGetValue(nameof(this.LabelPosition), out LabelVerticalPosition position))
                    this.LabelPosition = position;
                if (value.TryGetValue(nameof(this.LabelFont), out Font font))
                    this.LabelFont = font;
                // Color1 is the text colour and Color2 the plate, matching the order in which the
                // getter packs them.
                if (value.TryGetValue(nameof(this.LabelBrush), out PairColor colors))
                    this.SetColors(this.line.Color, colors.Color1, colors.Color2);
                if (value.TryGetValue(nameof(this.IsMarkerVisible), out bool isMarkerVisible))
                    this.IsMarkerVisible = isMarkerVisible;
            }
        }

        /// <summary>
        /// Builds one item per enum value, labelled by loc._ with the value's name and carrying the
        /// value itself.
        /// </summary>
        private static List<SelectItem> SelectItems<T>() where T : struct, Enum
            => Enum.GetValues<T>().Select(e => new SelectItem(loc._(e.ToString()), e)).ToList();
    }
}
