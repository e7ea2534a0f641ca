/*
 * A dragged row either replaces a row or is inserted.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableDragRowType
    {
        Replacing,
        Inserting
    }
}
