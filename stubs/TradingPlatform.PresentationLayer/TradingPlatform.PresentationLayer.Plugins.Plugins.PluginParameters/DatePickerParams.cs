// Stand-in for the trading platform's API: what a date-range picker is opened with (the range it starts from, the
// predefined ranges it offers, what it lets the user pick) and whom it hands the picked range.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters
{
    public partial class DatePickerParams
    {
        public DateTimeRange RangeSelector { get; set; }
        public Dictionary<string, DateTimeRange> Ranges { get; set; }
        public DatePickerPluginFormat Format { get; set; }
        public Action<DatePickerParams> Callback { get; set; }
    }
}
