// Stand-in for the trading platform's API: how an account nets its positions (undefined unless its vendor sets it).
namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public NettingType NettingType { get; set; }
    }
}
