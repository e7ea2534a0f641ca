// Stand-in for the trading platform's API: the balance calculator that an order type offers for a symbol and an account
// (none here: no order type of the stand-in has one).
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public Func<Symbol, Account, IBalanceCalculator> BalanceCalculatorFactory { get; protected set; }
    }
}
