namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    /// <summary>
    /// TreeNodeMouseHandler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="ev">event argument</param>
    public delegate void TreeNodeMouseHandler(object sender, TreeNodeMouseEventArgs ev);
}
