// Stand-in for the trading platform's API: the names of the rules that the platform's screens ask.
namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public static class RuleID
        {
            public const string enableStopLoss = nameof(enableStopLoss);
            public const string enableTakeProfit = nameof(enableTakeProfit);
        }
    }
}
