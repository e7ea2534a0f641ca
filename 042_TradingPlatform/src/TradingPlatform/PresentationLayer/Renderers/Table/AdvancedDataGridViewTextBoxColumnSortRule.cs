/*
 * DateTime is an alias for Date at 2, so the next member, Custom, is 3.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum AdvancedDataGridViewTextBoxColumnSortRule
    {
        Text,
        Numeric,
        Date,
        DateTime = Date,
        Custom,
    }
}
