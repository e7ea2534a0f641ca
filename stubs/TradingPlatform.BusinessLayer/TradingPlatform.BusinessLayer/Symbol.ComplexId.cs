// Stand-in for the trading platform's API: a symbol's identifier across connections, and the symbol it is traded under
// when its connection names another one (else the symbol itself).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public SymbolComplexIdentifier ComplexId => new SymbolComplexIdentifier(this.ConnectionId, this.Id);

        public Symbol GetTradingSymbol() =>
            this.TryGetTradingSymbolId(out string id) ? Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = id }, this.ConnectionId) ?? this : this;
    }
}
