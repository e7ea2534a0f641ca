// Stand-in for the trading platform's API: the command that a menu item runs, with its CommandParameter, when it is clicked.
using System.Windows.Input;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeMenuItem
    {
        public ICommand Command { get; set; }
    }
}
