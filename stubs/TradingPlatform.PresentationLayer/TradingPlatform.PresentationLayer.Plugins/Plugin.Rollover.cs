// Stand-in for the trading platform's API: a plug-in rolls its symbol over to another contract (the map gives the
// contract to roll each symbol over to).
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual void Rollover(RolloverParameters parameters, CancellationToken token)
        {
            if (this.CurrentSymbol != null && parameters?.SymbolsMap != null && parameters.SymbolsMap.TryGetValue(this.CurrentSymbol, out var next) && !token.IsCancellationRequested)
                this.CurrentSymbol = next;
        }
    }
}
