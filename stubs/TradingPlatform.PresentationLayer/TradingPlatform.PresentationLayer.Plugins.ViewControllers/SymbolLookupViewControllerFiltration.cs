// Stand-in for the trading platform's API: which symbols a symbol lookup offers (by symbol type, connection type,
// connection and exchange; a list left null doesn't filter).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SymbolLookupViewControllerFiltration
    {
        public SymbolLookupViewControllerFiltrationType FiltrationType { get; set; }

        public List<SymbolType> SymbolTypelist { get; set; }

        public List<ConnectionType> ConnectionTypelist { get; set; }

        public List<string> ConnectionIds { get; set; }

        public List<string> ExchangesNames { get; set; }

        /// <summary>Whether the symbol passes every list that is set.</summary>
        public bool Allows(Symbol symbol)
        {
            // PluginName: the synthetics screen's leg lookup names the types that it leaves out (a leg is no synthetic).
            bool exclude = this.FiltrationType is SymbolLookupViewControllerFiltrationType.Exclude or SymbolLookupViewControllerFiltrationType.Excluded
                or SymbolLookupViewControllerFiltrationType.PluginName;
            return Passes(this.SymbolTypelist, symbol.SymbolType, exclude)
                && Passes(this.ConnectionTypelist, symbol.Connection.Type, exclude)
                && Passes(this.ConnectionIds, symbol.ConnectionId, exclude)
                && Passes(this.ExchangesNames, symbol.Exchange?.ExchangeName, exclude);
        }

        private static bool Passes<T>(List<T> list, T value, bool exclude) => list == null || list.Contains(value) != exclude;
    }
}
