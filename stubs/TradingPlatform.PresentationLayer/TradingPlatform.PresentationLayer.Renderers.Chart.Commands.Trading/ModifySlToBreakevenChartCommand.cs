// Stand-in for the trading platform's API: the chart's command that moves a position's stop loss to its open price
// (plus an offset in ticks toward profit), or removes it: the position's stop orders are modified or cancelled.
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class ModifySlToBreakevenChartCommand : IChartCommand
    {
        private readonly Position position;
        private readonly int offsetTicks;
        private readonly bool removeSl;

        public ModifySlToBreakevenChartCommand(Position position, int offsetTicks = 0, bool removeSl = false)
        {
            this.position = position;
            this.offsetTicks = offsetTicks;
            this.removeSl = removeSl;
        }

        public bool Visible => true;

        public bool Enabled => this.position != null;

        public string VisualName => nameof(ModifySlToBreakevenChartCommand);

        public void Execute()
        {
            var stops = Core.Instance.Orders.Where(o => o.PositionId == this.position.Id && o.OrderType?.Behavior == OrderTypeBehavior.Stop).ToArray();
            int direction = this.position.Side == Side.Buy ? 1 : -1;
            double price = this.position.Symbol.RoundPriceToTickSize(this.position.OpenPrice + direction * this.offsetTicks * this.position.Symbol.TickSize);
            foreach (var stop in stops)
            {
                if (this.removeSl)
                    Core.Instance.CancelOrder(stop);
                else
                    Core.Instance.ModifyOrder(new ModifyOrderRequestParameters(stop) { TriggerPrice = price });
            }
        }
    }
}
