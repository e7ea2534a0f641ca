// Stand-in for the trading platform's API: the connection that an exchange belongs to; exchanges sort by name.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Exchange : IComparable<Exchange>
    {
        public string ConnectionId { get; init; }

        public int CompareTo(Exchange other) => other == null ? 1 : string.Compare(this.ExchangeName, other.ExchangeName, StringComparison.CurrentCulture);
    }
}
