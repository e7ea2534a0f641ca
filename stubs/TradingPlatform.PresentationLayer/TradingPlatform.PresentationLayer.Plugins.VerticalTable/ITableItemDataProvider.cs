// Stand-in for the trading platform's API: what a vertical table's rows read their value, group and order from, by the
// row's key.
namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial interface ITableItemDataProvider
    {
        (object, string) GetValue(string key, bool RequireFormattedValue = true);

        string GetGroupName(string key);

        int GetSortIndex(string key);
    }
}
