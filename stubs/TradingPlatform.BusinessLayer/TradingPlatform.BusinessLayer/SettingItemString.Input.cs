// Stand-in for the trading platform's API: a text setting whose editor applies each input, not only the final change.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemString
    {
        public bool ApplyOnEachInput { get; set; }
    }
}
