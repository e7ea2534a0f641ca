// Stand-in for the trading platform's API: a plug-in's settings, which the platform reads to save the workspace and
// hands back when it restores it (SettingsToLayout is what goes into the saved layout).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>();
            set { }
        }

        public virtual IList<SettingItem> SettingsToLayout => this.Settings;
    }
}
