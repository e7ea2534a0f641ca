// Stand-in for the trading platform's API: the comparisons that an alert's expression offers for a data type, and an
// operand's main settings (the ones shown in the expression's row).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc
{
    public partial class AlertMonitorExpressionModelFactory
    {
        public static AlertMonitorExpressionModelFactory Instance { get; } = new AlertMonitorExpressionModelFactory();

        public IEnumerable<ExpressionOperandCondition> GetAvailableConditions(ExpressionOperandDataType dataType) => dataType switch
        {
            ExpressionOperandDataType.String => new[] { ExpressionOperandCondition.Equal, ExpressionOperandCondition.NotEqual, ExpressionOperandCondition.Contains, ExpressionOperandCondition.NotContains },
            ExpressionOperandDataType.DateTime => new[] { ExpressionOperandCondition.Greater, ExpressionOperandCondition.GreaterOrEqual, ExpressionOperandCondition.Less, ExpressionOperandCondition.LessOrEqual, ExpressionOperandCondition.Equal, ExpressionOperandCondition.NotEqual },
            _ => new[]
            {
                ExpressionOperandCondition.Greater, ExpressionOperandCondition.GreaterOrEqual, ExpressionOperandCondition.Less, ExpressionOperandCondition.LessOrEqual,
                ExpressionOperandCondition.Equal, ExpressionOperandCondition.NotEqual, ExpressionOperandCondition.Cross, ExpressionOperandCondition.CrossAbove, ExpressionOperandCondition.CrossBelow,
            },
        };

        public IList<SettingItem> GetMainSettings(IExpressionOperand operand) => operand.Settings;
    }
}
