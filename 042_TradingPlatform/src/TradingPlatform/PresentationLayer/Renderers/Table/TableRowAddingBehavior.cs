/*
 * Default is 2, so a zero value means Static.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableRowAddingBehavior
    {
        Static,
        Stream,
        Default,
        AfterClear,
        AddRowTop
    }
}
