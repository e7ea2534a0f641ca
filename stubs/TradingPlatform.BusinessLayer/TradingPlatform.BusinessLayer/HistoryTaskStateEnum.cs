// Stand-in for the trading platform's API: the states of a history task (a task that is created, processing, completed
// or cancelled is ready, running, ended or paused).
namespace TradingPlatform.BusinessLayer
{
    public enum HistoryTaskStateEnum
    {
        Ready,
        Running,
        Pauses,
        Ended,
        Done,
        Created = Ready,
        Processing = Running,
        Cancelled = Pauses,
        Completed = Ended,
    }
}
