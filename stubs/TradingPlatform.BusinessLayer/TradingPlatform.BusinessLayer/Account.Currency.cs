// Stand-in for the trading platform's API: the asset that an account's balance is counted in.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public Asset AccountCurrency => this.Connection.Assets.FirstOrDefault(a => a.Id == this.AssetId);
    }
}
