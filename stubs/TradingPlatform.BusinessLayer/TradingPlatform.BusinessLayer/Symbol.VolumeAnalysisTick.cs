// Stand-in for the trading platform's API: the smallest price step of the symbol's volume analysis (NaN: its tick size).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public double MinVolumeAnalysisTickSize { get; set; } = double.NaN;
    }
}
