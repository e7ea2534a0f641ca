// Stand-in for the trading platform's API: a user's saved list of symbols (a watch list), kept by Core; the rename screen
// renames it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolList : IComparable, IRenamable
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

        /// <summary>A new name that the rename screen checks: not empty and no other list's.</summary>
        public bool IsNameAllowed(string name, ref string error)
        {
            if (string.IsNullOrWhiteSpace(name))
                error = "Name can't be empty";
            else if (Core.Instance.SymbolList.Any(l => l != this && l.Name == name.Trim()))
                error = "Name is not allowed";
            else
                return true;
            return false;
        }

        public int CompareTo(object obj) => string.CompareOrdinal(this.Name, (obj as SymbolList)?.Name);
    }
}
