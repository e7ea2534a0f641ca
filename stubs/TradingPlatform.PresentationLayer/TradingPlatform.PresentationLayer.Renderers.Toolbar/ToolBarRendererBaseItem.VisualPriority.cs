// Stand-in for the trading platform's API: a toolbar item's id, name and place, which the hot-buttons dialog edits.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererBaseItem : IVisualPriority
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int SortIndex { get; set; }
        public int RowIndex { get; set; }
    }
}
