/*
 * Draws the items as a vertical two-column table inside a rounded box with an accent border, and
 * draws header items in a strip across the top. CalculateBounds measures the widest label and
 * value to size the box, then shifts it to stay inside the chart. DrawItem draws one row per
 * non-header item, putting each value at the same maxLabelWidth offset. DrawHeader runs after the
 * base pass and recomputes headerBounds. The box height and content origin in one Draw therefore
 * use the headerBounds left by the previous Draw, which is empty the first time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using RendererShared;
using InfoWindowSkins;

namespace InfoWindowRenderers
{
    class VerticalInfoWindowRenderer : InfoWindowRendererBase
    {
        /// <summary>
        /// Items of exactly these types (matched by GetType, not by inheritance) get extra spacing
        /// above their row.
        /// </summary>
        private static List<Type> separatedItemTypes = new List<Type>() { typeof(SeparatedInfoItem) };
        /// <summary>
        /// The same spacing also serves as the label indent.
        /// </summary>
        private const int SeparatorSpacing = 5;
        protected override int LABEL_INDENT
        { get => SeparatorSpacing; }
        /// <summary>
        /// Reset to 10 at the start of each CalculateBounds and raised by MeasureItem, so each is
        /// at least 10.
        /// </summary>
        private int maxLabelWidth;
        private int maxValueWidth;
        private Brush primaryBackBrush;
        private Brush primaryTextBrush;
        /// <summary>
        /// Set only by DrawHeader and read by CalculateBounds and GetContentOrigin in later Draw
        /// calls.
        /// </summary>
        private Rectangle headerBounds;

        public override void Draw(Graphics graphics, ChartWindow chart, List<InfoItem> items)
        {
            base.Draw(graphics, chart, items);
            // The header is drawn last, so its strip paints over the top of the already drawn box.
            this.DrawHeader(graphics, items);
        }

        protected override void DrawBackground(Graphics graphics, ChartWindow chart)
        {
            DrawingHelper.DrawRoundedRectangle(graphics, Bounds, 10, g.pe.쒥(), backBrush, Color.Empty,
                new Pen(Application.Instance.Themes.SelectedTheme.AccentColor));
        }

        protected override void CalculateBounds(Graphics graphics, ChartWindow chart, 
            List<InfoItem> items)
        {
            maxLabelWidth = 10;
            maxValueWidth = 10;

            foreach (var item in items)
            {
                MeasureItem(graphics, item);
            }

            // Height adds the rows, the separator spacing, the header strip and a 10-pixel margin;
            // header items themselves add no row height here.
            var bounds = new Rectangle
            {
                X = Bounds.X,
                Y = Bounds.Y,
                Width = maxLabelWidth + maxValueWidth,
                Height = CalculateItemsHeight(items) + headerBounds.Height + 10
            };


            //Resolve bounds
            if (Bounds.Bottom > chart.ClientRectangle.Bottom)
            {
                bounds.X = 
                    chart.ClientRectangle.X;

                if(chart.ClientRectangle.Height >= Bounds.Height)
                {
                    bounds.Y = 
                        chart.ClientRectangle.Bottom - 
                        Bounds.Height;
                }
            }
            
            if (bounds.Right > chart.ClientRectangle.Right)
            {
                // Shifts left by the amount the previous Bounds overshot the client's right edge.
                bounds.X = bounds.X - 
                    (Bounds.Right - 
                    chart.ClientRectangle.Right);
            }

            // The padding clamps come last, so they override the earlier shifts.
            if (bounds.Y < chart.PaddingTop)
            {
                bounds.Y = chart.PaddingTop;
            }

            if (bounds.X < chart.PaddingLeft)
            {
                bounds.X = chart.PaddingLeft;
            }

            Bounds = bounds;
        }

        protected override void DrawItem(Graphics graphics, InfoItem item, ref int x, ref int y, ChartWindow chart)
        {
            // Header items are drawn by DrawHeader instead, so they take no row here.
            if (item.IsHeaderItem)
            {
                return;
            }

            if (IsSeparatedItem(item))
            {
                 y += SeparatorSpacing;
            }

            var rect = new Rectangle();
            var startX = x;

            rect.Y = y;
            rect.X = x;
            // The label rectangle spans the full box width, and the value is drawn afterwards in
            // its own column.
            rect.Width = Bounds.Width;
            rect.Height = RowHeight;

            rect = InfoWindowRendererBase.ClipToChart(rect, chart);
            if (rect.IsEmpty){
                return;
            }

            graphics.DrawString(item.GetLabel(ShortMode), LabelFont,
                 labelBrush, rect, stringFormat);

            // Every value starts maxLabelWidth pixels from the row start, which aligns the value
            // column.
            x += maxLabelWidth;
            rect.X = x;
            rect.Width = MeasureValueWidth(item, graphics);
            rect = InfoWindowRendererBase.ClipToChart(rect, chart);
            if (rect.IsEmpty)
            {
                return;
            }

            DrawValue(graphics, item, ref x, ref y, startX, rect);
        }

        protected override Point GetContentOrigin(ChartWindow chart)
        {
            // Content starts below the header strip, with 5 more pixels of gap.
            return new Point
            {
                X = Bounds.X + 3,
                Y = Bounds.Y + headerBounds.Height + 5
            };
        }

        public override void ApplyTheme()
        {
            LabelFont = TradingPlatform.PresentationLayer.Plugins.
            Resources.Fonts.UbuntuBold8;
            ValueFont = TradingPlatform.PresentationLayer.Plugins.
                Resources.Fonts.UbuntuBold8;

            primaryBackBrush = new SolidBrush(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.
            SelectedTheme.PrimaryBackColor);
            primaryTextBrush = new SolidBrush(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.
            SelectedTheme.PrimaryTextColor);
        }

        protected override List<InfoItem> FilterItems(List<InfoItem> items)
        {
            // Header items pass even when not Visible; DrawHeader applies its own Visible check,
            // and the N/A filter applies to headers as well.
            if (!HideNAValues) 
                return items.Where(item => item.Visible || item.IsHeaderItem).ToList();

            return items.Where(item => item.Visible || item.IsHeaderItem)
                .Where(item => item.FormattedValue != Strings.NA).ToList();
        }

        /// <summary>
        /// Measures the widest label and value.
        /// </summary>
        private void MeasureItem(Graphics graphics, InfoItem item)
        {
            // CalculateBounds passes header items here too, so their widths can widen the columns.
            var labelWidth = this.MeasureLabelWidth(item, graphics);
            var valueWidth = this.MeasureValueWidth(item, graphics);

            maxLabelWidth = Math.Max(maxLabelWidth, labelWidth);
            maxValueWidth = Math.Max(maxValueWidth, valueWidth);
        }

        private void DrawValue(Graphics graphics, InfoItem item, ref int x, ref int y,
            int startX, Rectangle rect)
        {
            graphics.DrawString(item.FormattedValue, ValueFont,
                 valueBrush, rect, stringFormat);

            x += this.MeasureValueWidth(item, graphics);
            // Moves to the next row and resets x, so the x added above does not carry into the
            // next row.
            y += RowHeight;
            x = startX;
        }

        private void DrawHeader(Graphics graphics, List<InfoItem> items)
        {
            // Keeps only visible HeaderInfoItem instances, ordered by HeaderSortIndex.
            List<InfoItem> headerItems = items
                .Where(item => item.IsHeaderItem && item.Visible)
                .OfType<HeaderInfoItem>()
                .OrderBy(item => item.HeaderSortIndex).
                Cast<InfoItem>().ToList();

            // Example: two headers with RowHeight 15 give a strip 35 pixels high, inset 1 pixel
            // inside Bounds.
            headerBounds = new Rectangle(Bounds.X + 1, Bounds.Y + 1, Bounds.Width - 2, RowHeight * headerItems.Count + 5);
            // The strip is drawn even when there are no header items (5 pixels high), with only
            // the top corners rounded.
            DrawingHelper.DrawRoundedRectangle(graphics, headerBounds, 10, g.pe.쒥(), backBrush, default(Color), default(Pen),
                false, default(System.Drawing.StringFormat), default(Font),
                TradingPlatform.PresentationLayer.Renderers.RectangleEdgeFilter.TopLeft |
                TradingPlatform.PresentationLayer.Renderers.RectangleEdgeFilter.TopRight, default(Point), 2, 0);

            if (!headerItems.Any())
            {
                return;
            }

            var x = Bounds.X + 3;
            var y = Bounds.Y + 5;
            for (var index = 0; index < headerItems.Count; index++)
            {
                var item = headerItems[index];
                var header = item as HeaderInfoItem;
                // With DrawLabel, the value is drawn 6 pixels after the label, whose width is
                // measured with ValueFont; otherwise only the value is drawn, in the label font
                // and brush.
                if (header != null && header.DrawLabel)
                {
                    var label = item.GetLabel(ShortMode);
                    var labelWidth = (int)graphics.MeasureString(label, ValueFont).Width;

                    graphics.DrawString(label, LabelFont, labelBrush, x, y, stringFormat);
                    graphics.DrawString(item.FormattedValue, ValueFont, valueBrush, x + labelWidth + 6, y,
                        stringFormat);
                }
                else
                {
                    graphics.DrawString(item.FormattedValue, LabelFont,
                    labelBrush, x, y, stringFormat);
                }

                y += RowHeight;
            }
        }

        private int CalculateItemsHeight(List<InfoItem> items)
        {
            var height = 0;
            foreach (var item in items)
            {
                if (!item.IsHeaderItem)
                    height = height + RowHeight;
            }

            // The spacing is added once per entry in separatedItemTypes, not once per separated
            // item, so with one type it adds 5 however many such items are shown.
            return height + separatedItemTypes.Count * SeparatorSpacing;
        }

        private static bool IsSeparatedItem(InfoItem item)
        {
            return separatedItemTypes.Contains(item.GetType());
        }
    }
}
