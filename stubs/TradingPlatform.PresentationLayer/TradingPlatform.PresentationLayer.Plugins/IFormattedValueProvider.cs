// Stand-in for the trading platform's API: what formats the quantities a panel shows, with the settings of that format.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IFormattedValueProvider
    {
        IList<SettingItem> Settings { get; set; }

        IList<SettingItem> GetSettings(int sortIndex);

        string FormatQuantity(double value, Symbol symbol, bool displayQuantityInLots);
    }
}
