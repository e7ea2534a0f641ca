// Stand-in for the trading platform's API: a trades file read through the local trades storage that the platform registered.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage
{
    public sealed partial class UsersTradesStorage : IDisposable
    {
        private readonly IUserTradesLocalStorage storage;

        private UsersTradesStorage(IUserTradesLocalStorage storage) => this.storage = storage;

        /// <summary>Creates the registered local storage (a module's, registered by the platform at start).</summary>
        public static Func<IUserTradesLocalStorage> CreateLocalStorage { get; set; }

        public static UsersTradesStorage Create(string filePath)
        {
            var storage = CreateLocalStorage?.Invoke() ?? throw new InvalidOperationException("No local trades storage is registered.");
            storage.Connect(filePath);
            return new UsersTradesStorage(storage);
        }

        /// <summary>The stored trades of the interval, and the parts of it that the file doesn't hold.</summary>
        public IList<UserTradesInterval> Load(Interval<DateTime> interval, out List<Interval<DateTime>> missingIntervals)
        {
            missingIntervals = interval.Missing(this.storage.GetInfo()?.StoredIntervals ?? new List<Interval<DateTime>>());
            var loaded = this.storage.Load(interval);
            return loaded == null ? new List<UserTradesInterval>() : new List<UserTradesInterval> { loaded };
        }

        public void Dispose() => this.storage.Disconnect();
    }
}
