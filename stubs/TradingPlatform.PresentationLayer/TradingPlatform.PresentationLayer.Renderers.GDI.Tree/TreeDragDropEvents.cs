// Stand-in for the trading platform's API: a node dropped on another node of a tree.
namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class TreeDragDropEvents
    {
        public TreeNode Node { get; set; }
        public TreeNode DragNode { get; set; }
    }
}
