// Stand-in for the trading platform's API: an operand handed to the screen that edits its further settings, with what
// to call when they change.
using System;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions
{
    public partial class ExpressionOperandSettingWrapper
    {
        public ExpressionOperandSettingWrapper(IExpressionOperand operand, Action<IExpressionOperand> changed)
        {
            this.Operand = operand;
            this.Changed = changed;
        }

        public IExpressionOperand Operand { get; }
        public Action<IExpressionOperand> Changed { get; }
    }
}
