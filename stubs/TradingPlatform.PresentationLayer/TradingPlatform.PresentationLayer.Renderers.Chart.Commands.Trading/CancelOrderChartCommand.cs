// Stand-in for the trading platform's API: the chart's command that cancels an order.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class CancelOrderChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly IOrder order;

        public CancelOrderChartCommand(Chart chart, IOrder order)
        {
            this.chart = chart;
            this.order = order;
        }

        public bool Visible => true;

        public bool Enabled => this.order is Order;

        public string VisualName => nameof(CancelOrderChartCommand);

        public void Execute()
        {
            Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = (Order)this.order, SendingSource = this.chart?.SendingSource });
        }
    }
}
