// Stand-in for the trading platform's API: how volume-analysis values are shown (abbreviated, in lots), as the user set it.
namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static bool AbbreviateVolume { get; set; }

        public static bool DisplayInLots { get; set; }
    }
}
