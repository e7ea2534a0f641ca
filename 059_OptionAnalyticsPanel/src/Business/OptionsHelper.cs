using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    internal static class OptionsHelper
    {
        /// <summary>
        /// A paper leg's side follows the sign of its quantity: a negative quantity sells.
        /// </summary>
        internal static Side GetSideByQuantity(double quantity) => quantity < 0 ? Side.Sell : Side.Buy;

        /// <summary>
        /// A total of quantities as the positions table shows it: as many decimals as it has.
        /// </summary>
        internal static string FormatVolume(double value) => value.FormatPriceWithMaxPrecision();
    }
}
