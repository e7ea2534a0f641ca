// Stand-in for the trading platform's API: a source of history that a history task reads chunk by chunk (a symbol's
// history, a file...) until it has given everything.
using System;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryDataProvider
    {
        /// <summary>The next chunk (null when a chunk had nothing to give).</summary>
        HistoryHolder GetHistory(CancellationToken cancellationToken);

        bool AllDataAlreadyProvided { get; }

        string ProgressValue { get; }

        event Action<string> ProgressChanged;
    }
}
