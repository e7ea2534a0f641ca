/*
 * Base class for info window renderers that fixes the drawing order. Draw filters the items, has
 * the subclass compute Bounds, draws the background, then walks the visible items from the content
 * origin. It passes x and y by reference, so each DrawItem leaves the cursor where the next item
 * starts. The class also holds shared state: fonts, colors whose brushes are rebuilt when set, and
 * a single-line StringFormat that trims with an ellipsis. Subclasses use the measuring helpers and
 * ClipToChart.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using RendererShared;

namespace InfoWindowRenderers
{
    abstract class InfoWindowRendererBase : IInfoWindowRenderer, IHasBounds
    {
        #region Variables
        
        private Rectangle bounds;
        public Rectangle Bounds
        {
            get => bounds;
            set => bounds = value;
        }

        private bool hover;
        public bool Hover
        {
            get => hover;
            set => hover = value;
        }

        private bool shortMode;
        public bool ShortMode
        {
            get => shortMode;
            set => shortMode = value;
        }

        /// <summary>
        /// Hides all rows with value==N/A
        /// </summary>
        private bool hideNAValues;
        public bool HideNAValues
        {
            get => hideNAValues;
            set => hideNAValues = value;
        }

        /// <summary>
        /// Depends on ValueFont; it must be set, normally by ApplyTheme, before rows are measured
        /// or drawn.
        /// </summary>
        protected int RowHeight => 
            ValueFont.Height + 2;

        private Font labelFont;
        public virtual Font LabelFont
        {
            get => labelFont;
            set => labelFont = value;
        }

        private Font valueFont;
        public virtual Font ValueFont
        {
            get => valueFont;
            set => valueFont = value;
        }

        /// <summary>
        /// Setting a color builds a new brush, so the change shows from the next Draw on; the brush
        /// fields stay unset until a color is assigned.
        /// </summary>
        private Color labelColor;
        public Color LabelColor
        {
            get => labelColor;
            set
            {
                labelColor = value;
                labelBrush = new SolidBrush(value);
            }
        }

        private Color valueColor;
        public Color ValueColor
        {
            get => valueColor;
            set
            {
                valueColor = value;
                valueBrush = new SolidBrush(value);
            }
        }

        private Color backColor;
        public Color BackColor
        {
            get => backColor;
            set
            {
                backColor = value;
                backBrush = new SolidBrush(value);
            }
        }

        protected Brush labelBrush;
        protected Brush valueBrush;
        protected Brush backBrush;
        /// <summary>
        /// Keeps each string on one line and ends it with an ellipsis when it does not fit its
        /// rectangle.
        /// </summary>
        protected StringFormat stringFormat;

        /// <summary>
        /// Added to every measured label width by MeasureLabelWidth.
        /// </summary>
        protected abstract int LABEL_INDENT { get; }
        #endregion

        #region Constructors

        public InfoWindowRendererBase()
        {
            stringFormat = new StringFormat()
            {
                FormatFlags = StringFormatFlags.NoWrap,
                Trimming = StringTrimming.EllipsisCharacter,
            };

            // This virtual call runs the subclass override before the subclass constructor body,
            // which is how the fonts get set before first use.
            this.ApplyTheme();
        }

        public virtual void Draw(Graphics graphics, ChartWindow chart,
            List<InfoItem> items)
        {
            // Bounds must be computed before the background is drawn, because DrawBackground reads
            // Bounds.
            var visibleItems = this.FilterItems(items);
            this.CalculateBounds(graphics, chart, visibleItems);
            this.DrawBackground(graphics, chart);

            // The origin is read after CalculateBounds so it reflects the newly computed Bounds.
            var origin = this.GetContentOrigin(chart);

            var x = origin.X;
            var y = origin.Y;

            foreach (var item in visibleItems)
            {
                this.DrawItem(graphics, item, ref x, ref y, chart);
            }
        }

        protected abstract void CalculateBounds(Graphics graphics, ChartWindow chart,
            List<InfoItem> items);


        protected virtual void DrawBackground(Graphics graphics, ChartWindow chart)
        {

        }

        protected abstract void DrawItem(Graphics graphics, InfoItem item, ref int x,
            ref int y, ChartWindow chart);


        /// <summary>
        /// The label is measured with ValueFont, not LabelFont; the width is truncated to an
        /// integer before the indent is added.
        /// </summary>
        protected virtual int MeasureLabelWidth(InfoItem item, Graphics graphics)
        {
            return (int)graphics.MeasureString(item.GetLabel(ShortMode), ValueFont).Width +
                LABEL_INDENT;
        }

        /// <summary>
        /// Example: a value measuring 27.8 pixels gives 27 + 10 = 37.
        /// </summary>
        protected virtual int MeasureValueWidth(InfoItem item, Graphics graphics)
        {
            return (int)graphics.MeasureString(item.FormattedValue, ValueFont).Width
                + 10;
        }

        

        public virtual void ApplyTheme() { }

        protected virtual Point GetContentOrigin(ChartWindow chart)
        {
            // Content is inset 3 pixels from the left edge of Bounds and not at all from the top.
            return new Point
            {
                X = Bounds.X + 3,
                Y = Bounds.Y
            };
        }

        /// <summary>
        /// Filters the visible elements.
        /// </summary>
        protected virtual List<InfoItem> FilterItems(List<InfoItem> items)
        {
            // The N/A test is an exact string comparison with Strings.NA.
            if (!HideNAValues)
                return items.Where(item => item.Visible).ToList();

            return items.Where(item => item.Visible)
                .Where(item => item.FormattedValue != Strings.NA)
                .ToList();
        }

        /// <summary>
        /// Resizes rectangle according to available window size.
        /// Empty rectangle if the original starts beyond the right edge
        /// of the chart's client area.
        /// </summary>
        protected static Rectangle ClipToChart(Rectangle rect, ChartWindow chart)
        {
            // Example: with the client's right edge at 500, a rect at Left 450 and 100 wide
            // becomes 50 wide; a rect at Left 500 becomes Rectangle.Empty, which callers check
            // with IsEmpty.
            if (rect.Left >= chart.ClientRectangle.Right)
            {
                return Rectangle.Empty;
            }
            else
            {
                if (rect.Right > chart.ClientRectangle.Right)
                {
                    rect.Width = chart.ClientRectangle.Right -
                    rect.Left;
                }
            }
            return rect;
        }

        #endregion
    }
}
