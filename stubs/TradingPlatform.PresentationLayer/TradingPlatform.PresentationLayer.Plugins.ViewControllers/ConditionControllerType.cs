// Stand-in for the trading platform's API: the place of a condition group in its list (the first is IF, the others
// OR), or a group shown as a plain condition.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public enum ConditionControllerType
    {
        IF,
        OR,
        Condition,
    }
}
