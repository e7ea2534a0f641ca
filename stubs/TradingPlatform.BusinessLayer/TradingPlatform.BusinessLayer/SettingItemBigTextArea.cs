// Stand-in for the trading platform's API: a multi-line text setting, with a help link.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemBigTextArea : SettingItem
    {
        public SettingItemBigTextArea(string name, string value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public string HelpLink { get; set; }
        public string HelpLinkTitle { get; set; }
    }
}
