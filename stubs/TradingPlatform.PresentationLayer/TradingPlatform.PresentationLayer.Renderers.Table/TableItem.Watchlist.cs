// Stand-in for the trading platform's API: a table item is the current symbol's holder (its CurrentSymbol), and says
// whether its unique id is its data object's.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem : ICurrentSymbol
    {
        public bool UseUniqueIdFromDataObject { get; set; } = true;
    }
}
