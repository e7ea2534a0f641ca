// Stand-in for the trading platform's API: names of the settings and licence rules that vendors and the platform share.
namespace TradingPlatform.BusinessLayer
{
    public static partial class Messages
    {
        public const string BookThreadID = "Book thread ID";
        public const string LoadLateOrdersAsInactive = "Rule.LoadLateOrdersAsInactive";
        public const string ClientDownOnLogoff = "Rule.ClientDownOnLogoff";
        public const string PositionsClosingVisualization = "Rule.PositionsClosingVisualization";
    }
}
