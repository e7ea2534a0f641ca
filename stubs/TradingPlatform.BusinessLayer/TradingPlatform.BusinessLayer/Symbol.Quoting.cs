// Stand-in for the trading platform's API: how a symbol's prices are quoted, and the tick (size and cost) at a price.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public SymbolQuotingType QuotingType => this.message?.QuotingType ?? default;

        /// <summary>The tick that the symbol's message gives (its ticks carry no price ranges here), else its own tick.</summary>
        public VariableTick FindVariableTick(double price) => this.message?.VariableTickList?.FirstOrDefault() ?? new VariableTick(this.TickSize, this.TickCost);
    }
}
