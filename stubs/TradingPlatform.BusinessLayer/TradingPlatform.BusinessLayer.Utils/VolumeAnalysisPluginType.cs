// Stand-in for the trading platform's API: the kinds of volume-analysis tool whose settings the volume-analysis screen
// edits (two of them under the names of another version of the platform: Common is the clusters' DepthOfMarket,
// TimeHistogram is VolumesHistogram).
namespace TradingPlatform.BusinessLayer.Utils
{
    public enum VolumeAnalysisPluginType
    {
        DepthOfMarket,
        TimeStatistics,
        VolumesHistogram,
        StepProfile,
        LeftProfile,
        RightProfile,
        PowerTrades,
        Vwap,
        VIPAutoAnalysisLineTool,
        Common = DepthOfMarket,
        TimeHistogram = VolumesHistogram,
    }
}
