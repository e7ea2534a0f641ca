// Stand-in for the trading platform's API: the registry of history processors; creates the one registered for a request's aggregation.
using System;
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class HistoryAggregationsManager
    {
        private readonly Dictionary<Type, Type> processors = new Dictionary<Type, Type>();

        internal HistoryAggregationsManager()
        {
            this.Register(typeof(HistoryAggregationDomByTime), typeof(DomByTimeHistoryProcessor));
        }

        /// <summary>Registers a processor for the aggregation named after it (HistoryProcessorX handles HistoryAggregationX).</summary>
        public bool Register(Type processorType)
        {
            string suffix = processorType.Name.StartsWith(nameof(HistoryProcessor), StringComparison.Ordinal) ? processorType.Name.Substring(nameof(HistoryProcessor).Length) : null;
            Type aggregationType = suffix == null ? null : typeof(HistoryAggregation).Assembly.GetType(typeof(HistoryAggregation).FullName + suffix);
            if (aggregationType == null)
                return false;
            this.Register(aggregationType, processorType);
            return true;
        }

        public void Register(Type aggregationType, Type processorType)
        {
            lock (this.processors)
                this.processors[aggregationType] = processorType;
        }

        /// <summary>Creates and initializes the processor registered for the request's aggregation; null when none is.</summary>
        public IHistoryProcessor CreateHistoryProcessor(HistoryRequestParameters historyRequestParameters)
        {
            Type processorType;
            lock (this.processors)
            {
                if (historyRequestParameters?.Aggregation == null || !this.processors.TryGetValue(historyRequestParameters.Aggregation.GetType(), out processorType))
                    return null;
            }
            var processor = (IHistoryProcessor)Activator.CreateInstance(processorType);
            processor.Initialize(historyRequestParameters);
            return processor;
        }
    }
}
