// Stand-in for the trading platform's API: a symbol's assets, exchange, underlier, option serie and sessions, found from its message on its connection; it turns back into its messages.
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol : IMessageBuilder<MessageSymbol>, IMessageBuilder<DayBar>
    {
        private MessageSymbol message;

        public virtual Asset QuotingCurrency => this.Connection.Assets.FirstOrDefault(a => a.Id == this.QuotingCurrencyAssetID);

        public virtual Asset Product => this.Connection.Assets.FirstOrDefault(a => a.Id == this.message?.ProductAssetId);

        public Exchange Exchange => this.Connection.Exchanges.FirstOrDefault(e => e.Id == this.ExchangeId);


        public OptionSerie OptionSerie => this.message?.OptionSerieId == null ? null
            : new OptionSerie(new MessageOptionSerie { Id = this.message.OptionSerieId, Name = this.message.OptionSerieId, UnderlierId = this.UnderlierId, ExpirationDate = this.ExpirationDate });

        public VolumeAnalysisMetadata VolumeAnalysisMetadata { get; set; } = new VolumeAnalysisMetadata();

        /// <summary>
        /// The custom sessions container that the symbol's message names, or null.
        /// </summary>
        public ISessionsContainer FindSessionsContainer() => Core.Instance.CustomSessions.FirstOrDefault(c => c.Id == this.message?.SessionsContainerId);

        public GetSymbolRequestParameters CreateInfo() => new GetSymbolRequestParameters { ConnectionId = this.ConnectionId, SymbolId = this.Id };

        MessageSymbol IMessageBuilder<MessageSymbol>.BuildMessage() => this.message != null ? new MessageSymbol(this.message) : new MessageSymbol(this.Id) { Name = this.Name };

        DayBar IMessageBuilder<DayBar>.BuildMessage() => new DayBar(this.Id, this.QuoteDateTime)
        {
            Open = this.Open,
            High = this.High,
            Low = this.Low,
            Change = this.Change,
            ChangePercentage = this.ChangePercentage,
            Volume = this.Volume,
        };
    }
}
