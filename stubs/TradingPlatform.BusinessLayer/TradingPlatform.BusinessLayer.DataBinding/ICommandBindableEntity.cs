// Stand-in for the trading platform's API: a bindable entity that runs a command (a button's action).
using System.Windows.Input;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public interface ICommandBindableEntity : IBindableEntity
    {
        ICommand Command { get; }
    }
}
