// Stand-in for the trading platform's API: what the platform knows of an indicator it offers (its names).
namespace TradingPlatform.BusinessLayer
{
    public partial class IndicatorInfo
    {
        public string Name { get; set; }

        public string ShortName { get; set; }
    }
}
