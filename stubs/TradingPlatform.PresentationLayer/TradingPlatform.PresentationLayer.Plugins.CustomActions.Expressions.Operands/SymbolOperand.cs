// Stand-in for the trading platform's API: a symbol that the user picks as the left side of an alert's expression.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class SymbolOperand : CustomOperand
    {
        public SymbolOperand(Symbol symbol, string title)
            : base(nameof(SymbolOperand), ExpressionOperandDataType.Number, ExpressionOperandSide.Left, new SettingItemSymbol(nameof(SymbolOperand), symbol)) => this.Title = title;
    }
}
