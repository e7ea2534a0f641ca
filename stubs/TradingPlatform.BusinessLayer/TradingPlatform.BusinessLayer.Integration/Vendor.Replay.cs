// Stand-in for the trading platform's API: the server time that a vendor reports (null: the platform's clock).
using System;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual DateTime? ServerTime => null;
    }
}
