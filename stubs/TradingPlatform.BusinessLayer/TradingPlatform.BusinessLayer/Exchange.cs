// Stand-in for the trading platform's API: an exchange that symbols trade on.
namespace TradingPlatform.BusinessLayer
{
    public class Exchange
    {
        public Exchange(string id, string exchangeName)
        {
            this.Id = id;
            this.ExchangeName = exchangeName;
        }

        public string Id { get; }
        public string ExchangeName { get; }
    }
}
