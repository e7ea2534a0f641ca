// Stand-in for the trading platform's API: how a book is taken (both sides).
namespace TradingPlatform.BusinessLayer
{
    public partial class GetDepthOfMarketParameters
    {
        public GetLevel2ItemsParameters GetLevel2ItemsParameters { get; set; } = new GetLevel2ItemsParameters();
        public bool CalculateImbalancePercent { get; set; }
    }
}
