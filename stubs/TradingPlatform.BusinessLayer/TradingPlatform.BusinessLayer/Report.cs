// Stand-in for the trading platform's API: a generated report: columns and rows.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class Report
    {
        public List<ReportColumn> Columns { get; } = new List<ReportColumn>();
        public List<ReportRow> Rows { get; set; } = new List<ReportRow>();

        public void AddColumn(string name, ComparingType type) => this.Columns.Add(new ReportColumn { Name = name, Type = type });
    }
}
