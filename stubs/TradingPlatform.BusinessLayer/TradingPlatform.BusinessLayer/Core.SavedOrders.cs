// Stand-in for the trading platform's API: several orders placed at once, each on its own or as one group (the group goes
// to its connection's vendor in one request).
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class Core
    {
        public IList<TradingOperationResult> PlaceOrders(IList<PlaceOrderRequestParameters> parameters, GroupOrderType groupOrderType)
        {
            if (groupOrderType == GroupOrderType.Independent)
                return this.PlaceOrders(parameters);
            return parameters.GroupBy(p => p.Symbol?.Connection ?? p.Account?.Connection).Select(group =>
            {
                var request = new PlaceMultiOrderOrderRequestParameters { GroupOrderType = groupOrderType, OrderParameters = group.ToList() };
                request.RequestId = Interlocked.Increment(ref this.lastRequestId);
                if (group.Key?.Vendor == null || !group.Key.Connected)
                    return TradingOperationResult.CreateError(request.RequestId, "The connection is not connected");
                return group.Key.Perform(request, () => group.Key.Vendor.PlaceMultiOrder(request));
            }).ToList();
        }
    }
}
