// Stand-in for the trading platform's API: an option serie of a connection.
using System;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class OptionSerie : IMessageBuilder<MessageOptionSerie>
    {
        internal OptionSerie(MessageOptionSerie message) => this.message = message;

        private readonly MessageOptionSerie message;

        public string Id => this.message.Id;
        public string Name => this.message.Name;
        public DateTime ExpirationDate => this.message.ExpirationDate;

        public MessageOptionSerie BuildMessage() => new MessageOptionSerie { Id = this.Id, Name = this.Name, UnderlierId = this.message.UnderlierId, ExpirationDate = this.ExpirationDate };
    }
}
