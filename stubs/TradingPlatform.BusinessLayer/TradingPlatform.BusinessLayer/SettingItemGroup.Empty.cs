// Stand-in for the trading platform's API: a group of settings that a settings screen shows even when it is empty.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemGroup
    {
        public bool AllowCreateEmptyGroup { get; set; }
    }
}
