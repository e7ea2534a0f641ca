// Stand-in for the trading platform's API: the settings screen asks a plug-in to put its settings into visual groups
// before it shows them (the base has none of its own).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
        }
    }
}
