// Stand-in for the trading platform's API: the command that a settings view runs once it has applied the changes that
// waited for confirmation.
using System.Windows.Input;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemContainerViewController
    {
        public ICommand Command { get; set; }
    }
}
