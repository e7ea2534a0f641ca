// Stand-in for the trading platform's API: the indicators that the platform's library holds, created by name.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class IndicatorsManager
    {
        private readonly Dictionary<string, Func<Indicator>> library = new Dictionary<string, Func<Indicator>>();

        public void Register(string name, Func<Indicator> create)
        {
            lock (this.library)
                this.library[name] = create;
        }

        /// <summary>A new indicator of that name (null when the library has none).</summary>
        public Indicator CreateIndicator(string name, string group = null, string author = null)
        {
            lock (this.library)
                return this.library.TryGetValue(name, out var create) ? create() : null;
        }
    }
}
