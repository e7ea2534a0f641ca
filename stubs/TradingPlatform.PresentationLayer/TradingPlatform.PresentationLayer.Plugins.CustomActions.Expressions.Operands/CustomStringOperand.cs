// Stand-in for the trading platform's API: a text that the user enters in an alert's expression.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class CustomStringOperand : CustomOperand
    {
        public CustomStringOperand(string value)
            : base(nameof(CustomStringOperand), ExpressionOperandDataType.String, ExpressionOperandSide.Both, new SettingItemString(nameof(CustomStringOperand), value))
        {
        }
    }
}
