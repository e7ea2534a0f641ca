// Stand-in for the trading platform's API: the localization keys that the platform's screens share; each gives its own name.
namespace TradingPlatform.BusinessLayer.Localization
{
    public static partial class CommonLocalizationKeys
    {
        public const string FIELD_MODE = nameof(FIELD_MODE);
    }
}
