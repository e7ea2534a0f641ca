// Stand-in for the trading platform's API: a key that tells a symbol apart from every other (its id on its connection).
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public string GetCacheKey() => $"{this.ConnectionId}|{this.Id}";
    }
}
