// Stand-in for the trading platform's API: whether a volume analysis request bypasses what is cached.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisByPeriodRequestParameters
    {
        public bool ForceReload { get; set; }
    }
}
