/*
 * Turns a set of symbol items into one simulation snapshot. Each item's symbol is built into
 * message objects (symbol, day bar, exchange, session container, assets, option series), which are
 * collected into sets and lists and also indexed by the item's UniqueId. All of these are then
 * passed, with the generated accounts, to SnapshotData.Create. Marginal items add their quote
 * currency to the margin accounts, numbered 1 to accountsCount for each currency. Non-marginal
 * items add per-asset balances that all belong to one shared account. Replayed items get tick-only
 * history metadata, and other items get copies of their symbol's own metadata with uncompleted
 * bars turned off.
 */
namespace SimulationEnvironmentControls.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;
    using TradingPlatform.BusinessLayer.Serialization;

    /// <summary>
    /// Provides utility methods for preparing trading snapshot data based on symbol items and account configurations.
    /// </summary>
    public static class SnapshotUtils
    {
        /// <summary>
        /// Prepares a structured snapshot of trading data by aggregating information from various symbol items,
        /// including their currencies, exchanges, session containers, option series, account balances, and replay metadata.
        /// </summary>
        /// <param name="symbolItems">A collection of <see cref="SymbolItem"/> objects representing symbols to be included in the snapshot.</param>
        /// <param name="initialBalance">The initial balance used to initialize the trading account and crypto asset balances.</param>
        /// <param name="accountsCount">Number of trading accounts to create for each quote currency (only in marginal trading mode)</param>
        /// <returns>
        /// A <see cref="SnapshotData"/> instance containing normalized trading data.
        /// </returns>
        public static SnapshotData PrepareSnapshot(
            IEnumerable<SymbolItem> symbolItems,
            double initialBalance,
            int accountsCount)
        {
            var currencies = new HashSet<MessageAsset>();
            var quoteCurrenciesForFuturesOptions = new HashSet<Asset>();
            // These maps are keyed by item.UniqueId, so a later item with the same UniqueId
            // replaces the earlier entry, while the dayBars list keeps both day bars.
            var symbolMessageByUid = new Dictionary<string, MessageSymbol>();
            var dayBarsByUid = new Dictionary<string, DayBar>();
            var symbols = new HashSet<MessageSymbol>();
            var dayBars = new List<DayBar>();
            var exchanges = new HashSet<MessageExchange>();
            var optionSeries = new HashSet<MessageOptionSerie>();
            var cryptoAssetBalances = new HashSet<MessageCryptoAssetBalances>();
            var sessionContainers = new HashSet<MessageSessionsContainer>();

            foreach (var item in symbolItems)
            {
                // An item without a symbol is skipped entirely and appears nowhere in the
                // snapshot, not even in the UniqueId maps.
                if (item.Symbol == null)
                    continue;

                var messageSymbol = ((IMessageBuilder<MessageSymbol>)item.Symbol).BuildMessage();
                var messageDayBar = ((IMessageBuilder<DayBar>)item.Symbol).BuildMessage();

                symbolMessageByUid[item.UniqueId] = messageSymbol;
                dayBarsByUid[item.UniqueId] = messageDayBar;

                // Non-marginal items always use Gross netting; only marginal items keep the
                // netting type chosen on the item.
                messageSymbol.NettingType = item.MarginalTrading ? item.NettingType : NettingType.Gross;

                // When the symbol has a connection, the connection's name replaces the built
                // description; otherwise the built description stays.
                messageSymbol.Description = item.Symbol.Connection?.Name ?? messageSymbol.Description;
                // Derivatives are cleared for every symbol here, and only option symbols have
                // options turned back on below.
                messageSymbol.AvailableFutures = AvailableDerivatives.None;
                messageSymbol.AvailableOptions = AvailableDerivatives.None;

                // For an option, its underlier's symbol message and its option series are added to
                // the snapshot as well, next to the option itself.
                if (messageSymbol.SymbolType == SymbolType.Option)
                {
                    var underlyingSymbol = ((IMessageBuilder<MessageSymbol>)item.Symbol.Underlier)
                        .BuildMessage();

                    messageSymbol.AvailableFutures = AvailableDerivatives.None;
                    messageSymbol.AvailableOptions = AvailableDerivatives.CallsAndPuts;
                    symbols.Add(underlyingSymbol);
                    optionSeries.Add(((IMessageBuilder<MessageOptionSerie>)item.Symbol.OptionSerie).BuildMessage());
                }

                symbols.Add(messageSymbol);
                dayBars.Add(messageDayBar);
                exchanges.Add(((IMessageBuilder<MessageExchange>)item.Symbol.Exchange).BuildMessage());

                // The session container is chosen in this order: the item's custom container, then
                // the symbol's own, then the default instance. If the chosen one does not
                // implement the message builder, no container is added and SessionsContainerId
                // keeps its built value.
                var container = item.CustomSessionContainer ?? item.Symbol.FindSessionsContainer() ?? DefaultSessionsContainer.Instance;
                if (container is IMessageBuilder<MessageSessionsContainer> builder)
                {
                    var sessionContainer = builder.BuildMessage();
                    messageSymbol.SessionsContainerId = sessionContainer.Id;
                    sessionContainers.Add(sessionContainer);
                }

                // Replayed items always offer Last, Bid and Ask history, and extra types are added
                // only when quote generation for them is enabled.
                if (item is SymboltemMarketReplay marketReplaySymbolItem)
                {
                    var historyTypes = new List<HistoryType>
                    {
                        HistoryType.Last,
                        HistoryType.Bid,
                        HistoryType.Ask,
                    };
                    // For example, with Last generation enabled and Mark disabled, the allowed
                    // types are Last, Bid, Ask and AggregatedQuote.
                    if (marketReplaySymbolItem.LastQuoteGenerationParameters.EnableGeneration != QuoteGenerationParametersGenerationType.Disabled)
                        historyTypes.Add(HistoryType.AggregatedQuote);
                    if (marketReplaySymbolItem.MarkQuoteGenerationParameters.EnableGeneration != QuoteGenerationParametersGenerationType.Disabled)
                        historyTypes.Add(HistoryType.Mark);
                    // Replay history is limited to tick aggregation, and the local history cache
                    // is bypassed.
                    messageSymbol.HistoryMetadata = new HistoryMetadata
                    {
                        AllowedAggregations = new[] { "Tick" },
                        AllowedHistoryTypesHistoryAggregationTick = historyTypes.ToArray(),
                        UseHistoryLocalCache = false,
                    };
                }
                else
                {
                    // Non-replayed instruments take copies of the symbol's own history and volume
                    // metadata, so turning off uncompleted bars here leaves item.Symbol's (and its
                    // connection's) as they are.
                    messageSymbol.HistoryMetadata = ShallowCopy(item.Symbol.HistoryMetadata);
                    messageSymbol.HistoryMetadata.BuildUncompletedBars = false;
                    messageSymbol.VolumeAnalysisMetadata = ShallowCopy(item.Symbol.VolumeAnalysisMetadata);
                    messageSymbol.VolumeAnalysisMetadata.BuildUncompletedBars = false;
                }

                // The quoting currency asset is added in both trading modes, not just for
                // non-marginal items.
                if (item.Symbol.QuotingCurrency != null)
                    currencies.Add(((IMessageBuilder<MessageAsset>)item.Symbol.QuotingCurrency).BuildMessage());
                // Non-marginal items credit both the product and the quoting currency with
                // initialBalance. For example, a BTC/USD symbol with an initialBalance of 1000
                // gives a BTC balance of 1000 and a USD balance of 1000.
                if (!item.MarginalTrading)
                {
                    if (item.Symbol.Product != null)
                    {
                        currencies.Add(((IMessageBuilder<MessageAsset>)item.Symbol.Product).BuildMessage());
                        cryptoAssetBalances.Add(new()
                        {
                            AssetId = item.Symbol.Product.Id,
                            TotalBalance = initialBalance,
                            AvailableBalance = initialBalance,
                        });
                    }
                    if (item.Symbol.QuotingCurrency != null)
                    {
                        cryptoAssetBalances.Add(new()
                        {
                            AssetId = item.Symbol.QuotingCurrency.Id,
                            TotalBalance = initialBalance,
                            AvailableBalance = initialBalance,
                        });
                    }
                }
                else if (item.Symbol.QuotingCurrency != null && !quoteCurrenciesForFuturesOptions.Any(i => i.Name == item.Symbol.QuotingCurrency.Name))
                    quoteCurrenciesForFuturesOptions.Add(item.Symbol.QuotingCurrency);
            }

            var accounts = new List<MessageAccount>();
            // Quote currencies were taken only once per Name, so the first asset seen with a given
            // name supplies the Id. For example, USD with an accountsCount of 2 gives "Account 1
            // (USD)" and "Account 2 (USD)", each holding initialBalance. An accountsCount of 0 or
            // less creates no margin accounts.
            foreach (var quoteCurrency in quoteCurrenciesForFuturesOptions)
            {
                for (int i = 1; i <= accountsCount; i++)
                {
                    var accountId = $"Account {i} ({quoteCurrency.Name})";
                    var account = new MessageAccount
                    {
                        AccountId = accountId,
                        AccountName = accountId,
                        AssetId = quoteCurrency.Id,
                        Balance = initialBalance,
                    };
                    accounts.Add(account);
                }
            }

            var cryptoAccounts = new List<MessageCryptoAccount>();
            // All per-asset balances are tied to one shared account id. The account's AssetId
            // comes from the first balance in the set's enumeration order. Its own Balance is 0,
            // and the amounts stay in the per-asset balances.
            if (cryptoAssetBalances.Any())
            {
                const string accountId = "No marginal account";
                foreach (var cryptoAssetBalance in cryptoAssetBalances)
                    cryptoAssetBalance.AccountId = accountId;
                var cryptoAccountName = new MessageCryptoAccount
                {
                    AccountId = accountId,
                    AccountName = accountId,
                    AssetId = cryptoAssetBalances.First().AssetId,
                    Balance = 0,
                };
                cryptoAccounts.Add(cryptoAccountName);
            }

            // The symbol and option-series sets are converted to lists, and the UniqueId maps are
            // passed along so entries can be looked up by item.
            return SnapshotData.Create(
                symbols.ToList(),
                currencies,
                exchanges,
                dayBars,
                accounts,
                cryptoAccounts,
                cryptoAssetBalances,
                optionSeries.ToList(),
                sessionContainers,
                symbolMessageByUid,
                dayBarsByUid);
        }

        /// <summary>
        /// A member-by-member copy of the value; the arrays and collections it holds are shared.
        /// </summary>
        private static T ShallowCopy<T>(T value) =>
            (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
    }
}
