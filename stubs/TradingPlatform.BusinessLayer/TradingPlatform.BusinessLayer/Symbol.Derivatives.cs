// Stand-in for the trading platform's API: what the symbol's message says of its futures and options, its group, and
// the order of symbols (by name).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol : IComparable<Symbol>
    {
        public FutureContractType FutureContractType => this.message?.FutureContractType ?? default;

        public AvailableDerivatives AvailableFutures => this.message?.AvailableFutures ?? default;

        public AvailableDerivatives AvailableOptions => this.message?.AvailableOptions ?? default;

        /// <summary>The exchanges that list the symbol's options (none named: its own exchange does).</summary>
        public IList<Exchange> AvailableOptionsExchanges =>
            this.Connection.Exchanges.Where(e => this.message?.AvailableOptionsExchangeIds?.Contains(e.Id) == true).ToList();

        public SymbolGroup Group => this.message?.GroupId == null ? null : new SymbolGroup(this.message.GroupId, this.message.GroupName);

        public int CompareTo(Symbol other) => other == null ? 1 : string.Compare(this.Name, other.Name, StringComparison.CurrentCulture);
    }
}
