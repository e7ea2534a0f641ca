using System;
using System.Collections.Generic;
using System.Linq;
using HistoryProcessorVwap.Calculation;
using HistoryProcessorVwap.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.BusinessLayer.History.Aggregations;
using TradingPlatform.BusinessLayer.Utils;

namespace HistoryProcessorVwap
{
	/// <summary>
	/// Builds the VWAP history of a symbol (the platform's HistoryAggregationVwap) from the bars of the aggregation that
	/// its parameters name: each bar's price (by the price type) weighed by its volume, in ranges of the parameters'
	/// period (a new VWAP at each period's beginning in their time zone) or over a rolling number of bars; one VWAP
	/// item per bar, and live trades update the last bar's.
	/// </summary>
	public class HistoryProcessorVwap : HistoryProcessor
	{
		private HistoryAggregationVwapParameters parameters;

		private VwapItemInternal vwap;

		private IntervalGenerator ranges;

		private DateTime rangeEnd;

		private VwapSourceItem liveBar;

		private double liveOpen;

		private double liveHigh;

		private double liveLow;

		private DateTime liveBarEnd;

		private HistoryItemVwap lastItem;

		public static HistoryAggregation GetInfo()
		{
			return new HistoryAggregationVwap(new HistoryAggregationVwapParameters
			{
				Period = new Period(BasePeriod.Day, 1),
				Aggregation = new HistoryAggregationTime(Period.MIN1, HistoryType.Last),
				DataType = VwapDataType.CLOSE_AVERAGE_PRICE,
				PriceType = VwapPriceType.TYPICAL_PRICE,
				RollingPeriod = 20
			});
		}

		public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Last;

		public override void Initialize(HistoryRequestParameters historyRequestParameters)
		{
			base.Initialize(historyRequestParameters);
			this.parameters = ((HistoryAggregationVwap)historyRequestParameters.Aggregation).Parameters;
			this.vwap = new VwapItemInternal(this.parameters.VwapCalculationType, this.parameters.StdCalculationType, Math.Max(1, this.parameters.RollingPeriod));
		}

		public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
		{
			var items = new List<IHistoryItem>();
			foreach (IHistoryItem bar in historyHolder.History.OrderBy(i => i.TicksLeft))
			{
				this.StartLiveBar(bar.TimeLeft, bar[PriceType.Open], bar[PriceType.High], bar[PriceType.Low], bar[PriceType.Close], bar[PriceType.Volume]);
				var point = this.Add(this.liveBar, true);
				if (point != null)
					items.Add(this.lastItem = new HistoryItemVwap(point));
			}
			return items;
		}

		/// <summary>
		/// A trade within the last bar's period updates the bar (and its VWAP item); a later one starts a new bar.
		/// </summary>
		public override void ProcessQuote(MessageQuote messageQuote)
		{
			if (messageQuote is not Last last || double.IsNaN(last.Size))
				return;
			bool isNewBar = this.liveBar == null || last.Time >= this.liveBarEnd;
			if (isNewBar)
			{
				this.StartLiveBar(last.Time, last.Price, last.Price, last.Price, last.Price, last.Size);
			}
			else
			{
				this.liveHigh = Math.Max(this.liveHigh, last.Price);
				this.liveLow = Math.Min(this.liveLow, last.Price);
				this.liveBar = this.CreateSourceItem(this.liveBar.Time, this.liveOpen, this.liveHigh, this.liveLow, last.Price, this.liveBar.Size + last.Size);
			}
			var point = this.Add(this.liveBar, isNewBar);
			if (point == null)
				return;
			// An update of the bar changes the item that the history holds.
			if (isNewBar || this.lastItem == null)
			{
				this.lastItem = new HistoryItemVwap(point);
				this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = this.lastItem });
			}
			else
			{
				this.lastItem.Point = point;
				this.OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = this.lastItem });
			}
		}

		public override void Dispose()
		{
			this.vwap?.Dispose();
			base.Dispose();
		}

		/// <summary>The bar that live trades update until its period (the source aggregation's) ends.</summary>
		private void StartLiveBar(DateTime time, double open, double high, double low, double close, double volume)
		{
			var period = this.parameters.Aggregation?.GetPeriod ?? default;
			this.liveOpen = open;
			this.liveHigh = high;
			this.liveLow = low;
			this.liveBarEnd = period.Duration > TimeSpan.Zero ? new DateTime(time.Ticks / period.Duration.Ticks * period.Duration.Ticks, DateTimeKind.Utc) + period.Duration : time.AddTicks(1);
			this.liveBar = this.CreateSourceItem(time, open, high, low, close, volume);
		}

		/// <summary>Starts the range that the item's time falls in (for a period VWAP) and adds the item to it.</summary>
		private VwapPoint Add(VwapSourceItem item, bool isNewBar)
		{
			if (this.vwap.VwapCalculationType == VwapCalculationType.StandardVWAP && item.Time >= this.rangeEnd)
			{
				this.ranges ??= new IntervalGenerator(item.Time, this.parameters.Period, this.HistoryRequestParameters.SessionsContainer, this.parameters.TimeZone);
				Interval<DateTime> range;
				do
					range = this.ranges.MoveNext();
				while (range.To <= item.Time);
				this.rangeEnd = range.To;
				this.vwap.StartNewRange(range);
			}
			else if (this.vwap.CurrentRange == null)
			{
				this.vwap.StartNewRange(new Interval<DateTime>(item.Time, DateTime.MaxValue));
			}
			int count = this.vwap.CurrentRange.VWAPs.Count;
			this.vwap.Update(item, isNewBar);
			// A rolling VWAP gives no point until its window is full.
			return this.vwap.CurrentRange.VWAPs.Count > count || !isNewBar ? this.vwap.CurrentRange.GetLastVwap() : null;
		}

		/// <summary>The bar's price that the parameters weigh: its close, or (average price) the price type's.</summary>
		private VwapSourceItem CreateSourceItem(DateTime time, double open, double high, double low, double close, double volume)
		{
			double price = this.parameters.DataType != VwapDataType.CLOSE_AVERAGE_PRICE ? close : this.parameters.PriceType switch
			{
				VwapPriceType.OPEN_PRICE => open,
				VwapPriceType.HL2 or VwapPriceType.MEDIAN_PRICE => (high + low) / 2,
				VwapPriceType.HLC3 or VwapPriceType.TYPICAL_PRICE => (high + low + close) / 3,
				VwapPriceType.HLCC4 => (high + low + close + close) / 4,
				_ => close,
			};
			return new VwapSourceItem { Time = time, Price = price, Size = volume, Close = close };
		}
	}
}
