// Stand-in for the trading platform's API: the strategies created from the loaded scripts, and their events (created,
// removed, state changed, a script's new version).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class StrategiesManager
    {
        private readonly List<Strategy> strategies = new List<Strategy>();

        public event Action<Strategy> StrategyCreated;
        public event Action<Strategy> StrategyRemoved;
        public event Action<Strategy, StrategyEventArgs> StrategyStateChanged;
        public event Action<ScriptInfo, ScriptInfoEventArgs> ScriptUpdated;

        /// <summary>Loads a new version of a script (another class under the same key): its strategies have a newer version.</summary>
        public StrategyInfo Update(Type type, params string[] folders)
        {
            var info = this.Create(type, ScriptCreationType.UserDefined, folders);
            if (!this.Replace(info))
                return info;
            Strategy[] existing;
            lock (this.strategies)
                existing = this.strategies.Where(s => s.Key == info.Key).ToArray();
            foreach (var strategy in existing)
                strategy.NewVersionAvailable = true;
            this.ScriptUpdated?.Invoke(info, new ScriptInfoEventArgs { ScriptInfo = info });
            return info;
        }

        public Strategy CreateStrategy(StrategyInfo info)
        {
            var strategy = (Strategy)Activator.CreateInstance(info.Type);
            strategy.Key = info.Key;
            strategy.Name ??= info.Name;
            strategy.InstanceName ??= info.Name;
            strategy.State = StrategyState.Loaded;
            strategy.InitializeMetrics();
            lock (this.strategies)
                this.strategies.Add(strategy);
            this.StrategyCreated?.Invoke(strategy);
            return strategy;
        }

        public void DeleteStrategy(Strategy strategy)
        {
            lock (this.strategies)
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
