/*
 * Draws the info items as one horizontal row, each a label followed by its value. CalculateBounds
 * sums every item's label and value widths to size the strip, and the base Draw then calls
 * DrawItem in order, with x advancing left to right. Value widths go through a per-item WidthCache
 * that only grows, so a value column does not shrink when its text gets shorter. Setting either
 * font clears that cache. Label and value widths are both clamped to 10..300 pixels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using RendererShared;

namespace InfoWindowRenderers
{
    class HorizontalInfoWindowRenderer : InfoWindowRendererBase
    {
        /// <summary>
        /// Added by the base MeasureLabelWidth to every label width.
        /// </summary>
        protected override int LABEL_INDENT { get => 1; }

        /// <summary>
        /// Created from the selected theme in ApplyTheme; the drawing code here uses the base
        /// labelBrush and valueBrush instead.
        /// </summary>
        private Brush primaryTextBrush;
        private Brush accentTextBrush;

        /// <summary>
        /// Holds the largest clamped value width seen per item id since the last font change.
        /// </summary>
        private WidthCache widthCache;

        public override Font LabelFont
        {
            get => base.LabelFont;
            // Cached widths were measured with the old font, so they are dropped whenever a font
            // is set.
            set
            {
                base.LabelFont = value;
                ClearWidthCache();
            }
        }

        public override Font ValueFont
        {
            get => base.ValueFont;
            set
            {
                base.ValueFont = value;
                ClearWidthCache();
            }
        }

        public HorizontalInfoWindowRenderer()
        {
            widthCache = new WidthCache();
        }

        /// <summary>
        /// Clears width cache.
        /// To be called when font changes.
        /// </summary>
        public void ClearWidthCache()
        {
            // The null check matters: the base constructor calls ApplyTheme, and its font setters
            // reach this method before this class's constructor has assigned widthCache.
            widthCache?.Clear();
        }

        protected override void DrawBackground(Graphics graphics, ChartWindow chart)
        {
            var rect = new Rectangle();
            var origin = GetContentOrigin(chart);

            rect.Location = origin;
            // The background starts at the content origin (Bounds.X + 3) and is 4 pixels narrower
            // than Bounds.
            rect.Width = Bounds.Width - 4;
            rect.Height = Bounds.Height;

            DrawingHelper.DrawRoundedRectangle(graphics, rect, 7, g.pe.쒥(), backBrush,
            Color.Empty);
        }

        protected override void DrawItem(Graphics graphics, InfoItem item, ref int x, ref int y,
            ChartWindow chart)
        {
            var rect = new Rectangle();

            // Text is drawn 4 pixels below the row's y, giving the single row a top margin inside
            // the background.
            rect.Y = y + 4;
            rect.X = x;
            rect.Width = MeasureLabelWidth(item, graphics);
            rect.Height = RowHeight;

            // If the label starts past the chart's right edge, the whole item is skipped and x is
            // not advanced, so later items are skipped too.
            rect = InfoWindowRendererBase.ClipToChart(rect, chart);
            if (rect.IsEmpty)
            {
                return;
            }

            graphics.DrawString(item.GetLabel(ShortMode), LabelFont,
                 labelBrush, rect, stringFormat);

            // x moves by the clipped label width, so the value starts right after whatever part of
            // the label was drawn.
            x += rect.Width;
            rect.X = x;
            rect.Width = MeasureValueWidth(item, graphics);
            rect = InfoWindowRendererBase.ClipToChart(rect, chart);
            if (rect.IsEmpty)
            {
                return;
            }

            // DrawValue advances x by the full cached value width, even when rect was clipped.
            DrawValue(graphics, item, ref x, ref y, rect);
        }

        protected override Point GetContentOrigin(ChartWindow chart)
        {
            return base.GetContentOrigin(chart);
        }

        protected override void CalculateBounds(System.Drawing.Graphics graphics, ChartWindow chart, List<InfoItem> items)
        {
            // Rectangle is a struct, so this is a copy that is edited and then assigned back to
            // Bounds.
            var bounds = Bounds;
            int totalWidth = 0;

            foreach (var item in items)
            {
                totalWidth += this.MeasureItemWidth(graphics, item);
            }

            var clientRect = chart.ClientRectangle;
            // Example: items totalling 300 pixels on a 1000-pixel client give 310 and a width of
            // 306; on a 200-pixel client the total is capped at 200, giving a width of 196.
            totalWidth += 10;
            if (totalWidth > clientRect.Width)
                totalWidth = clientRect.Width;

            // The height comes from the font's Size truncated to an integer plus 10, not from
            // RowHeight.
            bounds.Height =
                (int)ValueFont.Size + 10;
            bounds.Width =
               Math.Min(clientRect.Width, totalWidth) - 4;

            Bounds = bounds;
        }

        protected override int MeasureLabelWidth(InfoItem item, Graphics graphics)
        {
            return ClampLabelWidth(base.MeasureLabelWidth(item, graphics));
        }

        /// <summary>
        /// Returns the cached width for the item, or the width measured
        /// in the base class if it is wider.
        /// </summary>
        protected override int MeasureValueWidth(InfoItem item, Graphics graphics)
        {           
            // Example: the first measure of 40 is cached and returned; a later 25 still returns
            // 40; a measure of 500 is clamped to 300 before caching.
            var width = base.MeasureValueWidth(item, graphics);
            return this.GetCachedWidth(item.Id, width);
        }

        /// <summary>
        /// Each font assignment goes through the overriding setters, so applying a theme also
        /// clears the width cache.
        /// </summary>
        public override void ApplyTheme()
        {
            LabelFont = TradingPlatform.PresentationLayer.Plugins.
            Resources.Fonts.UbuntuMedium8;
            ValueFont = TradingPlatform.PresentationLayer.Plugins.
                Resources.Fonts.UbuntuMedium8;

            primaryTextBrush = new SolidBrush(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.
            SelectedTheme.PrimaryTextColor);
            accentTextBrush = new SolidBrush(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.
            SelectedTheme.AccentTextColor);
        }

        protected void DrawValue(Graphics graphics, InfoItem item, ref int x, ref int y,
            Rectangle rect)
        {
            graphics.DrawString(item.FormattedValue, ValueFont,
                 valueBrush, rect, stringFormat);

            // Measuring again returns the cached maximum, so x moves by the same width that
            // CalculateBounds summed.
            x += this.MeasureValueWidth(item, graphics);
        }

        /// <summary>
        /// Used by CalculateBounds; since it runs before any DrawItem in a Draw, it fills the cache
        /// first, and drawing then sees the same widths as sizing.
        /// </summary>
        private int MeasureItemWidth(Graphics graphics, InfoItem item)
        {
            var labelWidth = this.MeasureLabelWidth(item, graphics);
            var valueWidth = this.MeasureValueWidth(item, graphics);

            return labelWidth + valueWidth;
        }

        private int GetCachedWidth(string id, int width)
        {
            // Clamping before caching keeps stored widths within 10..300.
            width = ClampValueWidth(width);
            return widthCache.Update(id, width);
        }

        private static int ClampLabelWidth(int width)
        {
            return Math.Min(Math.Max(width, 10), 300);
        }

        private static int ClampValueWidth(int width)
        {
            return Math.Min(Math.Max(width, 10), 300);
        }
    }
}
