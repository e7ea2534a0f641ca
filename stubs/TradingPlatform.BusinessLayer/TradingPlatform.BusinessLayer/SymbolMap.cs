// Stand-in for the trading platform's API: one symbol map of the user's symbols mapping (its parameters, under an id).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolMap : IUniqueID
    {
        internal SymbolMap(string id, SymbolMappingParameters parameters)
        {
            this.Id = id;
            this.Apply(parameters);
        }

        public string Id { get; }
        public string UniqueId => this.Id;
        public Symbol TradableSymbol { get; private set; }
        public bool IsActive { get; private set; }
        public Symbol QuotesSymbol { get; private set; }
        public Symbol TickHistorySymbol { get; private set; }
        public Symbol MinuteHistorySymbol { get; private set; }
        public Symbol DayHistorySymbol { get; private set; }
        public Symbol VolumeAnalysisSymbol { get; private set; }

        /// <summary>The symbols that give the map's data, each once.</summary>
        public IList<Symbol> GetMappedSymbols() =>
            new[] { this.QuotesSymbol, this.TickHistorySymbol, this.MinuteHistorySymbol, this.DayHistorySymbol, this.VolumeAnalysisSymbol }
                .Where(s => s != null).Distinct().ToList();

        internal void Apply(SymbolMappingParameters parameters)
        {
            this.TradableSymbol = parameters.TradableSymbol ?? throw new ArgumentException("A symbol map needs its tradable symbol");
            this.IsActive = parameters.IsActive;
            this.QuotesSymbol = parameters.QuotesSymbol;
            this.TickHistorySymbol = parameters.TickHistorySymbol;
            this.MinuteHistorySymbol = parameters.MinuteHistorySymbol;
            this.DayHistorySymbol = parameters.DayHistorySymbol;
            this.VolumeAnalysisSymbol = parameters.VolumeAnalysisSymbol;
        }
    }
}
