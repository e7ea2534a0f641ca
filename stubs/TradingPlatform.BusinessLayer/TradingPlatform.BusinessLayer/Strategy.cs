// Stand-in for the trading platform's API: a strategy: the platform creates it, runs and stops it (what its code throws
// logged and the strategy stopped), and reads its metrics and log.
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
                Core.Instance.Loggers.Log($"{this.Name}: {value}", LoggingLevel.System);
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
                Core.Instance.Strategies.Add(this);
                this.Call(this.OnCreated);
            }
            this.State = StrategyState.Working;
            this.Call(this.OnRun);
        }

        public void Stop()
        {
            if (this.State != StrategyState.Working)
                return;
            this.State = StrategyState.Stopping;
            this.Call(this.OnStop);
            this.State = StrategyState.Stopped;
        }

        public void Remove()
        {
            this.Stop();
            this.Call(this.OnRemove);
            this.State = StrategyState.Removed;
            Core.Instance.Strategies.Remove(this);
        }

        public List<StrategyMetric> GetMetrics() => this.OnGetMetrics();

        public StrategyLog[] GetLogs() { lock (this.logs) return this.logs.ToArray(); }

        /// <summary>The platform runs a strategy's code so: what it throws goes to the strategy's log, and a working strategy is stopped.</summary>
        private void Call(Action code)
        {
            try
            {
                code();
            }
            catch (Exception ex)
            {
                this.Log($"{ex.GetType().Name}: {ex.Message}", StrategyLoggingLevel.Error);
                this.Stop();
            }
        }

        protected void Log(string message, StrategyLoggingLevel level = StrategyLoggingLevel.Info)
        {
            var log = new StrategyLog { Time = DateTime.UtcNow, Message = message, Level = level };
            lock (this.logs)
                this.logs.Add(log);
            this.NewLog?.Invoke(this, new StrategyEventArgs { StrategyState = this.State, LoggerEvent = log });
        }
    }
}
