// Stand-in for the trading platform's API: a connection to a vendor.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Connection
    {
        /// <summary>The vendor's clock (the platform's, while the vendor sends none).</summary>
        public DateTime ServerTime => Core.Instance.TimeUtils.DateTimeUtcNow;
    }
}
