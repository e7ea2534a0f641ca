// Stand-in for the trading platform's API: something with settings that the platform shows, saves and restores.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ICustomizable
    {
        IList<SettingItem> Settings { get; set; }
    }
}
