// Stand-in for the trading platform's API: what a vertical table asks for each of its rows by the row's key: the value
// and its text, the group and the position.
namespace TradingPlatform.PresentationLayer.Plugins.VerticalTable
{
    public partial interface ITableItemDataProvider
    {
        (object value, string displayedValue) GetValue(string key, bool RequireFormattedValue = true);

        string GetGroupName(string key);

        int GetSortIndex(string key);
    }
}
