// Stand-in for the trading platform's API: the conditions of an alert that must all hold.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions
{
    public partial class ExpressionList : IExpressionList
    {
        public IList<IExpression> Expressions { get; } = new List<IExpression>();
    }
}
