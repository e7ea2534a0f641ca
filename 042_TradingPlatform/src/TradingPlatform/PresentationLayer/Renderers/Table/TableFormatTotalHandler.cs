/*
 * Formats a total value for a column and group row as text.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate string TableFormatTotalHandler(double value, int column, TableGroupRow groupRow);
}
