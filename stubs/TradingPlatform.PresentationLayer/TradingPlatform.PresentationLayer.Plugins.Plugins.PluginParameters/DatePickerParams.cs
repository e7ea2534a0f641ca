// Stand-in for the trading platform's API: what a panel hands the date-range picker: the range it edits, the preset
// ranges it offers, its format, and the callback that gets the picked range.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters
{
    public partial class DatePickerParams
    {
        public Action<DatePickerParams> Callback { get; set; }

        public DatePickerPluginFormat Format { get; set; }

        public DateTimeRange RangeSelector { get; set; }

        public Dictionary<string, DateTimeRange> Ranges { get; set; } = new Dictionary<string, DateTimeRange>();
    }
}
