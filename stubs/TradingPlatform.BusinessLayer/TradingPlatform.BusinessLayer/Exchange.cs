// Stand-in for the trading platform's API: an exchange of a connection.
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public class Exchange : IMessageBuilder<MessageExchange>
    {
        internal Exchange(MessageExchange message)
        {
            this.Id = message.Id;
            this.ExchangeName = message.ExchangeName;
        }

        public string Id { get; }
        public string ExchangeName { get; }

        public MessageExchange BuildMessage() => new MessageExchange { Id = this.Id, ExchangeName = this.ExchangeName };
    }
}
