// Stand-in for the trading platform's API: running an entity's own command when it can run.
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.BusinessLayer.DataBinding.Extensions
{
    public static partial class CommandExtensions
    {
        public static bool TryExecuteCommand(this ICommandBindableEntity entity, object parameter) => entity.TryExecuteCommand(entity.Command, parameter);
    }
}
