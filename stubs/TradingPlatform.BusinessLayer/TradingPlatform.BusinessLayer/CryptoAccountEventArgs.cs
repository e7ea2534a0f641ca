// Stand-in for the trading platform's API: the asset balance of a crypto account that changed.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAccountEventArgs : EventArgs
    {
        public CryptoAccountEventArgs(CryptoAssetBalances balances) => this.Balances = balances;

        public CryptoAssetBalances Balances { get; }
    }
}
