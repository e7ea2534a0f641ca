// Stand-in for the trading platform's API: an order history file read through the local order history storage that the platform registered.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.Storage
{
    public sealed partial class OrdersHistoryStorage : IDisposable
    {
        private readonly IOrdersHistoryLocalStorage storage;

        private OrdersHistoryStorage(IOrdersHistoryLocalStorage storage) => this.storage = storage;

        /// <summary>Creates the registered local storage (a module's, registered by the platform at start).</summary>
        public static Func<IOrdersHistoryLocalStorage> CreateLocalStorage { get; set; }

        public static OrdersHistoryStorage Create(string filePath)
        {
            var storage = CreateLocalStorage?.Invoke() ?? throw new InvalidOperationException("No local order history storage is registered.");
            storage.Connect(filePath);
            return new OrdersHistoryStorage(storage);
        }

        /// <summary>The stored order history of the interval, and the parts of it that the file doesn't hold.</summary>
        public IList<OrdersHistoryInterval> Load(Interval<DateTime> interval, out List<Interval<DateTime>> missingIntervals)
        {
            missingIntervals = interval.Missing(this.storage.GetInfo()?.StoredIntervals ?? new List<Interval<DateTime>>());
            var loaded = this.storage.Load(interval);
            return loaded == null ? new List<OrdersHistoryInterval> { } : new List<OrdersHistoryInterval> { loaded };
        }

        public void Dispose() => this.storage.Disconnect();
    }
}
