// Stand-in for the trading platform's API: a theme's colours as setting items; setting items writes their values.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IThemeColorsContainer
    {
        IList<SettingItem> Settings { get; set; }
    }
}
