// Stand-in for the trading platform's API: where a history task puts each chunk of history that it reads (a file, a
// local storage...).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryDataReceiver
    {
        void SaveHistory(HistoryHolder history);
    }
}
