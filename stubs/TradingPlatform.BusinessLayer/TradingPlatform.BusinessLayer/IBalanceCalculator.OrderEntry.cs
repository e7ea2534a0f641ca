// Stand-in for the trading platform's API: what an order entry also tells a balance calculator: the setting that
// defines the order's quantity, how quantities are shown, the timer's ticks, and that it is done with it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IBalanceCalculator : IDisposable
    {
        string QuantityDefiningSettingName { get; set; }

        bool DisplayQuantityInLots { get; set; }

        void OnTimerTick();
    }
}
