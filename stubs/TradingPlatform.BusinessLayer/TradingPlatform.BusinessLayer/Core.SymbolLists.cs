// Stand-in for the trading platform's API: the user's symbol lists, kept in memory by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private readonly List<SymbolList> symbolLists = new List<SymbolList>();

        public SymbolList[] SymbolList
        {
            get
            {
                lock (this.symbolLists)
                    return this.symbolLists.ToArray();
            }
        }

        /// <summary>Adds a new list; the name must be given and not taken.</summary>
        public SymbolList AddSymbolList(string name, IEnumerable<Symbol> symbols)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("The list's name is empty.", nameof(name));
            lock (this.symbolLists)
            {
                if (this.symbolLists.Any(l => l.Name == name))
                    throw new ArgumentException($"A list named '{name}' exists already.", nameof(name));
                var list = new SymbolList(name, symbols);
                this.symbolLists.Add(list);
                return list;
            }
        }

        /// <summary>Puts these symbols in the list of that name in place of its own.</summary>
        public void ReplaceSymbolList(string name, IEnumerable<Symbol> symbols)
        {
            lock (this.symbolLists)
            {
                var list = this.symbolLists.FirstOrDefault(l => l.Name == name) ?? throw new ArgumentException($"No list named '{name}'.", nameof(name));
                if (!list.AllowToModify)
                    throw new ArgumentException($"The list '{name}' may not be changed.", nameof(name));
                list.Symbols.Clear();
                list.Symbols.AddRange(symbols ?? Enumerable.Empty<Symbol>());
            }
        }

        public void RemoveSymbolList(string name)
        {
            lock (this.symbolLists)
            {
                if (this.symbolLists.RemoveAll(l => l.Name == name) == 0)
                    throw new ArgumentException($"No list named '{name}'.", nameof(name));
            }
        }
    }
}
