// Stand-in for the trading platform's API: the business objects that a connection loaded.
namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public ConnectionBusinessObjects(Symbol[] symbols) => this.Symbols = symbols;

        public Symbol[] Symbols { get; }
    }
}
