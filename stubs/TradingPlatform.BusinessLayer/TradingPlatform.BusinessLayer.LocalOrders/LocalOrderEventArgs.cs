// Stand-in for the trading platform's API: a local order that was added or removed.
using System;

namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrderEventArgs : EventArgs
    {
        public LocalOrderEventArgs(LocalOrder order, bool removed)
        {
            this.Order = order;
            this.Removed = removed;
        }

        public LocalOrder Order { get; }
        public bool Removed { get; }
    }
}
