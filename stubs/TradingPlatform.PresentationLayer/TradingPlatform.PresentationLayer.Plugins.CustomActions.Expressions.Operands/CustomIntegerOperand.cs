// Stand-in for the trading platform's API: a whole number that the user enters in an alert's expression.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class CustomIntegerOperand : CustomOperand
    {
        public CustomIntegerOperand(int value = 0)
            : base(nameof(CustomIntegerOperand), ExpressionOperandDataType.Number, ExpressionOperandSide.Both, new SettingItemInteger(nameof(CustomIntegerOperand), value))
        {
        }
    }
}
