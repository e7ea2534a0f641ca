// Stand-in for the trading platform's API: source history handed to a processor, with the request it answers.
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryHolder
    {
        public HistoryHolder(HistoryRequestParameters requestParameters, IList<IHistoryItem> history)
        {
            this.RequestParameters = requestParameters;
            this.History = history;
        }

        public HistoryRequestParameters RequestParameters { get; }

        public IList<IHistoryItem> History { get; }

        /// <summary>How much of the requested history is loaded (100 when all of it).</summary>
        public int ProgressPercent { get; set; } = 100;
    }
}
