// Stand-in for the trading platform's API: the balance calculator that an order type makes for a symbol and account
// (none unless the connection gives one).
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public Func<Symbol, Account, IBalanceCalculator> BalanceCalculatorFactory { get; set; }
    }
}
