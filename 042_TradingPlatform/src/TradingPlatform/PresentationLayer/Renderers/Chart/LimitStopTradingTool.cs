using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// An order's trading tool (written from the chart trading tools renderer, its only caller): drawn at the order's
    /// price (its trigger price for stop orders) with its plate, the order plate control (quantity, side and type, price
    /// label, stop-loss/take-profit previews, OCO glyph), which takes the mouse over it; dragged by its plate (or by its
    /// line, when the style moves orders by line) to another price, it modifies the order to that price; a preview dragged
    /// to a price adds that stop loss or take profit; the plate's close glyph cancels the order.
    /// </summary>
    internal class LimitStopTradingTool : TradingToolViewBase, ITradingToolVisualGroupingSupport
    {
        private readonly IOrder order;
        private readonly IGetOrderParameters orderParametersProvider;
        private readonly ChartTradingToolsRenderer renderer;
        private readonly TradingToolBaseStyle style;
        private readonly BracketsTradingToolStyle bracketsStyle;
        private readonly OrderTradingControl plate;
        private int plateWidth;

        public LimitStopTradingTool(IOrder order, IGetOrderParameters orderParametersProvider, ChartTradingToolsRenderer renderer, TradingToolBaseStyle style, BracketsTradingToolStyle bracketsStyle)
            : base(order.Id)
        {
            this.order = order;
            this.orderParametersProvider = orderParametersProvider;
            this.renderer = renderer;
            this.style = style;
            this.bracketsStyle = bracketsStyle;
            this.plate = new OrderTradingControl(order, renderer, style, bracketsStyle);
            this.plate.Initialize();
            this.plate.SlPriceSelected += price => this.ModifyBracket(stopLoss: SlTpHolder.CreateSL(price));
            this.plate.TpPriceSelected += price => this.ModifyBracket(takeProfit: SlTpHolder.CreateTP(price));
            this.plate.CloseClicked += () => new CancelOrderChartCommand(renderer.Chart, order).Execute();
            this.Updated();
        }

        /// <summary>The order.</summary>
        public IOrder Order => this.order;

        public override bool AllowMove => true;

        protected override string PlateText => $"{this.order.Side} {this.order.OrderType?.Name}";

        protected override bool IsBuy => this.order.Side == Side.Buy;

        protected override TradingToolBaseStyle Style => this.style;

        protected override Symbol Symbol => this.order.Symbol;

        private bool AtTriggerPrice => this.order.OrderType?.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop;

        /// <summary>Takes the order's price and hands its plate the quantity, side, type, their description and the price.</summary>
        public override void Updated()
        {
            this.Price = this.AtTriggerPrice ? this.order.TriggerPrice : this.order.Price;
            this.plate?.SetDescription(new List<string>
            {
                this.order.Symbol?.FormatQuantity(this.order.TotalQuantity, Chart.DisplayQuantityInLots),
                this.order.Side.ToString(),
                this.order.OrderType?.Name,
                this.PlateText,
                this.order.Symbol?.FormatPrice(this.DraggedPrice ?? this.Price),
            });
        }

        /// <summary>Its plate at the window's side (by the style's offset), on its row (shifted when grouped), its line at its price.</summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            var rect = window.ClientRectangle;
            int offset = (int)(rect.Width * this.style.OffsetPercentage / 100);
            int x = this.renderer.TradingToolsAlignment == TradingToolsAlignment.Right ? rect.Right - offset - this.plateWidth - 1 : rect.Left + offset;
            this.plate.IsCollapsed = this.Collapsed;
            this.plate.HighlightRequired = this.HighlightRequired;
            this.plate.Location = new Point(x, (this.ShiftedYCoord ?? this.OriginalYCoord) - 9);
            this.plate.LineY = this.OriginalYCoord;
            this.plate.Draw(gr, window);
            this.plateWidth = this.plate.Rectangle.Right - x;
            this.MaxX = this.plate.Rectangle.Right;
        }

        /// <summary>Its plate (or its line, when moved by line) or one of its previews is under the point.</summary>
        public override bool IsHit(Point point, ChartWindow window) => this.plate.CheckIsMouseIn(point) || this.plate.IsSlHovered || this.plate.IsTpHovered;

        /// <summary>The press goes to its plate (a press on its glyph collapses or expands it).</summary>
        public override void StartMove(ChartMouseNativeEventArgs e)
        {
            base.StartMove(e);
            this.plate.CheckMouseDown(e);
            this.Collapsed = this.plate.IsCollapsed;
        }

        /// <summary>A preview that holds the mouse follows it; otherwise the tool follows it when its plate holds it.</summary>
        public override void Move(ChartMouseNativeEventArgs e)
        {
            if (this.plate.IsSlCaptureMouse || this.plate.IsTpCaptureMouse)
                this.plate.CheckIsMouseIn(e.Location);
            else if (this.plate.IsMouseCaptured)
                base.Move(e);
        }

        public override void FinishMove(ChartMouseNativeEventArgs e)
        {
            this.plate.ProcessMouseUp();
            base.FinishMove(e);
        }

        private void ModifyBracket(SlTpHolder stopLoss = null, SlTpHolder takeProfit = null)
        {
            var parameters = new ModifyOrderRequestParameters(this.order) { SendingSource = this.renderer.Chart?.SendingSource };
            parameters.StopLoss = stopLoss ?? parameters.StopLoss;
            parameters.TakeProfit = takeProfit ?? parameters.TakeProfit;
            Core.Instance.ModifyOrder(parameters);
        }

        /// <summary>Takes the order's state again (one order's change can change how the others show).</summary>
        public void Refresh() => this.Updated();

        protected override void ApplyPrice(double price)
        {
            var parameters = new ModifyOrderRequestParameters(this.order) { SendingSource = this.renderer.Chart?.SendingSource };
            if (this.AtTriggerPrice)
                parameters.TriggerPrice = price;
            else
                parameters.Price = price;
            Core.Instance.ModifyOrder(parameters);
            this.Updated();
        }
    }
}
