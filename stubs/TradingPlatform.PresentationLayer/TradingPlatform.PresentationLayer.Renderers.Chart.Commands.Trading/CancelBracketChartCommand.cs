// Stand-in for the trading platform's API: the chart's command that removes an order's stop loss or take profit.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class CancelBracketChartCommand : IChartCommand
    {
        private readonly IOrder order;
        private readonly CloseOrderType type;

        public CancelBracketChartCommand(IOrder order, CloseOrderType type)
        {
            this.order = order;
            this.type = type;
        }

        public bool Visible => true;

        public bool Enabled => this.order != null;

        public string VisualName => nameof(CancelBracketChartCommand);

        public void Execute()
        {
            var parameters = new ModifyOrderRequestParameters(this.order);
            if (this.type == CloseOrderType.StopLoss)
                parameters.StopLoss = null;
            else
                parameters.TakeProfit = null;
            Core.Instance.ModifyOrder(parameters);
        }
    }
}
