// Stand-in for the trading platform's API: the tab strip of a group panel, a toolbar of tabs.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class GroupPanelTabsRenderer : ToolBarRenderer
    {
        public GroupPanelTabsRenderer(IRenderingNativeControl native)
            : base(native)
        {
        }

        /// <summary>Whether the user may drag the tabs into another order (the stand-in's tabs keep theirs).</summary>
        public bool AllowMovingTabs { get; set; }
    }
}
