// Stand-in for the trading platform's API: a trading account of a connection.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        internal Account(Connection connection, string id)
        {
            this.Connection = connection;
            this.Id = id;
        }

        public Connection Connection { get; }
        public string ConnectionId => this.Connection.Id;
        public string Id { get; }
        public string Name { get; private set; }
        public double Balance { get; private set; }
        public string AssetId { get; private set; }
        public AdditionalInfoCollection AdditionalInfo { get; private set; }

        internal void Update(MessageAccount message)
        {
            this.Name = message.AccountName;
            this.Balance = message.Balance;
            this.AssetId = message.AssetId;
            this.AdditionalInfo = message.AccountAdditionalInfo == null ? null : new AdditionalInfoCollection(message.AccountAdditionalInfo);
            this.Updated?.Invoke(this);
        }

        public override string ToString() => this.Name;
    }
}
