// Stand-in for the trading platform's API: the crypto asset balances that a vendor serves when connected.
using System.Collections.Generic;
using System.Threading;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class Vendor
    {
        public virtual IList<MessageCryptoAssetBalances> GetCryptoAssetBalances(CancellationToken token) => new List<MessageCryptoAssetBalances>();
    }
}
