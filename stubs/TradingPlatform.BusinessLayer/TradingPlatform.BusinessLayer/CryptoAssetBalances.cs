// Stand-in for the trading platform's API: the balance of one asset on a crypto account, as its connection reports it.
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAssetBalances
    {
        internal CryptoAssetBalances(CryptoAccount account) => this.Account = account;

        public CryptoAccount Account { get; }
        public Connection Connection => this.Account.Connection;
        public string AssetId { get; private set; }
        public Asset Asset => this.Connection.Assets.FirstOrDefault(a => a.Id == this.AssetId);
        public double TotalBalance { get; private set; }
        public double AvailableBalance { get; private set; }
        public double ReservedBalance { get; private set; }
        public double Debt { get; private set; }
        public double Equity { get; private set; }
        public double EquityInBTC { get; private set; }
        public double TotalInBTC { get; private set; }
        public double TotalInUSD { get; private set; }

        internal void Update(MessageCryptoAssetBalances message)
        {
            this.AssetId = message.AssetId;
            this.TotalBalance = message.TotalBalance;
            this.AvailableBalance = message.AvailableBalance;
            this.ReservedBalance = message.ReservedBalance;
            this.Debt = message.Debt;
            this.Equity = message.Equity;
            this.EquityInBTC = message.EquityInBTC;
            this.TotalInBTC = message.TotalInBTC;
            this.TotalInUSD = message.TotalInUSD;
        }
    }
}
