// Stand-in for the trading platform's API: a text setting edited in a box of several lines.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemTextArea : SettingItem
    {
        public SettingItemTextArea(string name, string value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
