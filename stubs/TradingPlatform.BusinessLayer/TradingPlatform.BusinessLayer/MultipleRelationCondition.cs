// Stand-in for the trading platform's API: how a relation on several parent items combines them.
namespace TradingPlatform.BusinessLayer
{
    public enum MultipleRelationCondition
    {
        Or,
        And,
        AND = And,
    }
}
