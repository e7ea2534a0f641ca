// Stand-in for the trading platform's API: which connections an account lookup offers (by connection type and
// connection id; a list left null doesn't filter; the Exclude kinds drop the listed ones, the others keep only them).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class AccountLookupViewControllerFiltration
    {
        public SymbolLookupViewControllerFiltrationType FiltrationType { get; set; }

        public List<ConnectionType> ConnectionTypelist { get; set; }

        public List<string> ConnectionIds { get; set; }

        /// <summary>Whether the connection passes every list that is set.</summary>
        public bool Allows(Connection connection)
        {
            bool exclude = this.FiltrationType is SymbolLookupViewControllerFiltrationType.Exclude or SymbolLookupViewControllerFiltrationType.Excluded;
            return (this.ConnectionTypelist == null || this.ConnectionTypelist.Contains(connection.Type) != exclude)
                && (this.ConnectionIds == null || this.ConnectionIds.Contains(connection.Id) != exclude);
        }
    }
}
