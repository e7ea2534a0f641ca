// Stand-in for the trading platform's API: the strategies manager: the loaded strategy scripts, the strategies created
// from them, and their events (created, removed, state changed, a script's new version).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategiesManager
    {
        private readonly List<StrategyInfo> all = new List<StrategyInfo>();
        private readonly List<Strategy> strategies = new List<Strategy>();

        public event Action<Strategy> StrategyCreated;
        public event Action<Strategy> StrategyRemoved;
        public event Action<Strategy, StrategyEventArgs> StrategyStateChanged;
        public event Action<ScriptInfo, ScriptInfoEventArgs> ScriptUpdated;

        public StrategyInfo[] All { get { lock (this.all) return this.all.ToArray(); } }

        /// <summary>Loads a script; loading one of a key already loaded is its new version (its strategies may be updated).</summary>
        public void Register(StrategyInfo info)
        {
            Strategy[] existing;
            lock (this.all)
            {
                bool update = this.all.RemoveAll(i => i.Key == info.Key) > 0;
                this.all.Add(info);
                existing = update ? this.strategies.Where(s => s.Key == info.Key).ToArray() : null;
            }
            if (existing == null)
                return;
            foreach (var strategy in existing)
                strategy.NewVersionAvailable = true;
            this.ScriptUpdated?.Invoke(info, new ScriptInfoEventArgs { ScriptInfo = info });
        }

        public Strategy CreateStrategy(StrategyInfo info)
        {
            var strategy = (Strategy)Activator.CreateInstance(info.Type);
            strategy.Key = info.Key;
            strategy.Name ??= info.Name;
            strategy.InstanceName ??= info.Name;
            strategy.State = StrategyState.Loaded;
            lock (this.all)
                this.strategies.Add(strategy);
            this.StrategyCreated?.Invoke(strategy);
            return strategy;
        }

        public void DeleteStrategy(Strategy strategy)
        {
            lock (this.all)
            {
                if (!this.strategies.Remove(strategy))
                    return;
            }
            strategy.Remove();
            this.StrategyRemoved?.Invoke(strategy);
        }

        internal void OnStateChanged(Strategy strategy) =>
            this.StrategyStateChanged?.Invoke(strategy, new StrategyEventArgs { StrategyState = strategy.State });
    }
}
