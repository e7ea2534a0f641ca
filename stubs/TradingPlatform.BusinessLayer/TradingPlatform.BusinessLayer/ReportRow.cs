// Stand-in for the trading platform's API: a row of a report.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportRow
    {
        public List<ReportCell> Cells { get; } = new List<ReportCell>();

        public void AddCell(object value, string formattedValue) => this.Cells.Add(new ReportCell { Value = value, FormattedValue = formattedValue ?? value?.ToString() });
    }
}
