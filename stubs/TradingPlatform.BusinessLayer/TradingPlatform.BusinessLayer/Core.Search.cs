// Stand-in for the trading platform's API: a symbol search of one connection. A vendor whose list isn't fixed searches
// itself (its results are the connection's symbols by id); otherwise the loaded symbols whose name or description holds
// the text (case aside) are found.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public IList<Symbol> SearchSymbols(SearchSymbolsRequestParameters parameters)
        {
            var connection = this.Connections[parameters.ConnectionId];
            if (connection?.Vendor == null)
                return new List<Symbol>();
            string text = parameters.FilterName ?? string.Empty;
            if (!connection.Vendor.AllowNonFixedList)
                return connection.BusinessObjects.Symbols.Where(s => Holds(s.Name, text) || Holds(s.Description, text)).ToList();
            return (connection.Vendor.SearchSymbols(parameters) ?? new List<MessageSymbolInfo>())
                .Select(m => connection.GetSymbol(m.Id)).Where(s => s != null).Distinct().ToList();
        }

        private static bool Holds(string value, string text) => value != null && value.Contains(text, StringComparison.CurrentCultureIgnoreCase);
    }
}
