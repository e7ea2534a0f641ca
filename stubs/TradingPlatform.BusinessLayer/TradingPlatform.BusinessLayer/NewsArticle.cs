// Stand-in for the trading platform's API: a news article of a connection; its symbols are found among the connection's
// loaded ones, and the others are asked from the connection on LoadSymbols.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class NewsArticle
    {
        private List<string> symbolIdsToLoad;

        internal NewsArticle(Connection connection, MessageNews message)
        {
            this.Connection = connection;
            this.Id = message.Id;
            this.Title = message.Title;
            this.Category = message.Category;
            this.CreationDate = message.CreationDate;
            this.SourceLink = message.SourceLink;
            var ids = message.SymbolIds ?? new List<string>();
            this.Symbols = ids.Select(id => Core.Instance.FindSymbol(connection, id)).Where(s => s != null).ToList();
            this.symbolIdsToLoad = ids.Where(id => Core.Instance.FindSymbol(connection, id) == null).ToList();
        }

        public Connection Connection { get; }
        public string ConnectionId => this.Connection?.Id;
        public string Id { get; }
        public string Title { get; }
        public string Category { get; }
        public DateTime CreationDate { get; }
        public string SourceLink { get; }
        public IList<Symbol> Symbols { get; private set; }

        /// <summary>Some of the article's symbols are not loaded yet.</summary>
        public bool NeedToLoadSymbols => this.symbolIdsToLoad.Count > 0;

        /// <summary>Asks the connection for the symbols not loaded yet; those it can't give are left out.</summary>
        public void LoadSymbols()
        {
            var loaded = this.symbolIdsToLoad.Select(id => this.Connection.GetSymbol(id)).Where(s => s != null);
            this.Symbols = this.Symbols.Concat(loaded).ToList();
            this.symbolIdsToLoad = new List<string>();
        }
    }
}
