// Stand-in for the trading platform's API: an exchange that symbols trade on; it turns back into its message.
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Exchange : IMessageBuilder<MessageExchange>
    {
        public Exchange(string id, string exchangeName)
        {
            this.Id = id;
            this.ExchangeName = exchangeName;
        }

        public string Id { get; }

        public string ExchangeName { get; }

        public MessageExchange BuildMessage() => new MessageExchange { Id = this.Id, ExchangeName = this.ExchangeName };
    }
}
