// Stand-in for the trading platform's API: the names of the licence's rule items that the modules ask for (each its own
// name; no licence here holds any, see Licences.GetLicenceRuleItem).
namespace TradingPlatform.BusinessLayer
{
    public static partial class LicenceItems
    {
        public const string PriceFractionLevelHistoryAggregation = nameof(PriceFractionLevelHistoryAggregation);
        public const string RenkoHistoryAggregation = nameof(RenkoHistoryAggregation);
    }
}
