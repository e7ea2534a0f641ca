// Stand-in for the trading platform's API: how the rolled plug-ins move their drawings (the adjustment and the user's
// offset for a custom one).
namespace TradingPlatform.BusinessLayer
{
    public partial class RolloverParameters
    {
        public RolloverPriceAdjustment PriceAdjustment { get; set; }
        public int CustomPriceAdjustmentValue { get; set; }
    }
}
