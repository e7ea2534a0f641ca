// Stand-in for the trading platform's API: a new alert monitor's parameters (one condition: a number greater than a
// number, a message and a sound action), and the converter of a monitor type's conditions to its screen's settings.
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc.AlertMonitorSettingsConverters;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc
{
    public partial class AlertMonitorFactory
    {
        public static AlertMonitorFactory Instance { get; } = new AlertMonitorFactory();

        public AlertMonitorParameters CreateDefaultAlertMonitorParameters(AlertMonitorType type)
        {
            var list = new ExpressionList();
            list.Expressions.Add(new BinaryExpression(new CustomDoubleOperand(), ExpressionOperandCondition.Greater, new CustomDoubleOperand()));
            var container = new ExpressionContainer();
            container.ExpressionLists.Add(list);
            return new AlertMonitorParameters
            {
                AlertMonitorType = type,
                ExpressionContainer = container,
                Actions = new[] { new ActionWrapper(MessageCustomAction.DefaultSettings), new ActionWrapper(SoundCustomAction.DefaultSettingsForAlert) },
            };
        }

        public IAlertMonitorSettingsConverter CreateConverter(AlertMonitorType type) => new SingleExpressionSettingsConverter();
    }
}
