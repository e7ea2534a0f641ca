// Stand-in for the trading platform's API: an account that the user picks as the left side of an alert's expression.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands
{
    public partial class AccountOperand : CustomOperand
    {
        public AccountOperand(Account account, string title)
            : base(nameof(AccountOperand), ExpressionOperandDataType.Number, ExpressionOperandSide.Left, new SettingItemAccount(nameof(AccountOperand), account)) => this.Title = title;
    }
}
