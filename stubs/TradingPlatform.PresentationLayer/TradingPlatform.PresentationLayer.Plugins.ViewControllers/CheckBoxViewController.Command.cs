// Stand-in for the trading platform's API: a check box's bound command, run with the check box as its parameter when
// the user changes the mark (after the mark is set).
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class CheckBoxViewController
    {
        private ICommand command;

        [Bindable("command")]
        public ICommand Command
        {
            get => this.command;
            set
            {
                if (this.command == null && value != null)
                    this.BindedObject.AddEventHandler(this.ValueId, JavaScriptEvent.Change, (_, _) => this.command?.Execute(this), true);
                this.command = value;
            }
        }
    }
}
