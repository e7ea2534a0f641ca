// Stand-in for the trading platform's API: the orders-history range under its UTC names.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrdersHistoryRequestParameters
    {
        public DateTime UtcFrom { get => this.From; set => this.From = value; }
        public DateTime UtcTo { get => this.To; set => this.To = value; }
    }
}
