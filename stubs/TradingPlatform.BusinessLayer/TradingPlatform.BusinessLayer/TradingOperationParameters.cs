// Stand-in for the trading platform's API: what a trading operation is checked for: the symbol and the account.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradingOperationParameters
    {
        public Symbol Symbol { get; set; }

        public Account Account { get; set; }
    }
}
