// Stand-in for the trading platform's API: what an order type offers to work out an order's quantity from another of
// its settings (an amount of money, a share of the balance); an order entry tells it of the order's settings.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IBalanceCalculator : IDisposable
    {
        string QuantityDefiningSettingName { get; set; }

        bool DisplayQuantityInLots { get; set; }

        void Populate(SettingItem[] settings, OrderRequestParameters parameters);

        void OnOrderSettingChanged(string settingName, OrderRequestParameters parameters);

        void OnTimerTick();
    }
}
