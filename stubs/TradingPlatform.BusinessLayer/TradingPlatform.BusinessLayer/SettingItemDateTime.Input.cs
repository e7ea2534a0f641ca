// Stand-in for the trading platform's API: a date setting whose editor applies each input, not only the final change.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDateTime
    {
        public bool ApplyOnEachInput { get; set; }
    }
}
