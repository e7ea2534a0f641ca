// Stand-in for the trading platform's API: the platform's licence keys; a key's rule is described by the key itself (the
// stand-in has no rule texts).
namespace TradingPlatform.BusinessLayer.Licence
{
    public static partial class CoreLicenceKeys
    {
        public static string GetRuleDescription(string licenceKey) => licenceKey;
    }
}
