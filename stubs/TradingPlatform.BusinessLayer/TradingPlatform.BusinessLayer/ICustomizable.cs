// Stand-in for the trading platform's API: an object whose state is edited and saved as a list of setting items.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public interface ICustomizable
    {
        IList<SettingItem> Settings { get; set; }
    }
}
