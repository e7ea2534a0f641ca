// Stand-in for the trading platform's API: a history item that a processor created or updated.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryEventArgs : EventArgs
    {
        public IHistoryItem HistoryItem { get; set; }
    }
}
