// Stand-in for the trading platform's API: a snapshot of a trading environment (symbols, day bars, assets, exchanges, accounts, balances, option series, sessions) that an emulator connection serves.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer.Serialization
{
    public partial class SnapshotData
    {
        public List<MessageSymbol> SymbolMessages { get; set; } = new List<MessageSymbol>();
        public ICollection<MessageAsset> Assets { get; set; } = new List<MessageAsset>();
        public ICollection<MessageExchange> Exchanges { get; set; } = new List<MessageExchange>();
        public List<DayBar> DayBars { get; set; } = new List<DayBar>();

        /// <summary>
        /// Margin accounts and crypto accounts together.
        /// </summary>
        public List<MessageAccount> AccountMessages { get; set; } = new List<MessageAccount>();
        public ICollection<MessageCryptoAssetBalances> AssetBalances { get; set; } = new List<MessageCryptoAssetBalances>();
        public List<MessageOptionSerie> OptionSeries { get; set; } = new List<MessageOptionSerie>();
        public ICollection<MessageSessionsContainer> SessionsContainers { get; set; } = new List<MessageSessionsContainer>();

        /// <summary>
        /// The symbols and day bars under the unique ids of the items they were chosen for.
        /// </summary>
        public Dictionary<string, MessageSymbol> SymbolMessageByUid { get; set; } = new Dictionary<string, MessageSymbol>();
        public Dictionary<string, DayBar> DayBarsByUid { get; set; } = new Dictionary<string, DayBar>();

        public static SnapshotData Create(List<MessageSymbol> symbols, ICollection<MessageAsset> assets, ICollection<MessageExchange> exchanges, List<DayBar> dayBars,
            List<MessageAccount> accounts, List<MessageCryptoAccount> cryptoAccounts, ICollection<MessageCryptoAssetBalances> assetBalances, List<MessageOptionSerie> optionSeries,
            ICollection<MessageSessionsContainer> sessionsContainers, Dictionary<string, MessageSymbol> symbolMessageByUid, Dictionary<string, DayBar> dayBarsByUid) => new SnapshotData
        {
            SymbolMessages = symbols,
            Assets = assets,
            Exchanges = exchanges,
            DayBars = dayBars,
            AccountMessages = accounts.Concat(cryptoAccounts).ToList(),
            AssetBalances = assetBalances,
            OptionSeries = optionSeries,
            SessionsContainers = sessionsContainers,
            SymbolMessageByUid = symbolMessageByUid,
            DayBarsByUid = dayBarsByUid,
        };
    }
}
