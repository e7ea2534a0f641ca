// Stand-in for the trading platform's API: a pair-of-colours setting with an optional check box (e.g. "show pop-up").
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemPairColor
    {
        public bool WithCheckBox { get; set; }
        public bool Checked { get; set; }
    }
}
