// Stand-in for the trading platform's API: a user's saved list of symbols (a watch list), kept by Core.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolList : IComparable
    {
        public SymbolList(string name, IEnumerable<Symbol> symbols)
        {
            this.Name = name;
            this.Symbols = symbols?.ToList() ?? new List<Symbol>();
        }

        public string Name { get; set; }

        public List<Symbol> Symbols { get; }

        /// <summary>False for the platform's own lists, which the user may not overwrite.</summary>
        public bool AllowToModify { get; set; } = true;

        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as SymbolList)?.Name);
    }
}
