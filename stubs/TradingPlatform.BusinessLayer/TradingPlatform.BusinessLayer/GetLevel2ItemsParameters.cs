// Stand-in for the trading platform's API: how a book's levels of one side are taken.
namespace TradingPlatform.BusinessLayer
{
    public partial class GetLevel2ItemsParameters
    {
        public AggregateMethod AggregateMethod { get; set; }
        /// <summary>The step of BySizeUsingTickSize; NaN takes the prices as they are.</summary>
        public double CustomTickSize { get; set; } = double.NaN;
        public bool CalculateCumulative { get; set; }
        /// <summary>Levels per side, best first; 0 or less takes them all.</summary>
        public int LevelsCount { get; set; }
    }
}
