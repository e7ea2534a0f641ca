// Stand-in for the trading platform's API: a column of a report.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportColumn
    {
        public string Name { get; set; }
        public ComparingType Type { get; set; }
    }
}
