// Stand-in for the trading platform's API: the local orders that the platform holds, with an event for each change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrdersManager : IEnumerable<LocalOrder>
    {
        private readonly List<LocalOrder> orders = new List<LocalOrder>();

        public event EventHandler<LocalOrderEventArgs> Updated;

        public void Add(LocalOrder order)
        {
            lock (this.orders)
                this.orders.Add(order);
            this.Updated?.Invoke(this, new LocalOrderEventArgs(order, false));
        }

        public void Remove(LocalOrder order)
        {
            lock (this.orders)
                if (!this.orders.Remove(order))
                    return;
            this.Updated?.Invoke(this, new LocalOrderEventArgs(order, true));
        }

        public IEnumerator<LocalOrder> GetEnumerator()
        {
            lock (this.orders)
                return this.orders.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
