// Stand-in for the trading platform's API: a profile request's price step (ticks per row, or a tick size of its own), its
// sessions, and whether it must be calculated again and from ticks.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationRequest
    {
        public int CustomStep { get; set; } = 1;

        public double CustomTickSize { get; set; } = double.NaN;

        public bool ForceReload { get; set; }

        public ISessionsContainer SessionsContainer { get; set; }

        public bool ForceUsingTickData { get; set; }
    }
}
