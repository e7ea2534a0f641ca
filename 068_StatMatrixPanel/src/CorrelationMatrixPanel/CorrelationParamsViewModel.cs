/*
 * Supplies the time frame, range and algorithm choices for the correlation settings, and narrows
 * the selectable ranges to a window that fits each time frame. Lookups by Period map stored
 * settings back to the matching list items, and GetRanges filters AvailableRange through the
 * per-time-frame limits table. The limits table has an entry for each of the seven items in
 * AvailableTFs.
 */
namespace CorrelationMatrixPanel
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;
    using System.Linq;

    /// <summary>
    /// CorrelationParams ViewModel class.
    /// </summary>
    internal sealed partial class CorrelationParamsViewModel
    {
        /// <summary>
        /// Inclusive minimum and maximum range per time frame. Keys are TimeFrameItem instances,
        /// which do not override equality, so lookups must pass the shared static items.
        /// </summary>
        private readonly Dictionary<TimeFrameItem, RangeLimits<RangeItem>> rangeLimits = new Dictionary<TimeFrameItem, RangeLimits<RangeItem>>()
        {
            { TimeFrameItem.OneSecond, new RangeLimits<RangeItem>(RangeItem.ThirtySeconds, RangeItem.ThreeDays) },
            { TimeFrameItem.FiveSeconds, new RangeLimits<RangeItem>(RangeItem.OneMinute, RangeItem.SixDays) },
            { TimeFrameItem.FifteenSeconds, new RangeLimits<RangeItem>(RangeItem.OneMinute, RangeItem.OneMonth) },
            { TimeFrameItem.ThirtySeconds, new RangeLimits<RangeItem>(RangeItem.TwoMinutes, RangeItem.OneMonth) },
            { TimeFrameItem.OneMinute, new RangeLimits<RangeItem>(RangeItem.FourMinutes, RangeItem.ThreeMonths) },
            { TimeFrameItem.FourMinutes, new RangeLimits<RangeItem>(RangeItem.OneHour, RangeItem.FiveMonths) },
            { TimeFrameItem.OneHour, new RangeLimits<RangeItem>(RangeItem.FiveHours, RangeItem.FiveMonths) }
        };

        /// <summary>
        /// Return Available TimeFrames
        /// </summary>
        public List<TimeFrameItem> AvailableTFs { get; private set; } = new List<TimeFrameItem>()
        {
            TimeFrameItem.OneSecond, TimeFrameItem.FiveSeconds, TimeFrameItem.FifteenSeconds, TimeFrameItem.ThirtySeconds, TimeFrameItem.OneMinute, TimeFrameItem.FourMinutes, TimeFrameItem.OneHour
        };

        /// <summary>
        /// Return Available Range
        /// </summary>
        public List<RangeItem> AvailableRange { get; private set; } = new List<RangeItem>()
        {
            RangeItem.ThirtySeconds, RangeItem.OneMinute, RangeItem.TwoMinutes, RangeItem.FourMinutes, RangeItem.SixMinutes, RangeItem.TwelveMinutes,
            RangeItem.OneHour, RangeItem.ThreeHours, RangeItem.FiveHours, RangeItem.TenHours, RangeItem.TwentyHours, RangeItem.OneDay,
            RangeItem.ThreeDays, RangeItem.SixDays, RangeItem.OneMonth, RangeItem.ThreeMonths, RangeItem.FiveMonths
        };

        /// <summary>
        /// Return Available Algorithms
        /// </summary>
        public List<AlgorithmItem> AvailableAlgorithms { get; private set; } = new List<AlgorithmItem>()
        {
            AlgorithmItem.Correlation, AlgorithmItem.RSquare
        };

        /// <summary>
        /// Matches by Period.CompareTo; when no item matches, FirstOrDefault returns the type's
        /// default value.
        /// </summary>
        internal RangeItem GetRange(Period period)
        {
            return this.AvailableRange.FirstOrDefault(item => item.Value.CompareTo(period) == 0);
        }

        /// <summary>
        /// Returns null when no time frame has an equal Period, since TimeFrameItem is a class.
        /// </summary>
        internal TimeFrameItem GetTimeFrame(Period period)
        {
            return this.AvailableTFs.FirstOrDefault(item => item.Value.CompareTo(period) == 0);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a time frame not in the table.
        /// Bounds are compared by tick count and both ends are inclusive, and the result keeps
        /// AvailableRange's order. For OneMinute the limits are FourMinutes and ThreeMonths, giving
        /// thirteen items from FourMinutes through ThreeMonths.
        /// </summary>
        internal IEnumerable<RangeItem> GetRanges(TimeFrameItem timeFrame)
        {
            var limits = this.rangeLimits[timeFrame];
            var result = new List<RangeItem>();
            foreach (var range in this.AvailableRange)
            {
                if (range.Value.Ticks >= limits.MinRange.Value.Ticks)
                    if (range.Value.Ticks <= limits.MaxRange.Value.Ticks)
                        result.Add(range);
            }
            return result;
        }
    }
}
