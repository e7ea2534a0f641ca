// Stand-in for the trading platform's API: the ids of the scalper's ladder columns (each its own name).
namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public static class Column_Id
    {
        public const string Scalper_TradeData = nameof(Scalper_TradeData);
        public const string Scalper_BidSize = nameof(Scalper_BidSize);
        public const string Scalper_AskSize = nameof(Scalper_AskSize);
    }
}
