// Stand-in for the trading platform's API: a strip of tabs drawn natively above a panel's content (a toolbar whose items
// are the tabs); a tab's menu asks its owner to close the tab or to show its settings (with what the tab stands for).
using System;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class GroupPanelTabsRenderer : ToolBarRenderer
    {
        public GroupPanelTabsRenderer(IRenderingNativeControl native)
            : base(native)
        {
        }

        public event Action<object> CloseRequested;
        public event Action<object> SettingsRequested;

        /// <summary>The user's "close" in a tab's menu.</summary>
        public void RequestClose(ToolBarRendererBaseItem item) => this.CloseRequested?.Invoke(item.Tag);

        /// <summary>The user's "settings" in a tab's menu.</summary>
        public void RequestSettings(ToolBarRendererBaseItem item) => this.SettingsRequested?.Invoke(item.Tag);

        public void RemoveItem(ToolBarRendererBaseItem item)
        {
            this.Items.Remove(item);
            this.BGisDirty();
        }
    }
}
