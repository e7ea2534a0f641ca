// Stand-in for the trading platform's API: the symbols that a connection loaded.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public Symbol[] Symbols => Core.Instance.Symbols.Where(s => s.Connection == this.connection).ToArray();
    }
}
