/*
 * None is 4, not 0, so a default TableMovingType is VerticalScroll.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableMovingType
    {
        VerticalScroll,
        HorizontalScroll,
        ColumnResize,
        ColumnMoving,
        None,
        RowMoving,
    }
}
