// Stand-in for the trading platform's API: a symbol's history members.
using System;
using System.Collections.Generic;
using System.Linq;
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        /// <summary>What history the symbol's connection can give.</summary>
        public HistoryMetadata HistoryMetadata => this.Connection?.HistoryMetadata;

        public bool AllowCalculateRealtimeTrades { get; set; } = true;

        public bool AllowCalculateRealtimeTicks { get; set; } = true;

        public DeltaCalculationType DeltaCalculationType { get; set; }

        /// <summary>The number of ticks from one price to another.</summary>
        public double CalculateTicks(double fromPrice, double toPrice) => Math.Round((toPrice - fromPrice) / this.TickSize, 6);

        /// <summary>Up or down by the price change; an unchanged price keeps the previous direction.</summary>
        public static TickDirection DetermineTickDirection(double previousPrice, double price, TickDirection previousDirection)
        {
            if (double.IsNaN(previousPrice) || double.IsNaN(price))
                return TickDirection.None;
            return price > previousPrice ? TickDirection.Up : price < previousPrice ? TickDirection.Down : previousDirection;
        }

        /// <summary>An up tick is taken as bought by the aggressor, a down tick as sold.</summary>
        public static AggressorFlag ConvertTickDirection(TickDirection tickDirection) => tickDirection switch
        {
            TickDirection.Up => AggressorFlag.Buy,
            TickDirection.Down => AggressorFlag.Sell,
            _ => AggressorFlag.NotSet,
        };

        public HistoricalData GetHistory(Period period, DateTime fromTime) => this.GetHistory(period, this.HistoryType, fromTime);

        /// <summary>The last bars of a period, counted back from now.</summary>
        public HistoricalData GetHistory(Period period, HistoryType historyType, int count) =>
            this.GetHistory(period, historyType, Core.Instance.TimeUtils.DateTimeUtcNow.AddTicks(-period.Ticks * count));

        public HistoricalData GetHistory(HistoryAggregation aggregation, DateTime fromTime, DateTime toTime = default) =>
            this.GetHistory(new HistoryRequestParameters { Aggregation = aggregation, FromTime = fromTime, ToTime = toTime });

        /// <summary>
        /// Creates the processor registered for the request's aggregation, asks the connection's vendor for
        /// the source history that the processor builds from (the aggregation it asks the platform for, or
        /// ticks, level-2 changes, or the time bars themselves where the vendor gives that period), lets the
        /// processor aggregate it and feeds it the symbol's live quotes of the kind it subscribes to.
        /// </summary>
        public HistoricalData GetHistory(HistoryRequestParameters requestParameters)
        {
            var request = new HistoryRequestParameters(requestParameters) { Symbol = this };
            if (request.ToTime == default || request.ToTime == DateTime.MinValue)
                request.ToTime = Core.Instance.TimeUtils.DateTimeUtcNow;
            var processorRequest = new HistoryRequestParameters(request);
            var processor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(processorRequest);
            var source = processor == null ? request : new HistoryRequestParameters(request) { Aggregation = this.GetSourceAggregation(processorRequest.Aggregation) };
            var loaded = (this.Connection?.Vendor?.LoadHistory(source) ?? new List<IHistoryItem>())
                .Where(i => i.TimeLeft >= request.FromTime && i.TimeLeft < request.ToTime).OrderBy(i => i.TicksLeft).ToList();
            // A time bar that its vendor gives by its open time alone closes where its period ends.
            if (source.Aggregation is HistoryAggregationTime time && time.Period.Duration > TimeSpan.Zero)
                loaded.Where(i => i.TicksRight == 0).ToList().ForEach(i => i.TicksRight = i.TicksLeft + time.Period.Duration.Ticks - 1);
            if (processor == null)
                return new HistoricalData(request, loaded);

            var data = new HistoricalData(request, processor.AggregateHistory(new HistoryHolder(source, loaded)));
            SymbolQuoteHandler onQuote = (_, quote) => processor.ProcessQuote(quote);
            SymbolLastHandler onLast = (_, last) => processor.ProcessQuote(last);
            SymbolLevel2Handler onLevel2 = (_, level2, dom) => processor.ProcessQuote((MessageQuote)level2 ?? dom);
            Action unsubscribe = null;
            switch (processor.GetSubscribeQuoteType)
            {
                case SubscribeQuoteType.Quote:
                    this.NewQuote += onQuote;
                    unsubscribe = () => this.NewQuote -= onQuote;
                    break;
                case SubscribeQuoteType.Last:
                case SubscribeQuoteType.Trades:
                    this.NewLast += onLast;
                    unsubscribe = () => this.NewLast -= onLast;
                    break;
                case SubscribeQuoteType.Level2:
                    this.NewLevel2 += onLevel2;
                    unsubscribe = () => this.NewLevel2 -= onLevel2;
                    break;
            }
            data.Attach(processor, unsubscribe);
            return data;
        }

        /// <summary>The history a processor builds from: time bars the vendor gives as they are, order-book changes for DOM aggregations, else ticks.</summary>
        private HistoryAggregation GetSourceAggregation(HistoryAggregation aggregation)
        {
            switch (aggregation)
            {
                case HistoryAggregationTime time when Array.IndexOf(this.HistoryMetadata?.AllowedPeriodsHistoryAggregationTime ?? Array.Empty<Period>(), time.Period) >= 0:
                    return time;
                case HistoryAggregationTime time:
                    return new HistoryAggregationTick(time.HistoryType);
                case HistoryAggregationTick tick:
                    return tick;
                case HistoryAggregationLevel2:
                case HistoryAggregationDomByTime:
                case HistoryAggregationDomByUpdatesCount:
                case HistoryAggregationDomAggregated:
                    return new HistoryAggregationLevel2();
                case HistoryAggregationVwap vwap when vwap.Parameters?.Aggregation != null:
                    return this.GetSourceAggregation(vwap.Parameters.Aggregation);
                default:
                    return new HistoryAggregationTick(HistoryType.Last);
            }
        }
    }
}
