// Stand-in for the trading platform's API: a customizable object that arranges its settings into visual groups before a
// settings screen shows them.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial interface ICustomizableVisualGroups
    {
        void ProcessSettingsVisualGroups(IList<SettingItem> settings);
    }
}
