// Stand-in for the trading platform's API: the editor of a setting that runs a command runs the setting's command.
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemViewController : ICommandBindableEntity
    {
        public ICommand Command => (this.SettingItem as ICommandBindableEntity)?.Command;
    }
}
