/*
 * Manages the sequence of VWAP ranges for one calculation setting. StartNewRange marks the current
 * range completed, then creates a whole-range VwapItemBase for StandardVWAP, or a rolling VwapItem
 * with the stored period otherwise, and appends it. Update only feeds the newest range, so earlier
 * ranges stop changing once a new one starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HistoryProcessorVwap.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace HistoryProcessorVwap.Calculation
{
	internal sealed class VwapItemInternal : IDisposable
	{
		private VwapItemBase currentRange;

		private readonly VwapStdCalculationType stdCalculationType;

		private readonly VwapCalculationType vwapCalculationType;

		private int period;

		private readonly IList<VwapItemBase> ranges;

		private int rangeIndex;

		public VwapItemBase CurrentRange
		{
			get
			{
				return this.currentRange;
			}
			private set
			{
				this.currentRange = value;
			}
		}

		public IEnumerable<VwapItemBase> VWAPRanges
		{
			get
			{
				// Returns a copy, so callers can keep iterating while RemoveRange changes the
				// list.
				return this.ranges.ToArray();
			}
		}

		public int RangesCount
		{
			get
			{
				return this.ranges.Count;
			}
		}

		public VwapStdCalculationType StdCalculationType
		{
			get
			{
				return this.stdCalculationType;
			}
		}

		public VwapCalculationType VwapCalculationType
		{
			get
			{
				return this.vwapCalculationType;
			}
		}

		public VwapItemInternal()
		{
			this.ranges = new List<VwapItemBase>();
		}

		public VwapItemInternal(VwapCalculationType calculationType, VwapStdCalculationType stdCalculationType)
			: this()
		{
			this.vwapCalculationType = calculationType;
			this.stdCalculationType = stdCalculationType;
		}

		public VwapItemInternal(VwapCalculationType calculationType, VwapStdCalculationType stdCalculationType, int period)
			: this(calculationType, stdCalculationType)
		{
			this.period = period;
		}

		public void Update(IVWAPSourceItem item, bool isNewBar = true)
		{
			// Does nothing until StartNewRange has been called.
			this.CurrentRange?.Update(item, isNewBar);
		}

		public void StartNewRange(Interval<DateTime> interval)
		{
			this.CurrentRange?.Complete();
			if (this.VwapCalculationType == VwapCalculationType.StandardVWAP)
			{
				this.CurrentRange = new VwapItemBase(interval.From, interval.To, this.rangeIndex, this.StdCalculationType);
			}
			else
			{
				this.CurrentRange = new VwapItem(interval.From, interval.To, this.rangeIndex, this.StdCalculationType)
				{
					Period = this.period
				};
			}
			this.ranges.Add(this.CurrentRange);
			// Indices only grow and are not reused after RemoveRange, so each range's points keep
			// a distinct RangeIndex.
			this.rangeIndex++;
		}

		public bool RemoveRange(VwapItemBase range)
		{
			if (range == null)
			{
				return false;
			}
			// The range is disposed even when it is not in this list.
			range.Dispose();
			return this.ranges.Remove(range);
		}

		public void Dispose()
		{
			// Disposes every range, including the current one, which is also in the list.
			foreach (VwapItemBase range in this.ranges)
			{
				range.Dispose();
			}
			this.ranges.Clear();
			this.CurrentRange = null;
		}
	}
}
