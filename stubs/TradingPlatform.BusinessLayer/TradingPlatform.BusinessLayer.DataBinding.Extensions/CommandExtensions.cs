// Stand-in for the trading platform's API: running a bound command from a view controller when it can run.
using System.Windows.Input;

namespace TradingPlatform.BusinessLayer.DataBinding.Extensions
{
    public static partial class CommandExtensions
    {
        /// <summary>Executes <paramref name="command"/> with <paramref name="parameter"/> when it is set and can execute.</summary>
        public static bool TryExecuteCommand(this object owner, ICommand command, object parameter)
        {
            if (command == null || !command.CanExecute(parameter))
                return false;
            command.Execute(parameter);
            return true;
        }
    }
}
