// Stand-in for the trading platform's API: what a crypto balance is worth, as the vendor values it (debt, equity, and
// the total in BTC and USD).
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageCryptoAssetBalances
    {
        public double Debt { get; set; }
        public double Equity { get; set; }
        public double EquityInBTC { get; set; }
        public double TotalInBTC { get; set; }
        public double TotalInUSD { get; set; }
    }
}
