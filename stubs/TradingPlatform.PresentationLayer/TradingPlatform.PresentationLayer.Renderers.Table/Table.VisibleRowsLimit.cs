// Stand-in for the trading platform's API: whether the rows limit counts only the rows that the filter shows (this
// table keeps every row it is given and has no filter of its own, so the limit counts all its rows either way).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class Table
    {
        public bool UseVisibleRowsForRowsLimit { get; set; } = true;
    }
}
