// Stand-in for the trading platform's API: a number setting edited with the trading numeric editor (up/down steps).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemInteger
    {
        public bool UseTradingNumeric { get; set; }
    }
}
