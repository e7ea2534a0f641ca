namespace StrategyManagerPanel
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using OpenTelemetry;
    using OpenTelemetry.Metrics;
    using TradingPlatform.BusinessLayer;
    
    // Represents a strategy entry in the strategy manager.
    internal class StrategyManagerItem : IDisposable
    {
        // Gets the associated strategy instance.
        public Strategy Strategy { get; private set; }
        
        // Gets the custom name used for display purposes.
        public string CustomStrategyName { get; private set; }

        // Gets the index of the strategy entry.
        public int Index { get; private set; }

        // Gets a value indicating whether the strategy is currently running.
        public bool IsRunning => Strategy.State == StrategyState.ConnectionLostRunning || Strategy.State == StrategyState.Running;
        
        // Gets the text representing the current active action.
        public string CurrentActiveActionText => IsRunning ? loc._("Running", null, "Active status for strategy in manager") : loc._("Not Running", null, "Inactive status for strategy in manager");

        // Gets the collection of log events.
        public IList<LoggerEvent> Logs { get; private set; }

        public readonly List<Metric> MetricsList;
        private readonly MeterProvider MeterProvider;

        // Gets a value indicating whether a new version is available.
        public bool NewVersionAvailable => Strategy.NewVersionAvailable;

        // Constructs a new strategy manager entry.
        public StrategyManagerItem(Strategy strategy, int index)
        {
            Logs = new List<LoggerEvent>();
            Strategy = strategy;
            Index = index;
            CustomStrategyName = Strategy.Name;
            // Only indexes above 1 get a suffix, so the first entry keeps the bare strategy name,
            // and index 3 of "Alpha" shows as "Alpha-3".
            if (index > 1)
                CustomStrategyName += $"-{index}";
            
            MetricsList = new List<Metric>();
            // The meter name joins the panel name, strategy key and id, so each entry gathers only
            // its own strategy's meter. The in-memory exporter appends what it collects into
            // MetricsList.
            MeterProvider = Sdk.CreateMeterProviderBuilder()
                .AddMeter(new[] { $"{nameof(StrategyManagerPanel)}::{Strategy.Key}::{Strategy.Id}" })
                .AddInMemoryExporter(MetricsList)
                .Build();
        }

        // Starts the associated strategy.
        public bool Start()
        {
            // A run is only started from Loaded or Stopped. Any other state returns false and
            // nothing is scheduled.
            if (Strategy.State != StrategyState.Loaded && Strategy.State != StrategyState.Stopped)
                return false;
            
            // Run is handed to a task so the caller is not blocked. True means the run was
            // scheduled, not that the strategy is already running.
            Task.Factory.StartNew(Strategy.Run);
            return true;
        }

        // Stops the associated strategy.
        public bool Stop()
        {
            // Stop is accepted only in the same two states that make IsRunning true.
            if (Strategy.State != StrategyState.Running && Strategy.State != StrategyState.ConnectionLostRunning)
                return false;
            
            Task.Factory.StartNew(Strategy.Stop);
            return true;
        }
        
        /// <summary>
        /// Disposing the provider ends metric collection for this entry.
        /// </summary>
        public void Dispose() => MeterProvider.Dispose();

        public void ClearMetricsList()
        {
            // The list is cleared before the flush, so afterwards it holds only what this flush
            // exports.
            MetricsList.Clear();
            MeterProvider.ForceFlush();
        }
    }
}
