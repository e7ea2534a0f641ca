// Stand-in for the trading platform's API: a new item of a condition, whose operands the editor sets.
namespace TradingPlatform.BusinessLayer.Settings.Condition
{
    public partial class ConditionItem
    {
        public ConditionItem()
        {
        }
    }
}
