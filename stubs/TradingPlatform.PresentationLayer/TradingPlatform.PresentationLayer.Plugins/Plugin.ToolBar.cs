// Stand-in for the trading platform's API: a plug-in's own top toolbar (none unless the plug-in gives one), shown or hidden
// by the user, and its visual settings groups, which the platform's settings screen shows.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        private bool showToolBar = true;

        protected virtual ToolBarRenderer TopToolBar => null;

        public bool ShowToolBar
        {
            get => this.showToolBar;
            set
            {
                this.showToolBar = value;
                if (this.TopToolBar != null)
                    this.TopToolBar.Layout.Visible = value;
                this.OnLayoutUpdated();
            }
        }

        /// <summary>Puts the plug-in's settings into the visual groups that the settings screen shows (none at the base).</summary>
        public virtual void ProcessSettingsVisualGroups(IList<SettingItem> settings)
        {
        }
    }
}
