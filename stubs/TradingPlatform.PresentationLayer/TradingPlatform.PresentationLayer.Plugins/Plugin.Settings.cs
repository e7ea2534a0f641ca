// Stand-in for the trading platform's API: a plug-in's settings, which the platform reads to save the workspace and
// hands back when it restores it (SettingsToLayout is what goes into the saved layout; the base part holds those of its
// services), and the part that the plug-in adds to its window's title.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : ICustomizable
    {
        private ICustomPluginTitle customPluginTitle;

        public virtual IList<SettingItem> Settings
        {
            get => this.services.OfType<ICustomizable>().SelectMany(s => s.Settings).ToList();
            set
            {
                foreach (var service in this.services.OfType<ICustomizable>())
                    service.Settings = value;
            }
        }

        public virtual IList<SettingItem> SettingsToLayout => this.Settings;

        public ICustomPluginTitle CustomPluginTitle
        {
            get => this.customPluginTitle;
            set
            {
                this.customPluginTitle = value;
                this.UpdateTitle();
            }
        }
    }
}
