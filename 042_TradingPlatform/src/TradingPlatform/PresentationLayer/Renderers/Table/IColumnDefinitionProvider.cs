/*
 * Supplies a table's column definitions as an array.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public interface IColumnDefinitionProvider
    {
        TableColumnDefinition[] ColumnDefinitions { get; }
    }
}
