// Stand-in for the trading platform's API: a plug-in's own top toolbar (none unless the plug-in gives one), shown or hidden
// by the user.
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
    }
}
