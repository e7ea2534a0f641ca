// Stand-in for the trading platform's API: a date setting's place among the settings and how its picker shows it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemDateTime
    {
        public SettingItemDateTime(string name, DateTime value, int sortIndex)
            : this(name, value) => this.SortIndex = sortIndex;

        public DatePickerFormat Format { get; set; }
    }
}
