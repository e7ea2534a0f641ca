// Stand-in for the trading platform's API: an aggregation as a time-frame picker handles it: a copy of it with its own
// settings, its order among others (by name, then by period), and the range of history a chart loads for it by default
// (a day back, as the host's chart loads when no range is set).
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryAggregation : ICloneable, IComparable
    {
        public virtual Period DefaultRange => Period.DAY1;

        public virtual object Clone()
        {
            var clone = (HistoryAggregation)this.MemberwiseClone();
            clone.Settings = new List<SettingItem>(this.Settings);
            return clone;
        }

        public int CompareTo(object obj)
        {
            if (obj is not HistoryAggregation other)
                return 1;
            int byName = string.CompareOrdinal(this.Name, other.Name);
            return byName != 0 ? byName : this.GetPeriod.Ticks.CompareTo(other.GetPeriod.Ticks);
        }
    }
}
