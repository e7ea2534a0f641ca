// Stand-in for the trading platform's API: the chart's command that turns a pending order into a market order.
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ChangeToMarketChartCommand : IChartCommand
    {
        private readonly IOrder order;

        public ChangeToMarketChartCommand(IOrder order)
        {
            this.order = order;
        }

        public bool Visible => true;

        public bool Enabled => this.MarketType != null;

        public string VisualName => nameof(ChangeToMarketChartCommand);

        public void Execute()
        {
            var parameters = new ModifyOrderRequestParameters(this.order) { OrderTypeId = this.MarketType.Id };
            Core.Instance.ModifyOrder(parameters);
        }

        private OrderType MarketType => this.order?.Symbol?.Connection?.OrderTypes.FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market);
    }
}
