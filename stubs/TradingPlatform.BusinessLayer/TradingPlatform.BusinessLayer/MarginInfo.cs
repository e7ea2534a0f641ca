// Stand-in for the trading platform's API: the margin that an order would take, as settings to show.
namespace TradingPlatform.BusinessLayer
{
    public partial class MarginInfo
    {
        public SettingItem[] Parameters { get; set; }
    }
}
