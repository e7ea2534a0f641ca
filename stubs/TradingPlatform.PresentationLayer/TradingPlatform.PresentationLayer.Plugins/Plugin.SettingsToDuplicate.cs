// Stand-in for the trading platform's API: the settings that a duplicate of the plug-in takes (all of them by default).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual IList<SettingItem> SettingsToDuplicate => this.Settings;
    }
}
