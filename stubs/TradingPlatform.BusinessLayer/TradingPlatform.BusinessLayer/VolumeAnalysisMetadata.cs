// Stand-in for the trading platform's API: how a connection serves volume analysis.
namespace TradingPlatform.BusinessLayer
{
    public class VolumeAnalysisMetadata
    {
        public bool BuildUncompletedBars { get; set; }
    }
}
