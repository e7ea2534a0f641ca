// Stand-in for the trading platform's API: a plug-in rolls over the symbol it shows (Plugin.Rollover).
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : IAbleToRollover
    {
        public virtual IEnumerable<Symbol> GetUsedSymbols() => this.CurrentSymbol != null ? new[] { this.CurrentSymbol } : Array.Empty<Symbol>();
    }
}
