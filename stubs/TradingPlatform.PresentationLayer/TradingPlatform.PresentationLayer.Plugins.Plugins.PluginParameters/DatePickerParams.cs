// Stand-in for the trading platform's API: what a panel gives the date-range picker: what to pick, its named presets,
// the current range (which the picker sets) and the callback that gets them back.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters
{
    public partial class DatePickerParams
    {
        public DatePickerPluginFormat Format { get; set; }

        public Dictionary<string, DateTimeRange> Ranges { get; set; } = new Dictionary<string, DateTimeRange>();

        public DateTimeRange RangeSelector { get; set; }

        public Action<DatePickerParams> Callback { get; set; }
    }
}
