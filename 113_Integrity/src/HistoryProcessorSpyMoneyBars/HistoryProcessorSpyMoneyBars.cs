/*
 * Builds price bars from last-trade ticks: a bar closes once price crosses a threshold above or
 * below the previous close, and the next bar opens offset from that close. Stored tick history
 * (AggregateHistory) and live trades (ProcessQuote) both pass each trade through ProcessTick,
 * which keeps the running bar and thresholds as instance state, so one instance must see its ticks
 * in time order. Initialize must run first, because it sets the period and tick size that size
 * every threshold.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using Integrity;
using Resources;

namespace HistoryProcessorSpyMoneyBars;

public class HistoryProcessorSpyMoneyBars : HistoryProcessor
{
	/// <summary>
	/// Set by Initialize; together with tickSize these fix every threshold distance.
	/// </summary>
	private int barsPeriod;

	private double tickSize;

	/// <summary>
	/// reversalSize, openOffset and trendSize are recomputed on the first tick and on each reset;
	/// see ProcessTick.
	/// </summary>
	private double reversalSize;

	private double openOffset;

	private double trendSize;

	/// <summary>
	/// +1 after a bar closed upward and -1 after one closed downward. It starts at 0 and is not
	/// cleared on reset, so later resets place their thresholds trendSize away instead of at the
	/// price.
	/// </summary>
	private int direction;

	private double upperThreshold;

	private double lowerThreshold;

	/// <summary>
	/// The bar still being built. Bars already handed out are this same object, so later ticks
	/// change them in place.
	/// </summary>
	private HistoryItemBar currentBar;

	/// <summary>
	/// Runs once before the type is first used. The process exits with code 0 unless the platform
	/// core assembly and this assembly pass the signature check and share product and version.
	/// </summary>
	static HistoryProcessorSpyMoneyBars()
	{
		SignatureVerifier.EnsureSigned(typeof(TradingPlatform.BusinessLayer.Core).Assembly.Location);
		SignatureVerifier.EnsureSigned(typeof(HistoryProcessorSpyMoneyBars).Assembly.Location);
		AssemblyMatchVerifier.EnsureMatching(typeof(TradingPlatform.BusinessLayer.Core).Assembly, typeof(HistoryProcessorSpyMoneyBars).Assembly);
	}

	public static HistoryAggregation GetInfo()
	{
		return new HistoryAggregationSpyMoneyBars(20);
	}

	public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Last;

	public HistoryProcessorSpyMoneyBars()
	{
		IsResetOnDayOpeningAllowed = true;
	}

	public override void Initialize(HistoryRequestParameters historyRequestParameters)
	{
		base.Initialize(historyRequestParameters);
		// Any other aggregation type throws, and the message names it.
		HistoryAggregationSpyMoneyBars aggregation = historyRequestParameters.Aggregation as HistoryAggregationSpyMoneyBars;
		if (aggregation == null)
		{
			throw new InvalidOperationException(StringTable.UnsupportedAggregationMessage() + historyRequestParameters.Aggregation.Name);
		}
		barsPeriod = aggregation.BarsPeriodValue;
		tickSize = historyRequestParameters.Symbol.TickSize;
	}

	public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
	{
		ArgumentNullException.ThrowIfNull(historyHolder, StringTable.HistoryHolderParamName());
		ArgumentNullException.ThrowIfNull(historyHolder.History, StringTable.HistoryParamName());
		// Input must be tick data of Last prices; any other aggregation or history type throws.
		HistoryAggregationTick tickAggregation = historyHolder.RequestParameters.Aggregation as HistoryAggregationTick;
		if (tickAggregation == null)
		{
			throw new InvalidOperationException(StringTable.TickAggregationRequiredMessage());
		}
		if (tickAggregation.HistoryType != HistoryType.Last)
		{
			throw new InvalidOperationException(StringTable.LastHistoryTypeRequiredMessage());
		}
		List<IHistoryItem> bars = new List<IHistoryItem>();
		IList<IHistoryItem> history = historyHolder.History;
		CancellationToken cancellationToken = historyHolder.RequestParameters.CancellationToken;
		for (int k = 0; k < history.Count; k++)
		{
			if (cancellationToken.IsCancellationRequested)
			{
				// On cancellation the bars built so far are returned, and the last one may be
				// unfinished.
				return bars;
			}
			IHistoryItem initHistoryItem = history[k];
			long ticksLeft = initHistoryItem.TicksLeft;
			double last = initHistoryItem[PriceType.Last];
			double volume = initHistoryItem[PriceType.Volume];
			double quoteAssetVolume = initHistoryItem[PriceType.QuoteAssetVolume];
			double openInterest = initHistoryItem[PriceType.OpenInterest];
			double fundingRate = initHistoryItem[PriceType.FundingRate];
			IHistoryItem newItem;
			IHistoryItem updatedItem;
			ProcessTick(ticksLeft, last, volume, quoteAssetVolume, openInterest, fundingRate, out newItem, out updatedItem);
			// Only new bars are collected. Updates mutate bars already in the list, so each entry
			// ends up holding its final values.
			if (!object.Equals(newItem, null))
			{
				bars.Add(newItem);
			}
		}
		return bars;
	}

	public override void ProcessQuote(MessageQuote messageQuote)
	{
		// Day bar messages only refresh open interest and funding rate on the open bar, and NaN
		// fields are skipped.
		if (currentBar != null && messageQuote is DayBar dayBar)
		{
			if (!double.IsNaN(dayBar.OpenInterest))
			{
				currentBar.OpenInterest = dayBar.OpenInterest;
			}
			if (!double.IsNaN(dayBar.FundingRate))
			{
				currentBar.FundingRate = dayBar.FundingRate;
			}
		}
		else if (messageQuote is Last last)
		{
			// Live trades carry no funding rate; NaN leaves the bar's stored value untouched.
			ProcessTick(messageQuote.Time.Ticks, last.Price, last.Size, last.QuoteAssetVolume, last.OpenInterest, double.NaN, out var newItem, out var updatedItem);
			// The closing bar's update is raised before the new bar, so listeners see its final
			// values first.
			if (!object.Equals(updatedItem, null))
			{
				OnHistoryItemUpdated(new HistoryEventArgs
				{
					HistoryItem = updatedItem
				});
			}
			if (!object.Equals(newItem, null))
			{
				OnNewHistoryItem(new HistoryEventArgs
				{
					HistoryItem = newItem
				});
			}
		}
	}

	private void ProcessTick(long time, double price, double size, double quoteAssetVolume, double openInterest, double fundingRate, out IHistoryItem newItem, out IHistoryItem updatedItem)
	{
		newItem = (updatedItem = null);
		if (currentBar == null || IsResetRequired(currentBar.TicksLeft, time))
		{
			// Example with period 20 and tick 0.25: reversal 20*0.25=5, open offset
			// round(20*0.01*20)=4 ticks=1, trend 5-1=4.
			reversalSize = (int)Math.Round(1.0 * barsPeriod) * tickSize;
			openOffset = (int)Math.Round(barsPeriod * 0.01 * barsPeriod) * tickSize;
			trendSize = barsPeriod * tickSize - openOffset;
			// While direction is 0, both thresholds equal the price, so the next differing tick
			// closes the bar.
			upperThreshold = price + trendSize * Math.Abs(direction);
			lowerThreshold = price - trendSize * Math.Abs(direction);
			StartBar(time, price, price, price, price, size, quoteAssetVolume, openInterest, fundingRate);
			newItem = currentBar;
			return;
		}
		bool isAboveUpper = price > upperThreshold;
		bool isBelowLower = price < lowerThreshold;
		double high = currentBar.High;
		double low = currentBar.Low;
		if (isAboveUpper || isBelowLower)
		{
			// The close is clamped to the crossed threshold, not to the tick price. With upper
			// 100, a tick at 100.75 closes at 100, and the new bar opens at 100-1=99 with high 100
			// and close 100.
			double closePrice = (isAboveUpper ? Math.Min(price, upperThreshold) : (isBelowLower ? Math.Max(price, lowerThreshold) : price));
			direction = (isAboveUpper ? 1 : (isBelowLower ? (-1) : 0));
			double openPrice = closePrice - openOffset * direction;
			// The closing bar gets no volume and no new end time. The crossing tick still counts
			// in its Ticks, but its size goes to the new bar.
			UpdateBar(null, isAboveUpper ? closePrice : high, isBelowLower ? closePrice : low, closePrice, 0.0, 0.0, openInterest, fundingRate);
			updatedItem = currentBar;
			// After an up bar, continuing needs trendSize and reversing needs reversalSize: from
			// close 100 that gives 104 and 95.
			upperThreshold = closePrice + ((direction > 0) ? trendSize : reversalSize);
			lowerThreshold = closePrice - ((direction > 0) ? reversalSize : trendSize);
			StartBar(time, openPrice, isAboveUpper ? closePrice : openPrice, isBelowLower ? closePrice : openPrice, closePrice, size, quoteAssetVolume, openInterest, fundingRate);
			newItem = currentBar;
		}
		else
		{
			// High and low are widened with the new price, which is also stored as Close here.
			UpdateBar(time, Math.Max(high, price), Math.Min(low, price), price, size, quoteAssetVolume, openInterest, fundingRate);
			updatedItem = currentBar;
		}
	}

	private void StartBar(long time, double open, double high, double low, double close, double volume, double quoteAssetVolume, double openInterest, double fundingRate)
	{
		long previousTicksRight = 0L;
		if (currentBar != null)
		{
			previousTicksRight = currentBar.TicksRight;
		}
		// Each bar starts at least one tick after the previous bar's end, so bar times keep
		// increasing even when trades share a timestamp. A new bar spans one tick until it is
		// updated.
		long ticksLeft = Math.Max(previousTicksRight + 1, time);
		currentBar = new HistoryItemBar
		{
			TicksLeft = ticksLeft,
			TicksRight = ticksLeft + 1,
			Open = open,
			High = high,
			Low = low,
			Close = close,
			Volume = volume,
			QuoteAssetVolume = quoteAssetVolume,
			Ticks = 1L
		};
		if (!double.IsNaN(openInterest))
		{
			currentBar.OpenInterest = openInterest;
		}
		if (!double.IsNaN(fundingRate))
		{
			currentBar.FundingRate = fundingRate;
		}
	}

	private void UpdateBar(long? time, double high, double low, double close, double volume, double quoteAssetVolume, double openInterest, double fundingRate)
	{
		// A null time, as when closing a bar, leaves the end time alone; otherwise TicksRight
		// stays at least TicksLeft+1.
		if (time.HasValue)
		{
			currentBar.TicksRight = Math.Max(time.Value, currentBar.TicksLeft + 1);
		}
		currentBar.High = high;
		currentBar.Low = low;
		currentBar.Close = close;
		// Volumes accumulate, while High, Low and Close are overwritten with the caller's values.
		currentBar.Volume += volume;
		currentBar.QuoteAssetVolume += quoteAssetVolume;
		currentBar.Ticks++;
		if (!double.IsNaN(openInterest))
		{
			currentBar.OpenInterest = openInterest;
		}
		if (!double.IsNaN(fundingRate))
		{
			currentBar.FundingRate = fundingRate;
		}
	}
}
