// Stand-in for the trading platform's API: a crypto account's asset balances, updated by its connection's messages.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class CryptoAccount
    {
        private readonly Dictionary<string, CryptoAssetBalances> balances = new Dictionary<string, CryptoAssetBalances>();

        public IList<CryptoAssetBalances> Balances
        {
            get
            {
                lock (this.balances)
                    return this.balances.Values.ToList();
            }
        }

        /// <summary>Raised when an asset's balance is added or changed.</summary>
        public event EventHandler<CryptoAccountEventArgs> BalanceUpdated;

        internal void UpdateBalances(MessageCryptoAssetBalances message)
        {
            CryptoAssetBalances balance;
            var reason = AccountBalanceEventReason.Update;
            lock (this.balances)
            {
                if (!this.balances.TryGetValue(message.AssetId ?? string.Empty, out balance))
                {
                    this.balances.Add(message.AssetId ?? string.Empty, balance = new CryptoAssetBalances(this));
                    reason = AccountBalanceEventReason.Time;
                }
                balance.Update(message);
            }
            this.BalanceUpdated?.Invoke(this, new CryptoAccountEventArgs(balance, reason));
        }
    }
}
