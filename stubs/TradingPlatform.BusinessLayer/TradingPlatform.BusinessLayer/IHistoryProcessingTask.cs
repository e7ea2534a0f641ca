// Stand-in for the trading platform's API: a history task (an import or a range download) with its state and progress.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryProcessingTask : IDisposable
    {
        event Action<HistoryTaskStateEnum> TaskStateChanged;

        event Action<string> ProgressChanged;

        HistoryTaskStateEnum TaskState { get; }

        string Description { get; }

        string ProgressValue { get; }

        void Start();

        void Stop();
    }
}
