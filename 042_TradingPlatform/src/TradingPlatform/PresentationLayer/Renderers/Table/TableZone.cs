/*
 * Hit zones of a table, starting with Cell 0. The horizontal scroll zones follow HeaderFilter 9 as
 * 10 to 13.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableZone
    {
        Cell,
        Header,
        Grid,
        Table,
        VerticalScroll,
        VerticalScrollActiveZone,
        HeaderGrid,
        TopScrollButton,
        BottomScrollButton,
        HeaderFilter,

        HorizontalScroll,
        HorizontalScrollActiveZone,
        LeftScrollButton,
        RightScrollButton
    }
}
