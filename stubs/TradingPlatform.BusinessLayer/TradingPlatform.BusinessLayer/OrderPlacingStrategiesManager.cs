// Stand-in for the trading platform's API: the order placing strategies that were started (the strategies panel lists
// them); one leaves the list when its removal is asked for.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrderPlacingStrategiesManager
    {
        private readonly List<OrderPlacingStrategy> created = new List<OrderPlacingStrategy>();

        public OrderPlacingStrategy[] Created { get { lock (this.created) return this.created.ToArray(); } }

        public event Action<OrderPlacingStrategy> StrategyCreated;

        public event Action<OrderPlacingStrategy> StrategyRemoved;

        internal void Add(OrderPlacingStrategy strategy)
        {
            lock (this.created)
            {
                if (this.created.Contains(strategy))
                    return;
                this.created.Add(strategy);
            }
            strategy.StateChanged += state =>
            {
                if (state != OrderPlacingStrategyState.RemoveRequired)
                    return;
                lock (this.created)
                    this.created.Remove(strategy);
                this.StrategyRemoved?.Invoke(strategy);
            };
            this.StrategyCreated?.Invoke(strategy);
        }
    }
}
