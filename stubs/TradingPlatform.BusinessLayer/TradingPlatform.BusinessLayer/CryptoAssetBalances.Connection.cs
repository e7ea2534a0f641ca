// Stand-in for the trading platform's API: the connection that reports a crypto balance.
namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAssetBalances
    {
        public string ConnectionId => this.Connection?.Id;
    }
}
