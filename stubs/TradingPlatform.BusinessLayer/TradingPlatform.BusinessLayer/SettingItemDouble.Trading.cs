// Stand-in for the trading platform's API: whether a number setting's editor uses the trading numeric (steps by the
// increment, as a price or quantity editor does).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDouble
    {
        public bool UseTradingNumeric { get; set; }
    }
}
