/*
 * Accumulates the volume-weighted average price for one time range and records one VwapPoint per
 * item time in a time-sorted list. Update keeps running volume and price-volume sums, plus high
 * and low. AddVwap turns them into a point carrying the VWAP, half the high-low range and a
 * dispersion value from CalculateStd, which subclasses may override. Sums for the current bar are
 * always rebuilt from a snapshot taken when a new bar starts, so a bar can be updated many times
 * without double counting.
 */
using System;
using System.Collections.Generic;
using HistoryProcessorVwap.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Abstractions;

namespace HistoryProcessorVwap.Calculation
{
	internal class VwapItemBase : IDisposable
	{
		private SortedList<DateTime, VwapPoint> vwaps;

		private DateTime leftRange;

		private DateTime rightRange;

		private bool isCompleted;

		protected double sumOfVwaps;

		protected double prevCumulativeVolume;

		protected double prevCumulativePriceVolume;

		protected double prevHighPrice;

		protected double prevLowPrice;

		protected double cumulativeSquaredPriceVolume;

		protected double prevCumulativeSquaredPriceVolume;

		protected double cumulativeVolume;

		protected double cumulativePriceVolume;

		protected double highPrice;

		protected double lowPrice;

		protected DateTime lastTime;

		protected readonly int rangeIndex;

		protected readonly VwapStdCalculationType stdCalculationType;

		public SortedList<DateTime, VwapPoint> VWAPs
		{
			get
			{
				return this.vwaps;
			}
			private set
			{
				this.vwaps = value;
			}
		}

		public DateTime LeftRange
		{
			get
			{
				return this.leftRange;
			}
			private set
			{
				this.leftRange = value;
			}
		}

		public DateTime RightRange
		{
			get
			{
				return this.rightRange;
			}
			private set
			{
				this.rightRange = value;
			}
		}

		public bool IsCompleted
		{
			get
			{
				return this.isCompleted;
			}
			private set
			{
				this.isCompleted = value;
			}
		}

		public VwapItemBase(DateTime leftRange, DateTime rightRange, int rangeIndex, VwapStdCalculationType stdCalculationType)
		{
			this.rangeIndex = rangeIndex;
			this.VWAPs = new SortedList<DateTime, VwapPoint>();
			this.stdCalculationType = stdCalculationType;
			// Extreme start values let the first price become both high and low.
			this.highPrice = double.MinValue;
			this.lowPrice = double.MaxValue;
			this.LeftRange = leftRange;
			this.RightRange = rightRange;
		}

		public virtual void Update(IVWAPSourceItem item, bool isNewBar)
		{
			// Example: a bar first sent with size 5 and then updated to size 7 gives prev + 7, not
			// prev + 12.
			if (isNewBar)
			{
				this.prevCumulativePriceVolume = this.cumulativePriceVolume;
				this.prevCumulativeVolume = this.cumulativeVolume;
				this.prevHighPrice = this.highPrice;
				this.prevLowPrice = this.lowPrice;
				this.prevCumulativeSquaredPriceVolume = this.cumulativeSquaredPriceVolume;
			}
			this.cumulativeVolume = this.prevCumulativeVolume + item.Size;
			this.cumulativePriceVolume = this.prevCumulativePriceVolume + item.Price * item.Size;
			if (this.prevHighPrice < item.Price)
			{
				this.highPrice = item.Price;
			}
			if (this.prevLowPrice > item.Price)
			{
				this.lowPrice = item.Price;
			}
			this.AddVwap(item);
		}

		protected void AddVwap(IVWAPSourceItem item)
		{
			bool isNewTime = !this.VWAPs.ContainsKey(item.Time);
			// When a new time arrives, the previous point's final VWAP joins sumOfVwaps, so the
			// sum covers every earlier point and the current value is added separately in
			// CalculateStd.
			if (this.stdCalculationType == VwapStdCalculationType.StandardDeviation && isNewTime && this.VWAPs.Count > 0)
			{
				this.sumOfVwaps += this.VWAPs.Values[this.VWAPs.Values.Count - 1].Value;
			}
			// Zero cumulative volume makes this NaN or infinite, since double division does not
			// throw.
			double vwap = this.cumulativePriceVolume / this.cumulativeVolume;
			this.VWAPs[item.Time] = new VwapPoint
			{
				RangeIndex = this.rangeIndex,
				Value = vwap,
				TimeLeft = item.Time,
				CumulativeVolume = this.cumulativeVolume,
				CumulativePriceMVolume = this.cumulativePriceVolume,
				MPDCoefficient = (this.highPrice - this.lowPrice) / 2.0,
				Direction = (item.Close > vwap) ? VwapDirection.Up : VwapDirection.Down
			};
			this.lastTime = item.Time;
			// Set after the point is stored, so CalculateStd sees the current point in VWAPs.Count
			// and in its values.
			this.VWAPs[item.Time].STDCoefficient = this.CalculateStd(item, vwap);
		}

		protected virtual double CalculateStd(IVWAPSourceItem item, double vwap)
		{
			double result = 0.0;
			switch (this.stdCalculationType)
			{
				// Sample standard deviation of all stored VWAP values. Example: values 10 and 12
				// give mean 11, squares 2 and one degree of freedom, so the result is about 1.414.
				// A single point yields 0.
				case VwapStdCalculationType.StandardDeviation:
					double sum = this.sumOfVwaps + vwap;
					int degrees = this.VWAPs.Count - 1;
					if (degrees > 0)
					{
						double mean = sum / this.VWAPs.Count;
						double squares = 0.0;
						foreach (VwapPoint point in this.VWAPs.Values)
						{
							squares += Math.Pow(point.Value - mean, 2.0);
						}
						result = Math.Sqrt(squares / degrees);
					}
					break;
				case VwapStdCalculationType.VWAPVariance:
				{
					// Built from the bar-start snapshot, so updates of the same bar replace its
					// squared contribution.
					this.cumulativeSquaredPriceVolume = item.Size * Math.Pow(item.Price, 2.0) + this.prevCumulativeSquaredPriceVolume;
					double variance = this.cumulativeSquaredPriceVolume / this.cumulativeVolume - Math.Pow(vwap, 2.0);
					if (variance < 0.0)
					{
						variance = 0.0;
					}
					result = Math.Sqrt(variance);
					break;
				}
			}
			return result;
		}

		public void Complete()
		{
			this.IsCompleted = true;
		}

		public VwapPoint GetLastVwap()
		{
			VwapPoint point;
			// Returns null before any point is added.
			if (this.VWAPs.TryGetValue(this.lastTime, out point))
			{
				return point;
			}
			return null;
		}

		public virtual void Dispose()
		{
			this.VWAPs.Clear();
			this.VWAPs = null;
		}
	}
}
