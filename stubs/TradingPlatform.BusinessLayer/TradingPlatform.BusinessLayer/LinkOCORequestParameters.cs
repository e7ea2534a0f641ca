// Stand-in for the trading platform's API: the custom request that links orders so that one fill cancels the others.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class LinkOCORequestParameters : RequestParameters
    {
        public IList<IOrder> OrdersToLink { get; set; } = new List<IOrder>();
    }
}
