// Stand-in for the trading platform's API: the history of a symbol that a request loaded, in time order.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData : List<IHistoryItem>
    {
        public HistoricalData(HistoryRequestParameters requestParameters, IEnumerable<IHistoryItem> items)
            : base(items) => this.RequestParameters = requestParameters;

        public HistoryRequestParameters RequestParameters { get; }
    }
}
