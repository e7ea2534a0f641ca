// Stand-in for the trading platform's API: whether volume-analysis values are shown abbreviated (the general setting).
namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static bool AbbreviateVolume { get; set; }
    }
}
