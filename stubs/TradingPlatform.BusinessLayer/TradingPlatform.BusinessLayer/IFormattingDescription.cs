// Stand-in for the trading platform's API: how a value is to be written (a report cell's, an info item's).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IFormattingDescription
    {
        string GetFormattedData();
    }
}
