// Stand-in for the trading platform's API: a button's bound command, run with the button as its parameter on a click.
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ButtonViewController
    {
        private ICommand command;

        [Bindable("command")]
        public ICommand Command
        {
            get => this.command;
            set
            {
                if (this.command == null && value != null)
                    this.Click += (_, _) => this.command?.Execute(this);
                this.command = value;
            }
        }
    }
}
