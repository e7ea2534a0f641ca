using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator.AccountInfo
{
    /// <summary>
    /// The emulated state of one account: its balance (margin accounts) or its asset balances
    /// (crypto accounts), changed by fills and fees.
    /// </summary>
    public sealed class AccountInfoCalculator
    {
        private readonly object sync = new object();
        private readonly MessageAccount account;
        private readonly Dictionary<string, MessageCryptoAssetBalances> assetBalances;

        public AccountInfoCalculator(MessageAccount account, IEnumerable<MessageCryptoAssetBalances> assetBalances)
        {
            this.account = account;
            this.Balance = account.Balance;
            this.assetBalances = assetBalances.Where(b => b.AccountId == account.AccountId).ToDictionary(b => b.AssetId, b => b);
        }

        public string AccountId => this.account.AccountId;

        public string AssetId => this.account.AssetId;

        /// <summary>
        /// A crypto account trades from its asset balances and holds no positions.
        /// </summary>
        public bool IsCrypto => this.account is MessageCryptoAccount;

        public double Balance { get; private set; }

        /// <summary>
        /// Adds amount (negative to take) to the account's balance.
        /// </summary>
        public void ChangeBalance(double amount)
        {
            lock (this.sync)
                this.Balance += amount;
        }

        /// <summary>
        /// Adds amount (negative to take) to the account's balance of an asset.
        /// </summary>
        public void ChangeAssetBalance(string assetId, double amount)
        {
            if (assetId == null)
                return;
            lock (this.sync)
            {
                if (!this.assetBalances.TryGetValue(assetId, out var balance))
                    this.assetBalances[assetId] = balance = new MessageCryptoAssetBalances { AccountId = this.AccountId, AssetId = assetId };
                balance.TotalBalance += amount;
                balance.AvailableBalance += amount;
            }
        }

        public double GetAssetBalance(string assetId)
        {
            lock (this.sync)
                return assetId != null && this.assetBalances.TryGetValue(assetId, out var balance) ? balance.AvailableBalance : 0;
        }

        /// <summary>
        /// The account's current state as new messages: the account, then its asset balances.
        /// </summary>
        public IEnumerable<Message> GenerateNewAccountMsg()
        {
            lock (this.sync)
            {
                var message = this.IsCrypto ? new MessageCryptoAccount() : new MessageAccount();
                message.AccountId = this.account.AccountId;
                message.AccountName = this.account.AccountName;
                message.AssetId = this.account.AssetId;
                message.Balance = this.Balance;
                message.AccountAdditionalInfo = this.account.AccountAdditionalInfo?.ToList() ?? new();
                var messages = new List<Message> { message };
                messages.AddRange(this.assetBalances.Values.Select(b => new MessageCryptoAssetBalances
                {
                    AccountId = b.AccountId,
                    AssetId = b.AssetId,
                    TotalBalance = b.TotalBalance,
                    AvailableBalance = b.AvailableBalance,
                    ReservedBalance = b.ReservedBalance,
                }));
                return messages;
            }
        }
    }
}
