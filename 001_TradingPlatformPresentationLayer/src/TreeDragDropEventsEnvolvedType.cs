using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// TreeDragDropEvents
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event</param>
    public delegate void TreeDragDropEventsHanlder(object sender, TreeDragDropEvents e);

    /// <summary>
    /// TreeRenameNodeHandler
    /// </summary>
    /// <param name="node">tree node</param>
    /// <param name="newtext">new name</param>
    public delegate void TreeRenameNodeHandler(TreeNode node, string newtext);
}
