// Stand-in for the trading platform's API: a font setting; its value is the Font.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemFont : SettingItem
    {
        public SettingItemFont(string name, Font value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;
    }
}
