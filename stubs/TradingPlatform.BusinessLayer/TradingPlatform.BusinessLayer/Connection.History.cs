// Stand-in for the trading platform's API: a connection's clock.
using System;
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        /// <summary>The vendor's clock (the platform's, while the vendor sends none).</summary>
        public DateTime ServerTime => this.Vendor?.ServerTime ?? Core.Instance.TimeUtils.DateTimeUtcNow;
    }
}
