// Stand-in for the trading platform's API: the base of the tool views of trading objects (orders, positions, trades):
// its id and price, collapsed or highlighted, the lines to its related tools, told when its object changed; drawn as a
// line across the window at its price with its plate at the window's side (stacked below its neighbour when grouped);
// one that can be moved is dragged along the price scale and applies the price where it is dropped.
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class TradingToolViewBase : ToolView
    {
        public static readonly Font tradeFont = new Font(FontFamily.GenericSansSerif, 8f);

        public static readonly Pen bindLinePen = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot };

        private double? draggedPrice;

        protected TradingToolViewBase(string id) : base(new DataCacheTool { Points = new[] { new double[2] } }) => this.ID = id;

        public string ID { get; }

        /// <summary>The price the tool stands at (its first point's price).</summary>
        public virtual double Price
        {
            get => this.dataCacheTool.Points[0][1];
            protected set => this.dataCacheTool.Points[0][1] = value;
        }

        /// <summary>The price the tool is being dragged to (none when it isn't).</summary>
        public double? DraggedPrice => this.draggedPrice;

        public bool Collapsed { get; set; }

        public bool HighlightRequired { get; set; }

        public bool DrawBindLines { get; set; }

        public double OriginalPrice => this.Price;

        public int OriginalYCoord { get; private set; }

        public int? ShiftedYCoord { get; set; }

        public int MaxX { get; protected set; }

        public bool InGroup { get; set; }

        public bool CollapsedByGroup { get; set; }

        public bool DrawPointer { get; set; } = true;

        public bool TradeWasModified => this.draggedPrice.HasValue;

        public Pen PriceLinePen { get; } = new Pen(Color.Gray);

        /// <summary>The plate's text.</summary>
        protected abstract string PlateText { get; }

        /// <summary>The plate's colours are the buy ones (else the sell ones).</summary>
        protected abstract bool IsBuy { get; }

        protected abstract TradingToolBaseStyle Style { get; }

        protected virtual Symbol Symbol => null;

        /// <summary>Its trading object changed: the tool takes its price again.</summary>
        public virtual void Updated()
        {
        }

        /// <summary>The cursor over the tool.</summary>
        public virtual NativeCursors 쒁(ChartMouseNativeEventArgs args) => this.AllowMove ? NativeCursors.SizeNS : NativeCursors.Hand;

        /// <summary>The label shown beside the cursor over the tool (the dragged price).</summary>
        public virtual string 쓺(ChartMouseNativeEventArgs args) => this.draggedPrice.HasValue ? this.Symbol?.FormatPrice(this.draggedPrice.Value) : null;

        public void ResetGroupState(TradingToolsAlignment alignment)
        {
            this.ShiftedYCoord = null;
            this.InGroup = false;
            this.DrawPointer = true;
        }

        public void InitiateGroupState() => this.InGroup = true;

        /// <summary>Takes its object's state again (unless being dragged) and the screen row of its price.</summary>
        public override void UpdateScreenPoints(ChartWindow window, ChartCashItemSeries series)
        {
            if (!this.draggedPrice.HasValue)
                this.Updated();
            this.OriginalYCoord = (int)window.PointsConverter.GetScreenY(this.draggedPrice ?? this.Price);
            this.screenPoints[0][0] = window.ClientRectangle.Left;
            this.screenPoints[0][1] = this.OriginalYCoord;
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            var rect = window.ClientRectangle;
            int y = this.ShiftedYCoord ?? this.OriginalYCoord;
            this.PriceLinePen.Color = (this.IsBuy ? this.Style.BuyPlateStyle : this.Style.SellPlateStyle).Color;
            gr.DrawLine(this.PriceLinePen, rect.Left, this.OriginalYCoord, rect.Right, this.OriginalYCoord);
            if (this.Collapsed)
            {
                this.MaxX = rect.Left;
                return;
            }
            var text = this.PlateText;
            int width = (int)gr.MeasureString(text, tradeFont).Width + 10;
            var plate = new Rectangle(rect.Left + (int)(rect.Width * this.Style.OffsetPercentage / 100), y - 8, width, 16);
            gr.FillRectangle((this.IsBuy ? this.Style.BuyPlateStyle : this.Style.SellPlateStyle).Brush, plate);
            if (this.HighlightRequired)
                gr.DrawRectangle(bindLinePen, plate);
            gr.DrawString(text, tradeFont, (this.IsBuy ? this.Style.BuyPlateTextStyle : this.Style.SellPlateTextStyle).Brush, plate, Utils.StringFormatCenterCenter);
            this.MaxX = plate.Right;
        }

        /// <summary>Hit within 4 px of its price line, in the window.</summary>
        public override bool IsHit(Point point, ChartWindow window) =>
            window.ClientRectangle.Contains(point) && System.Math.Abs(point.Y - (this.ShiftedYCoord ?? this.OriginalYCoord)) <= 4;

        public override void Move(ChartMouseNativeEventArgs e)
        {
            var window = e.Window;
            if (window == null)
                return;
            double price = window.PointsConverter.GetDataY(e.Y);
            this.draggedPrice = this.Symbol?.RoundPriceToTickSize(price) ?? price;
            this.OriginalYCoord = (int)window.PointsConverter.GetScreenY(this.draggedPrice.Value);
        }

        /// <summary>The drop applies the dragged price (when it moved).</summary>
        public override void FinishMove(ChartMouseNativeEventArgs e)
        {
            base.FinishMove(e);
            var price = this.draggedPrice;
            this.draggedPrice = null;
            if (price.HasValue && price.Value != this.Price)
                this.ApplyPrice(price.Value);
        }

        /// <summary>Sends the change of its trading object to the dropped price.</summary>
        protected virtual void ApplyPrice(double price)
        {
        }
    }
}
