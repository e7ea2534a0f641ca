// Stand-in for the trading platform's API: what the positions panel shows of a position beside its P/L: its gross P/L
// in ticks, its swaps, liquidation price and extra fields (none that the vendors here give), whether a break-even stop
// makes sense.
namespace TradingPlatform.BusinessLayer
{
    public partial class Position
    {
        public double GrossPnLTicks => this.Symbol == null ? double.NaN
            : this.Symbol.CalculateTicks(this.OpenPrice, this.CurrentPrice) * (this.Side == Side.Buy ? 1 : -1);

        public PnLItem Swaps { get; set; }

        public AdditionalInfoCollection AdditionalInfo { get; set; }

        public double LiquidationPrice { get; set; } = double.NaN;

        /// <summary>The market has moved past the open price in the position's favour (a stop there would lock no loss).</summary>
        public bool IsBreakevenPossible() => this.GrossPnLTicks > 0;
    }
}
