// Stand-in for the trading platform's API: what a stored volume analysis is of (symbol, bar period, with or without price levels).
namespace TradingPlatform.BusinessLayer.VolumeAnalysis.Storage
{
    public partial class VolumeAnalysisDescription
    {
        public string SymbolId { get; set; }
        public Period Period { get; set; }
        public bool IncludePriceLevels { get; set; }

        public override string ToString() => $"{this.SymbolId} {this.Period}{(this.IncludePriceLevels ? " with price levels" : string.Empty)}";
    }
}
