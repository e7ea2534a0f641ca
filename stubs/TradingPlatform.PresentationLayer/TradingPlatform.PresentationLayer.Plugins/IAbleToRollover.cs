// Stand-in for the trading platform's API: a plug-in whose symbols the futures rollover can replace.
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IAbleToRollover
    {
        IEnumerable<Symbol> GetUsedSymbols();

        void Rollover(RolloverParameters parameters, CancellationToken token);
    }
}
