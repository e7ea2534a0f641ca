// Stand-in for the trading platform's API: a strategy: the platform creates it, runs and stops it, and reads its metrics and log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Strategy : ExecutionEntity
    {
        private readonly List<StrategyLog> logs = new List<StrategyLog>();
        private bool created;
        private StrategyState state = StrategyState.Created;

        public StrategyState State
        {
            get => this.state;
            internal set
            {
                this.state = value;
                Core.Instance.Strategies.OnStateChanged(this);
            }
        }

        /// <summary>The connections that the strategy trades on (the platform runs it while they are connected).</summary>
        public virtual string[] MonitoringConnectionsIds => new string[0];

        public event Action<Strategy, StrategyEventArgs> NewLog;

        protected virtual void OnCreated() { }
        protected virtual void OnRun() { }
        protected virtual void OnStop() { }
        protected virtual void OnRemove() { }
        protected virtual List<StrategyMetric> OnGetMetrics() => new List<StrategyMetric>();

        public void Run()
        {
            if (!this.created)
            {
                this.created = true;
                this.OnCreated();
            }
            this.State = StrategyState.Working;
            this.OnRun();
        }

        public void Stop()
        {
            if (this.State != StrategyState.Working)
                return;
            this.OnStop();
            this.State = StrategyState.Stopped;
        }

        public void Remove()
        {
            this.Stop();
            this.OnRemove();
            this.State = StrategyState.Removed;
        }

        public List<StrategyMetric> GetMetrics() => this.OnGetMetrics();

        public StrategyLog[] GetLogs() { lock (this.logs) return this.logs.ToArray(); }

        protected void Log(string message, StrategyLoggingLevel level = StrategyLoggingLevel.Info)
        {
            var log = new StrategyLog { Time = DateTime.UtcNow, Message = message, Level = level };
            lock (this.logs)
                this.logs.Add(log);
            this.NewLog?.Invoke(this, new StrategyEventArgs { StrategyState = this.State, LoggerEvent = log });
        }
    }
}
