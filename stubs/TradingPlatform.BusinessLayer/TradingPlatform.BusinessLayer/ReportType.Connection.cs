// Stand-in for the trading platform's API: the connection whose vendor offers a report type (it generates the report);
// report types are listed in drop-downs by value.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportType : IComparable
    {
        public string ConnectionId { get; set; }

        public int CompareTo(object obj) => obj is ReportType other ? this.Id.CompareTo(other.Id) : 1;
    }
}
