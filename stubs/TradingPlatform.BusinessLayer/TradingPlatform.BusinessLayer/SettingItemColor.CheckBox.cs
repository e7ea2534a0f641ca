// Stand-in for the trading platform's API: a colour setting with a check box (the colour is used while it is ticked).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemColor
    {
        public bool WithCheckBox { get; set; }

        public bool Checked { get; set; }
    }
}
