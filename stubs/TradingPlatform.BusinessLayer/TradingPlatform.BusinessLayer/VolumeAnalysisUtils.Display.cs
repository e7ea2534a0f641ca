// Stand-in for the trading platform's API: whether volume-analysis values are shown in lots, as the user set it.
namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static bool DisplayInLots { get; set; }
    }
}
