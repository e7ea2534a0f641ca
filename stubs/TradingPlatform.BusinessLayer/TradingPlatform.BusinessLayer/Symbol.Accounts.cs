// Stand-in for the trading platform's API: a symbol's loading state (whether two symbol objects are the same symbol:
// SymbolIdentityExtensions.IsSameAs).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>A symbol made from its connection's message is fully loaded.</summary>
        public BusinessObjectState State => BusinessObjectState.Fully;
    }
}
