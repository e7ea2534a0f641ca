// Stand-in for the trading platform's API: a cell of a report row.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportCell
    {
        public object Value { get; set; }
        public string FormattedValue { get; set; }
    }
}
