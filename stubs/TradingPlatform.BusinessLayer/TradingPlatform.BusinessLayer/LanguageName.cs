// Stand-in for the trading platform's API: the languages that a text can be asked in, whatever the user's language.
namespace TradingPlatform.BusinessLayer
{
    public enum LanguageName
    {
        EN,
    }
}
