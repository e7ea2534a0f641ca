// Stand-in for the trading platform's API: a number that the user enters in an alert's expression.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class CustomDoubleOperand : CustomOperand
    {
        public CustomDoubleOperand(double value = 0d)
            : base(nameof(CustomDoubleOperand), ExpressionOperandDataType.Number, ExpressionOperandSide.Both, new SettingItemDouble(nameof(CustomDoubleOperand), value))
        {
        }
    }
}
