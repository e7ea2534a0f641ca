// Stand-in for the trading platform's API: the names of the localization's sources (whose keys a text is looked up by).
namespace TradingPlatform.BusinessLayer
{
    public static partial class SourceLocaleNames
    {
        public const string ZORRO = nameof(ZORRO);
    }
}
