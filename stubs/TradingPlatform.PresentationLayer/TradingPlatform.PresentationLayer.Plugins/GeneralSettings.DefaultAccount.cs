// Stand-in for the trading platform's API: the account that trading panels take for a symbol when none is chosen: the
// first account of the symbol's connection.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class GeneralSettings
    {
        public Account GetDefaultAccount(Symbol symbol) => symbol?.GetDefaultAccount(null);
    }
}
