/*
 * Computes VWAP over a rolling window of the last Period bars instead of over a whole range.
 * Update queues one entry per new bar. When the window overflows, it drops the oldest entry and
 * rebuilds the volume, price-volume and squared sums from the queue. The current bar is then added
 * on top of those sums, as in the base class. Points are emitted only while the queue holds
 * exactly Period entries, and the variance mode reads the rolling squared sum kept here.
 */
using System;
using System.Collections.Generic;
using HistoryProcessorVwap.Models;
using TradingPlatform.BusinessLayer;

namespace HistoryProcessorVwap.Calculation
{
	internal sealed class VwapItem : VwapItemBase
	{
		private Queue<IVWAPSourceItem> items;

		public int Period;

		private IVWAPSourceItem lastItem;

		private double rollingSquaredPriceVolume;

		private double prevRollingSquaredPriceVolume;

		public VwapItem(DateTime leftRange, DateTime rightRange, int rangeIndex, VwapStdCalculationType stdCalculationType)
			: base(leftRange, rightRange, rangeIndex, stdCalculationType)
		{
			this.items = new Queue<IVWAPSourceItem>();
		}

		public override void Update(IVWAPSourceItem item, bool isNewBar)
		{
			if (isNewBar)
			{
				if (this.items.Count == 0)
				{
					this.items.Enqueue(item);
				}
				else
				{
					this.items.Enqueue((IVWAPSourceItem)this.lastItem.Clone());
				}
				// Once the queue exceeds Period, the sums are rebuilt from scratch rather than
				// decremented, so they match the queued entries exactly.
				if (this.items.Count > this.Period)
				{
					this.items.Dequeue();
					this.cumulativeVolume = 0.0;
					this.cumulativePriceVolume = 0.0;
					this.rollingSquaredPriceVolume = 0.0;
					foreach (IVWAPSourceItem queued in this.items)
					{
						this.cumulativeVolume += queued.Size;
						this.cumulativePriceVolume += queued.Price * queued.Size;
						this.rollingSquaredPriceVolume += queued.Price * queued.Price * queued.Size;
					}
				}
				// The snapshot is taken after any rebuild, so repeated updates of the same bar add
				// onto the window sums instead of stacking.
				this.prevCumulativePriceVolume = this.cumulativePriceVolume;
				this.prevCumulativeVolume = this.cumulativeVolume;
				this.prevRollingSquaredPriceVolume = this.rollingSquaredPriceVolume;
				this.prevHighPrice = this.highPrice;
				this.prevLowPrice = this.lowPrice;
				this.prevCumulativeSquaredPriceVolume = this.cumulativeSquaredPriceVolume;
			}
			this.lastItem = item;
			this.cumulativeVolume = this.prevCumulativeVolume + item.Size;
			this.cumulativePriceVolume = this.prevCumulativePriceVolume + item.Price * item.Size;
			this.rollingSquaredPriceVolume = this.prevRollingSquaredPriceVolume + item.Price * item.Price * item.Size;
			if (this.prevHighPrice < item.Price)
			{
				this.highPrice = item.Price;
			}
			if (this.prevLowPrice > item.Price)
			{
				this.lowPrice = item.Price;
			}
			if (this.items.Count == this.Period)
			{
				this.AddVwap(item);
			}
		}

		protected override double CalculateStd(IVWAPSourceItem item, double vwap)
		{
			if (this.stdCalculationType == VwapStdCalculationType.StandardDeviation)
			{
				return base.CalculateStd(item, vwap);
			}
			// Example: prices 10 and 12 with size 1 each give 244/2 - 11*11 = 1, so std is 1; the
			// clamp absorbs small negative rounding results.
			double variance = this.rollingSquaredPriceVolume / this.cumulativeVolume - vwap * vwap;
			if (variance < 0.0)
			{
				variance = 0.0;
			}
			return Math.Sqrt(variance);
		}

		public override void Dispose()
		{
			base.Dispose();
			this.items.Clear();
			this.items = null;
		}
	}
}
