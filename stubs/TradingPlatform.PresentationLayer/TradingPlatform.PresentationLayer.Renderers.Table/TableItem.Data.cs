// Stand-in for the trading platform's API: the object that a table item shows, and the symbol and account that it hands
// to linked panels.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        public object DataObject { get; set; }

        public virtual Symbol CurrentSymbol { get; set; }

        public virtual Account CurrentAccount { get; set; }
    }
}
