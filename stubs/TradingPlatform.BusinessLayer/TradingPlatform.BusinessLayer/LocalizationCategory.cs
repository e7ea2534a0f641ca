// Stand-in for the trading platform's API: the groups that localized texts are looked up in; each gives its own name.
namespace TradingPlatform.BusinessLayer
{
    public static partial class LocalizationCategory
    {
        public const string Common = nameof(Common);
    }
}
