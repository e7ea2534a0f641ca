// Stand-in for the trading platform's API: the handler of a relation: applies it to the dependent setting; true when it holds.
namespace TradingPlatform.BusinessLayer
{
    public delegate bool SettingItemRelationDelegate(SettingItemRelationParameters parameters);
}
