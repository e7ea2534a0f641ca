// Stand-in for the trading platform's API: the parts of a symbol's message that tie it to its assets, underlier, option serie and trading sessions, and its history metadata.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol
    {
        public string ProductAssetId { get; set; }
        public string OptionSerieId { get; set; }
        public string SessionsContainerId { get; set; }
        public SymbolVolumeType VolumeType { get; set; }
        public HistoryMetadata HistoryMetadata { get; set; }
        public VolumeAnalysisMetadata VolumeAnalysisMetadata { get; set; }
    }
}
