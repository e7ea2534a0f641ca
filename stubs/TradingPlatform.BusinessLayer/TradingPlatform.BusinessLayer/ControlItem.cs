// Stand-in for the trading platform's API: the names of the rules that set what a connection's panels show.
namespace TradingPlatform.BusinessLayer
{
    public static class ControlItem
    {
        /// <summary>How many strikes an option chain shows.</summary>
        public const string StrikesToDisplay = nameof(StrikesToDisplay);
    }
}
