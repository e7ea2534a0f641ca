// Stand-in for the trading platform's API: the account's id at its provider (the broker's id where none is set).
namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageAccount
    {
        private string providerAccountId;

        public string ProviderAccountId { get => this.providerAccountId ?? this.AccountId; set => this.providerAccountId = value; }
    }
}
