// Stand-in for the trading platform's API: a colour setting; its value is the Color, ColorText the caption of its picker.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemColor : SettingItem
    {
        public SettingItemColor(string name, Color value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public string ColorText { get; set; }
    }
}
