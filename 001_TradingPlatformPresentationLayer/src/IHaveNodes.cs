namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// IHaveNodes
    /// </summary>
    public interface IHaveNodes
    {
        /// <summary>
        /// Gets the collection of nodes for this tree.
        /// </summary>
        NodesCollection<TreeNode> Nodes { get; }
    }
}
