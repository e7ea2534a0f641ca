// Stand-in for the trading platform's API: a condition of a table's filter, met or not by a row.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class ConditionBase
    {
        public abstract bool IsMet(TableRow row);
    }
}
