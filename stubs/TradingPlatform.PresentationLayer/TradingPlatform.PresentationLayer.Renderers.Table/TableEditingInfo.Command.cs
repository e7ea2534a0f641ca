// Stand-in for the trading platform's API: the command that a cell's button runs (given a TableCommandParameters).
using System.Windows.Input;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableEditingInfo
    {
        public ICommand command { get; set; }
    }
}
