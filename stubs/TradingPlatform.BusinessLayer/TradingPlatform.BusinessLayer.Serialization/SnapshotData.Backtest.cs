// Stand-in for the trading platform's API: a backtest's snapshot also holds its open positions and orders; the backtest result connection reads its parts under these names.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class SnapshotData
    {
        public List<MessageOpenPosition> PositionMessages { get; set; } = new List<MessageOpenPosition>();
        public List<MessageOpenOrder> OpenOrdersMessages { get; set; } = new List<MessageOpenOrder>();

        public ICollection<MessageExchange> ExchangeMessages { get => this.Exchanges; set => this.Exchanges = value; }
        public ICollection<MessageAsset> AssetsMessages { get => this.Assets; set => this.Assets = value; }

        /// <summary>The crypto accounts among the snapshot's accounts.</summary>
        public List<MessageCryptoAccount> CryptoAccounts => this.AccountMessages.OfType<MessageCryptoAccount>().ToList();
    }
}
