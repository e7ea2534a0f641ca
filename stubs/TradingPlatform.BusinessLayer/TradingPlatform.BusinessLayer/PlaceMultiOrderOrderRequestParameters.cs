// Stand-in for the trading platform's API: several orders placed together as one group.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceMultiOrderOrderRequestParameters : RequestParameters
    {
        public GroupOrderType GroupOrderType { get; set; }
        public List<PlaceOrderRequestParameters> OrderParameters { get; set; } = new List<PlaceOrderRequestParameters>();
    }
}
