// Stand-in for the trading platform's API: a colour setting read as the colour it holds.
using System.Drawing;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemColor
    {
        public static explicit operator Color(SettingItemColor item) => item.Value is Color color ? color : Color.Empty;
    }
}
