// Stand-in for the trading platform's API: a loaded history as a storable interval of its request's range.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryHolder
    {
        public HistoryHolder(IList<IHistoryItem> history, HistoryRequestParameters requestParameters, int progressPercent)
            : this(requestParameters, history) => this.ProgressPercent = progressPercent;

        public HistoryInterval ToHistoryInterval() => new HistoryInterval
        {
            Description = new HistoryDescription(this.RequestParameters.SymbolId, this.RequestParameters.Aggregation),
            History = this.History,
            Interval = new Interval<System.DateTime>(this.RequestParameters.FromTime, this.RequestParameters.ToTime),
        };
    }
}
