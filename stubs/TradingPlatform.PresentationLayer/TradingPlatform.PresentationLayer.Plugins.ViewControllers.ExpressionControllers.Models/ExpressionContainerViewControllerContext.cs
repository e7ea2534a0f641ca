// Stand-in for the trading platform's API: what an expression editor works with: the operands offered, the factory of
// the conditions and settings, and the builder of an expression's settings.
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Builders;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models
{
    public partial class ExpressionContainerViewControllerContext
    {
        public AlertMonitorExpressionModelFactory Factory { get; set; }
        public IList<IExpressionOperand> AvailableOperands { get; set; } = new List<IExpressionOperand>();
        public Func<IExpression, ExpressionBuilder> ExpressionBuilderFactory { get; set; }
    }
}
