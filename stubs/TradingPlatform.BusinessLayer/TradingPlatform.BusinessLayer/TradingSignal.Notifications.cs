// Stand-in for the trading platform's API: a trading signal's connection id, its symbol (found by its ticker among the
// connection's symbols) and its text in one line.
using System.Globalization;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradingSignal
    {
        public string ConnectionId => this.Connection?.Id;

        public bool TryFindSymbol(out Symbol symbol)
        {
            symbol = Core.Instance.Symbols.FirstOrDefault(s => s.Connection == this.Connection && s.Name == this.Ticker);
            return symbol != null;
        }

        public string Format() => string.Join(" ", this.Side, this.Ticker, this.EntryPrice.ToString(CultureInfo.InvariantCulture), this.Status);
    }
}
