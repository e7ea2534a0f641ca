// Stand-in for the trading platform's API: told when bars are added to a chart's series (the stand-in chart loads its
// history whole, in a new series, so it has none to tell).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public delegate void CashItemHistoryExpandedHandler(CashItem cashItem, int startIndex, int count);

    public partial class CashItem
    {
#pragma warning disable CS0067
        public event CashItemHistoryExpandedHandler HistoryExpanded;
#pragma warning restore CS0067
    }
}
