// Stand-in for the trading platform's API: a symbol's tick size and tick cost.

namespace TradingPlatform.BusinessLayer
{
    public partial class VariableTick
    {
        public VariableTick(double tickSize, double tickCost)
        {
            this.TickSize = tickSize;
            this.TickCost = tickCost;
        }

        public double TickSize { get; }
        public double TickCost { get; }
    }
}
