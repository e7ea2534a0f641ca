namespace CorrelationMatrixPanel
{
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;

    /// <summary>The names under which the panel (its ListAvailableItems) asks for time frames and ranges.</summary>
    internal sealed partial class CorrelationParamsViewModel
    {
        internal TimeFrameItem GetAvailableTFByPeriod(Period period) => this.GetTimeFrame(period);

        internal RangeItem GetAvailableRangeByPeriod(Period period) => this.GetRange(period);

        internal IEnumerable<RangeItem> GetAvailableRanges(TimeFrameItem timeFrame) => this.GetRanges(timeFrame);
    }
}
