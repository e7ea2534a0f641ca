// Stand-in for the trading platform's API: the report types that a connection's vendor offers.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionBusinessObjects
    {
        public IList<ReportType> ReportTypes => (this.connection.Vendor?.GetReportsMetaData(CancellationToken.None) ?? new List<Integration.MessageReportType>())
            .Select(r => new ReportType { Id = r.Id, Name = r.Name, Settings = r.Parameters, ConnectionId = this.connection.Id }).ToList();
    }
}
