// Stand-in for the trading platform's API: a request to generate a report.

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportRequestParameters : RequestParameters
    {
        public ReportType ReportType { get; set; }
    }
}
