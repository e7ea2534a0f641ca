// Stand-in for the trading platform's API: an alert monitor whose first condition compares a symbol (the left operand)
// with a number (the right operand): a price alert on that symbol at that price.
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial class PriceAlertMonitor : AlertMonitor, IPriceAlertMonitor
    {
        internal PriceAlertMonitor(AlertMonitorParameters parameters)
            : base(parameters)
        {
        }

        public Symbol CurrentSymbol => (Condition(this.ExpressionContainer)?.LeftOperand as CustomOperand)?.Value as Symbol;

        public double Price => System.Convert.ToDouble((Condition(this.ExpressionContainer)?.RightOperand as CustomOperand)?.Value ?? double.NaN);

        /// <summary>Whether the parameters make a price alert: their first condition is a symbol against a number.</summary>
        internal static bool IsPriceAlert(AlertMonitorParameters parameters) => Condition(parameters.ExpressionContainer) != null;

        private static IBinaryExpression Condition(IExpressionContainer container) =>
            container?.ExpressionLists.FirstOrDefault()?.Expressions.FirstOrDefault() is IBinaryExpression { LeftOperand: SymbolOperand, RightOperand: CustomDoubleOperand or CustomIntegerOperand } condition
                ? condition
                : null;
    }
}
