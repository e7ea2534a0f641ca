// Stand-in for the trading platform's API: a time that the user enters in an alert's expression.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class CustomDateTimeOperand : CustomOperand
    {
        public CustomDateTimeOperand(DateTime value = default)
            : base(nameof(CustomDateTimeOperand), ExpressionOperandDataType.DateTime, ExpressionOperandSide.Both, new SettingItemDateTime(nameof(CustomDateTimeOperand), value))
        {
        }
    }
}
