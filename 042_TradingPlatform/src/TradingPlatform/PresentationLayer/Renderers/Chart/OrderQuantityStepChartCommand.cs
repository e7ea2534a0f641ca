using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The chart's command that increases (1) or decreases (-1) an order's quantity by one lot step (written from the
    /// trading tools renderer's increase/decrease menu items, its only caller); a decrease never goes below one step.
    /// </summary>
    internal class OrderQuantityStepChartCommand : IChartCommand
    {
        private readonly IOrder order;
        private readonly int steps;
        private readonly string sendingSource;

        public OrderQuantityStepChartCommand(IOrder order, int steps, string sendingSource)
        {
            this.order = order;
            this.steps = steps;
            this.sendingSource = sendingSource;
        }

        public bool Visible => true;

        public bool Enabled => this.order?.Symbol != null && this.order.TotalQuantity + this.steps * this.order.Symbol.LotStep > 0;

        public string VisualName => nameof(OrderQuantityStepChartCommand);

        public void Execute() => Core.Instance.ModifyOrder(new ModifyOrderRequestParameters(this.order)
        {
            Quantity = this.order.TotalQuantity + this.steps * this.order.Symbol.LotStep,
            SendingSource = this.sendingSource
        });
    }
}
