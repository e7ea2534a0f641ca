// Stand-in for the trading platform's API: the symbol that a trading object (an order, a position, a trade...) is of.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingObject
    {
        public Symbol Symbol => this.TradedSymbol;

        /// <summary>Each kind of trading object keeps its symbol itself.</summary>
        protected abstract Symbol TradedSymbol { get; }
    }
}
