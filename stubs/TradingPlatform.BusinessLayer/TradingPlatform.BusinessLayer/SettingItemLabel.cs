// Stand-in for the trading platform's API: a setting that only shows a text (e.g. "When" before a condition).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemLabel : SettingItem
    {
        public SettingItemLabel(string name, string text, int sortIndex = 0) : base(name, text)
        {
            this.Text = text;
            this.SortIndex = sortIndex;
        }
    }
}
