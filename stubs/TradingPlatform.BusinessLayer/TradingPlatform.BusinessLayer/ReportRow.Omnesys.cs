// Stand-in for the trading platform's API: a report cell shown as its value.
namespace TradingPlatform.BusinessLayer
{
    public partial class ReportRow
    {
        public void AddCell(object value) => this.AddCell(value, null);
    }
}
