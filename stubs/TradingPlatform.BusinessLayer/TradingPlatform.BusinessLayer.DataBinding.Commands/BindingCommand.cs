// Stand-in for the trading platform's API: a command bound to a view (a button runs it with itself as the parameter).
using System;
using System.Windows.Input;

namespace TradingPlatform.BusinessLayer.DataBinding.Commands
{
    public partial class BindingCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public BindingCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => this.canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter)
        {
            if (this.CanExecute(parameter))
                this.execute?.Invoke(parameter);
        }

        public void RaiseCanExecuteChanged() => this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
