// Stand-in for the trading platform's API: how the two operands of a condition's item are compared.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public enum TableConditionType
    {
        EQUALS,
        NOT_EQUALS,
        CONTAINS,
        NOT_CONTAINS,
    }
}
