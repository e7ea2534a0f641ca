// Stand-in for the trading platform's API: what an order type's balance calculator does with an order's settings (fills
// in the quantity that the account's balance allows).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IBalanceCalculator
    {
        double? CurrentFillPrice { get; set; }

        void Populate(SettingItem[] settings, OrderRequestParameters parameters);

        void OnOrderSettingChanged(string settingName, OrderRequestParameters parameters);
    }
}
