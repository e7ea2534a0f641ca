// Stand-in for the trading platform's API: the kind of value that a condition's operand stands for.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public enum ConditionOperandBaseType
    {
        STRING,
        SYMBOL,
        ACCOUNT,
        CUSTOM_SELECT,
    }
}
