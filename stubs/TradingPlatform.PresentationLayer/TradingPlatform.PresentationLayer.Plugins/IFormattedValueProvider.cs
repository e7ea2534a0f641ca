// Stand-in for the trading platform's API: how a panel formats the values it shows, with the format settings the user picks.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IFormattedValueProvider : ICustomizable
    {
        /// <summary>The format settings, sorted from the given index on.</summary>
        IList<SettingItem> GetSettings(int sortIndex);

        string FormatQuantity(double value, Symbol symbol, bool displayQuantityInLots);
    }
}
