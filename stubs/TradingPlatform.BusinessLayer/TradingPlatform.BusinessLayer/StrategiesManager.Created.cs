// Stand-in for the trading platform's API: the strategies that the platform created (run once) and not yet removed.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class StrategiesManager
    {
        private readonly List<Strategy> created = new List<Strategy>();

        public Strategy[] Created
        {
            get
            {
                lock (this.created)
                    return this.created.ToArray();
            }
        }

        internal void Add(Strategy strategy)
        {
            lock (this.created)
                this.created.Add(strategy);
        }

        internal void Remove(Strategy strategy)
        {
            lock (this.created)
                this.created.Remove(strategy);
        }
    }
}
