// Stand-in for the trading platform's API: the results of one trading operation on many orders or positions.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperationResult
    {
        public AdvancedTradingOperationResult(IEnumerable<TradingOperationResult> results)
        {
            this.Results = results.ToList();
        }

        public IList<TradingOperationResult> Results { get; }

        public IEnumerable<TradingOperationResult> Failures => this.Results.Where(r => r.Status != TradingOperationResultStatus.Success);
    }
}
