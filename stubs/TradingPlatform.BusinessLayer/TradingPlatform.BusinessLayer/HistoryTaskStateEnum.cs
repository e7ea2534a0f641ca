// Stand-in for the trading platform's API: the states of a history task.
namespace TradingPlatform.BusinessLayer
{
    public enum HistoryTaskStateEnum
    {
        Ready,
        Running,
        Pauses,
        Ended,
        Done,
    }
}
