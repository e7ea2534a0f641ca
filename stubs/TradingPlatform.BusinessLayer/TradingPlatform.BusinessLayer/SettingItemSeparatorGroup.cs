// Stand-in for the trading platform's API: a titled separator that groups setting items in a settings screen.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSeparatorGroup
    {
        public SettingItemSeparatorGroup(string text = "", int sortIndex = 0)
        {
            this.Text = text;
            this.SortIndex = sortIndex;
        }

        public string Text { get; set; }

        public int SortIndex { get; set; }
    }
}
