// Stand-in for the trading platform's API: the symbol and account a plug-in works on (what linking hands it).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : ICurrentSymbol, ICurrentAccount
    {
        public virtual Symbol CurrentSymbol { get; set; }

        public virtual Account CurrentAccount { get; set; }
    }
}
