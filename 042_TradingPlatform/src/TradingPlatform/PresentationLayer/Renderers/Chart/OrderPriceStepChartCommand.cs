/*
 * Moves an existing order's price by a whole number of ticks. Execute builds modify-request
 * parameters from the order and shifts the trigger price, the limit price or both, depending on
 * the order type. It then sends them to Core.Instance.ModifyOrder, tagged with the given sending
 * source.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The chart's command that moves a pending order by one tick up (1) or down (-1) (written from the trading tools
    /// renderer's order menu, its only caller).
    /// </summary>
    internal class OrderPriceStepChartCommand : IChartCommand
    {
        private readonly IOrder order;
        private readonly int ticks;
        private readonly string sendingSource;

        public OrderPriceStepChartCommand(IOrder order, int ticks, string sendingSource)
        {
            this.order = order;
            this.ticks = ticks;
            this.sendingSource = sendingSource;
        }

        public bool Visible => true;

        public bool Enabled => this.order?.Symbol != null;

        public string VisualName => nameof(OrderPriceStepChartCommand);

        public void Execute()
        {
            var parameters = new ModifyOrderRequestParameters(this.order) { SendingSource = this.sendingSource };
            // The shift is ticks times the symbol's tick size, e.g. -1 × 0.25 = -0.25, so a price
            // of 100.50 is requested at 100.25 after RoundPriceToTickSize.
            double step = this.ticks * this.order.Symbol.TickSize;
            if (this.order.OrderType.Behavior == OrderTypeBehavior.Stop || this.order.OrderType.Behavior == OrderTypeBehavior.StopLimit)
                parameters.TriggerPrice = this.order.Symbol.RoundPriceToTickSize(this.order.TriggerPrice + step);
            // Stop orders get only the trigger moved, stop-limit orders get both, and every other
            // type gets only Price.
            if (this.order.OrderType.Behavior != OrderTypeBehavior.Stop)
                parameters.Price = this.order.Symbol.RoundPriceToTickSize(this.order.Price + step);
            Core.Instance.ModifyOrder(parameters);
        }
    }
}
