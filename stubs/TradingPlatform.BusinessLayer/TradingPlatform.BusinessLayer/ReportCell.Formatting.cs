// Stand-in for the trading platform's API: a report cell's text (its label) and how its value is to be written.
namespace TradingPlatform.BusinessLayer
{
    public partial class ReportCell
    {
        public IFormattingDescription formattingDescription;

        public string Label => this.FormattedValue;
    }
}
