// Stand-in for the trading platform's API: what a symbol map is made of: the tradable symbol, the symbols that give each
// kind of its data (quotes, tick, minute and day history, volume analysis) and whether the map is in force.
namespace TradingPlatform.BusinessLayer
{
    public partial class SymbolMappingParameters
    {
        public SymbolMappingParameters(Symbol tradableSymbol) => this.TradableSymbol = tradableSymbol;

        public SymbolMappingParameters(SymbolMap map)
            : this(map.TradableSymbol)
        {
            this.IsActive = map.IsActive;
            this.QuotesSymbol = map.QuotesSymbol;
            this.TickHistorySymbol = map.TickHistorySymbol;
            this.MinuteHistorySymbol = map.MinuteHistorySymbol;
            this.DayHistorySymbol = map.DayHistorySymbol;
            this.VolumeAnalysisSymbol = map.VolumeAnalysisSymbol;
        }

        public Symbol TradableSymbol { get; }
        public bool IsActive { get; set; }
        public Symbol QuotesSymbol { get; set; }
        public Symbol TickHistorySymbol { get; set; }
        public Symbol MinuteHistorySymbol { get; set; }
        public Symbol DayHistorySymbol { get; set; }
        public Symbol VolumeAnalysisSymbol { get; set; }
    }
}
