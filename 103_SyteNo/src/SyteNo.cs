/*
 * Connects the trading platform to a futures broker through an IxtaRo client, translating between
 * the platform's message types and the client's accounts, contracts, orders, positions, trades and
 * market data. Connect reads the login settings, builds and connects the client, and fills the
 * account, position and order caches; OnConnected then wires the client's events, and Disconnect
 * detaches them. Platform requests for symbols, history, orders, trades and reports are answered
 * from those caches or from REST calls on the client, while the event handlers keep the caches
 * current and push each change to the platform. Shutdown, user-disconnect and hidden-account
 * events only set flags, and Ping turns them into a disconnected state on the platform's next
 * ping. The symbol defined here keeps the conditional audit call in OnConnected compiled in.
 */
#define telvifen_licences

using SyteNo.API;
using SyteNo.API.Clients;
using SyteNo.API.REST.Models;
using SyteNo.API.REST.Requests;
using SyteNo.API.REST.Responses;
using SyteNo.API.RTD.Models;
using System.Net.NetworkInformation;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace SyteNo
{
    /// <summary>
    /// One instance owns one client connection and the caches built around it; account, position
    /// and order caches are keyed by the string form of the server's numeric ids, the contract
    /// cache by the contract's own id string.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    public class SyteNo : Vendor
    {
        /// <summary>
        /// Runs once, before the type is first used, so both assemblies are loaded and registered
        /// with the resolver before any instance connects.
        /// </summary>
        static SyteNo()
        {
            //Load plugin assemblies for future using.
            string _sPath = typeof(TradingPlatform.BusinessLayer.Core).Assembly.Location;
            AssembliesLoader.LoadFile(_sPath);
            AssembliesLoader.LoadFile(typeof(SyteNo).Assembly.Location);

            //Set resolver for current domain.
            AssembliesResolver.Register(
                typeof(TradingPlatform.BusinessLayer.Core).Assembly,
                typeof(SyteNo).Assembly);
        }

        /// <summary>
        /// Replaced by a new client on every Connect and stays null until the first one, which is
        /// why Disconnect checks it before detaching handlers.
        /// </summary>
        private IxtaRoClient client;
        /// <summary>
        /// Filled in Connect and by account updates; its entries decide which accounts are queried
        /// for order history, trades and reports and which get user-data unsubscription on
        /// Disconnect.
        /// </summary>
        private readonly Dictionary<string, IxtaRoAccount> accountsCache;
        /// <summary>
        /// Filled lazily by symbol lookups, searches and reports; PlaceOrder, ModifyOrder, the
        /// subscriptions and CalculatePnL look the contract up here and give up when it is absent.
        /// </summary>
        private readonly Dictionary<string, IxtaRoContract> contractCache;
        /// <summary>
        /// Seeded with open positions in Connect, overwritten on each position update and removed
        /// when an update reports the position closed.
        /// </summary>
        private readonly Dictionary<string, IxtaRoPosition> positionsCache;
        /// <summary>
        /// Seeded with open orders in Connect; GetPendingOrders and the order-update handler both
        /// lock on this dictionary itself, so a listing never runs while an update changes it.
        /// </summary>
        private readonly Dictionary<string, IxtaRoOrder> ordersCache;
        /// <summary>
        /// Last timestamp in ticks handed out per contract id, so the trade handler can keep each
        /// contract's trade times strictly increasing.
        /// </summary>
        private readonly Dictionary<string, long> lastTimeCache;

        /// <summary>
        /// Set by the shutdown event; Ping checks it first and reports disconnected while letting
        /// the platform reconnect.
        /// </summary>
        private bool needRecconect;
        /// <summary>
        /// Set by the user-disconnect event; Ping turns it into a disconnect that also stops
        /// reconnecting.
        /// </summary>
        private bool needDisconnect;
        /// <summary>
        /// Set when a cached account turns invisible; Ping reports disconnected for it.
        /// </summary>
        private bool needDisconnectBecauseAccountDeleted;
        /// <summary>
        /// Guards writes to the three flags above.
        /// </summary>
        private readonly object lockObject;
        /// <summary>
        /// Chosen in Connect; GetRules calls it directly, so it must have been set by a Connect
        /// before rules are asked for.
        /// </summary>
        private RulesProviderBase rulesProvider;
        /// <summary>
        /// Saved in Connect before validation so the audit report in OnConnected has the user name.
        /// </summary>
        private string? cachedUserName;
        /// <summary>
        /// Saved in Connect from the audit address setting; it may be null when the setting is
        /// missing.
        /// </summary>
        private string? cachedAuditAddress;

        /// <summary>
        /// The caches start empty and Disconnect does not clear them, so a second Connect on the
        /// same instance meets existing keys, which is why every Add in Connect is guarded by
        /// ContainsKey.
        /// </summary>
        public SyteNo() : base()
        {
            accountsCache = new Dictionary<string, IxtaRoAccount>();
            contractCache = new Dictionary<string, IxtaRoContract>();
            positionsCache = new Dictionary<string, IxtaRoPosition>();
            ordersCache = new Dictionary<string, IxtaRoOrder>();
            lastTimeCache = new Dictionary<string, long>();

            lockObject = new object();
        }

        /// <summary>
        /// Builds the vendor description the platform shows before any connection: one default
        /// connection entry and a login group whose items Connect later reads by the same group and
        /// item names.
        /// </summary>
        public static VendorMetaData GetVendorMetaData()
        {
            //Create available servers list.
            List<SelectItem> availableServers = new List<SelectItem>();

            // Each server is offered under its Name as both text and value, so the selector's
            // value in Connect is the server name used to find the server again.
            foreach (var server in IxtaRoUtils.AvailableServers)
            {
                availableServers.Add(new SelectItem(server.Name, server.Name));
            }

            // The two lambdas capture availableServers, so the list built in this call is the one
            // every later call to GetConnectionParameters uses.
            return new VendorMetaData()
            {
                VendorName = TradingPlatform.BusinessLayer.API.VENDOR_NAME,
                GetDefaultConnections = () => new List<ConnectionInfo>()
                {
                    CreateDefaultConnectionInfo(
                        TradingPlatform.BusinessLayer.API.VENDOR_NAME,
                        TradingPlatform.BusinessLayer.API.VENDOR_NAME,
                        Path.Combine(TradingPlatform.BusinessLayer.API.VENDOR_ICON_FOLDER, TradingPlatform.BusinessLayer.API.VENDOR_ICON_PATH),
                        TradingPlatform.BusinessLayer.API.VENDOR_NAME,
                        true,
                        ConnectionState.Normal)
                },
                GetConnectionParameters = () => new List<SettingItem>()
                {
                    new SettingItemGroup(
                        TradingPlatform.BusinessLayer.API.LOGIN_GROUP,
                        new List<SettingItem>()
                        {
                            new SettingItemString(TradingPlatform.BusinessLayer.API.USER_NAME, string.Empty, 0)
                            {
                                // First() on the server list throws if AvailableServers is empty,
                                // so the selector needs at least one server to exist.
                                Text = loc.key(TradingPlatform.BusinessLayer.API.USER_NAME),
                            },
                            new SettingItemPassword(TradingPlatform.BusinessLayer.API.PASSWORD_SETTING, new PasswordHolder(TradingPlatform.BusinessLayer.API.PASSWORD, true, TradingPlatform.BusinessLayer.API.PASSWORD))
                            {
                                Text = loc.key(TradingPlatform.BusinessLayer.API.PASSWORD_SETTING),
                            },
                            new SettingItemSelectorLocalized(
                                TradingPlatform.BusinessLayer.API.PROPERTY_SERVER,
                                availableServers.First(),
                                availableServers),
                            new SettingItemString(TradingPlatform.BusinessLayer.API.PROPERTY_SERVER_ADDRESS, string.Empty),
                            new SettingItemString(TradingPlatform.BusinessLayer.API.PROPERTY_AUDIT_ADDRESS, string.Empty),
                        })
                },
            };
        }

        /// <summary>
        /// Validates in a fixed order (network, user name, password, server), each failing fast
        /// with its localized message, then builds the client; success is returned only after the
        /// client connects, the account list has no error and at least one visible account exists.
        /// </summary>
        public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
        {
            //Check connection to the network.
            if (!NetworkInterface.GetIsNetworkAvailable())
                return ConnectionResult.CreateFail(loc._(TradingPlatform.BusinessLayer.API.EXCEPTION_NO_NETWORK_CONNECTION, null, TradingPlatform.BusinessLayer.API.LOCALIZATION_GROUP), null);

            // The three values start empty so that a missing setting falls through to the
            // IsNullOrEmpty checks below instead of throwing.
            var connectionSettings = connectRequestParameters.ConnectionSettings;
            string userName = string.Empty;
            string password = string.Empty;
            string serverName = string.Empty;

            var setting = connectionSettings.GetItemByPath(TradingPlatform.BusinessLayer.API.LOGIN_GROUP, TradingPlatform.BusinessLayer.API.USER_NAME);
            if (setting is not null && setting.Value is not null)
                userName = setting.Value.ToString();

            // Stored even when empty, before the check below, so the field reflects the last
            // attempt.
            cachedUserName = userName;

            if (string.IsNullOrEmpty(userName))
                return ConnectionResult.CreateFail(loc._(TradingPlatform.BusinessLayer.API.EXCEPTION_INVALID_USERNAME, null, TradingPlatform.BusinessLayer.API.LOCALIZATION_GROUP), null);

            setting = connectionSettings.GetItemByPath(TradingPlatform.BusinessLayer.API.LOGIN_GROUP, TradingPlatform.BusinessLayer.API.PASSWORD_SETTING);
            if (setting is not null && setting.Value is not null)
                password = ((PasswordHolder)setting.Value)?.Password?.ToString();

            if (string.IsNullOrEmpty(password))
                return ConnectionResult.CreateFail(loc._(TradingPlatform.BusinessLayer.API.EXCEPTION_INVALID_PASSWORD, null, TradingPlatform.BusinessLayer.API.LOCALIZATION_GROUP), null);

            setting = connectionSettings.GetItemByPath(TradingPlatform.BusinessLayer.API.LOGIN_GROUP, TradingPlatform.BusinessLayer.API.PROPERTY_SERVER);
            // The selector value is the server name set in GetVendorMetaData, which is matched by
            // Name against AvailableServers next.
            if (setting is not null && setting.Value is not null)
                serverName = ((SelectItem)setting.Value)?.Value?.ToString();

            if (string.IsNullOrEmpty(serverName))
                return ConnectionResult.CreateFail(loc._(TradingPlatform.BusinessLayer.API.EXCEPTION_INVALID_SERVER, null, TradingPlatform.BusinessLayer.API.LOCALIZATION_GROUP), null);

            // First throws InvalidOperationException when no server carries this name, for example
            // a saved setting naming a server no longer in AvailableServers.
            IxtaRoServerInfo server = IxtaRoUtils.AvailableServers.First(s => s.Name == serverName);
            if (serverName == TradingPlatform.BusinessLayer.API.PAPER_TRADING_LORBEZA_LIVE)
                rulesProvider = new RulesProviderTop();
            else if (serverName == TradingPlatform.BusinessLayer.API.PAPER_TRADING_F_TRADE) rulesProvider = new RulesProviderFtTarde();
            else
                rulesProvider = new RulesProviderPaper();

            rulesProvider = new RulesDefaultProvider();

            // The client is built from the chosen server's REST and the two realtime endpoints, or from
            // the server address that the settings give (its hubs below it).
            string serverAddress = connectionSettings.GetItemByPath(TradingPlatform.BusinessLayer.API.LOGIN_GROUP, TradingPlatform.BusinessLayer.API.PROPERTY_SERVER_ADDRESS)?.Value as string;
            // Read here but used only by ReportLoginUserAudit after the connection succeeds.
            cachedAuditAddress = connectionSettings.GetItemByPath(TradingPlatform.BusinessLayer.API.LOGIN_GROUP, TradingPlatform.BusinessLayer.API.PROPERTY_AUDIT_ADDRESS)?.Value as string;
            var serverSettings = string.IsNullOrEmpty(serverAddress)
                ? IxtaRoUtils.CreateClientSettings(server.RestEndpoint, server.MarketRTD, server.UserRTD)
                : new IxtaRoClientSettings(serverAddress, serverAddress + TradingPlatform.BusinessLayer.API.MARKET_HUB_PATH, serverAddress + TradingPlatform.BusinessLayer.API.USER_HUB_PATH);

            // The client holds the credentials and endpoints for its whole life; a new one is
            // built for each connection attempt.
            client = new IxtaRoClient(userName, password, serverSettings);
            // On failure the client's own error text becomes the connection failure message.
            if (client.Connect(connectRequestParameters.CancellationToken, out string errorMessage))
            {
                // Accounts the server marks as not visible are dropped here, and the same rule
                // removes cached accounts later in the account-update handler.
                var accounts = client.GetAccount(connectRequestParameters.CancellationToken, out errorMessage)
                    .Where(a => a.IsVisible);

                // An error from the account request fails the whole connection even when some
                // accounts came back.
                if (!string.IsNullOrEmpty(errorMessage))
                    return ConnectionResult.CreateFail(errorMessage, null);

                // A login with no visible accounts is treated as a failed connection, so nothing
                // below runs with an empty account cache.
                if (!accounts.Any())
                    return ConnectionResult.CreateFail(TradingPlatform.BusinessLayer.API.EXCEPTION_NO_ACCOUNTS, null);

                // For each account the open positions and orders are loaded into the caches before
                // its user-data stream is subscribed, so the platform's first position and order
                // requests can be served from the caches.
                foreach (var account in accounts)
                {
                    // Keys are the account id's string form, which is the same string the platform
                    // later passes back as AccountId.
                    if (!accountsCache.ContainsKey(account.Id.ToString()))
                        accountsCache.Add(account.Id.ToString(), account);

                    var openPositions = client.GetOpenPositions(account.Id, connectRequestParameters.CancellationToken, out errorMessage);
                    for (int i = 0; i < openPositions.Length; i++)
                    {
                        var position = openPositions[i];

                        if (!positionsCache.ContainsKey(position.Id.ToString()))
                            positionsCache.Add(position.Id.ToString(), position);
                    }

                    var openOrders = client.GetOpenOrders(account.Id, connectRequestParameters.CancellationToken, out errorMessage);
                    for (int i = 0; i < openOrders.Length; i++)
                    {
                        var order = openOrders[i];

                        if (!ordersCache.ContainsKey(order.Id.ToString()))
                            ordersCache.Add(order.Id.ToString(), order);
                    }

                    // Subscribed per account; Disconnect unsubscribes the same ids by walking
                    // accountsCache.
                    client.SubscribeUserData(account.Id);
                }
                // Account-level updates are subscribed once, after all per-account subscriptions.
                client.SubscribeAccounts();
            }
            else return ConnectionResult.CreateFail(errorMessage, null);

            return ConnectionResult.CreateSuccess(TradingPlatform.BusinessLayer.API.EXCEPTION_SUCCESSFUL_CONNECTION, null);
        }

        /// <summary>
        /// Sends the audit report first, then attaches every client event handler, then lets the
        /// base class finish; events the client raises before these handlers are attached do not
        /// reach the caches.
        /// </summary>
        public override void OnConnected(CancellationToken token)
        {
            ReportLoginUserAudit(token);

            client.OnNewQuote += Client_OnNewQuote;
            client.OnNewLast += Client_OnNewLast;
            client.OnNewDayBar += Client_OnNewDayBar;
            client.OnNewOrderBookSnapshot += Client_OnNewOrderBookSnapshot;
            client.OnNewOrderBookUpdate += Client_OnNewOrderBookUpdate;
            client.OnAccountsUpdated += Client_OnAccountsUpdated;
            client.OnOrdersUpdated += Client_OnOrdersUpdated;
            client.OnPositionsUpdated += Client_OnPositionsUpdated;
            client.OnTradesUpdated += Client_OnTradesUpdated;
            client.OnShutdownSignal += Client_OnShutdownSignal;
            client.OnUserDisconnect += Client_OnUserDisconnect;

            // Called last so the base class sees a connection whose handlers are already in place.
            base.OnConnected(token);
        }

        /// <summary>
        /// Detaches the data handlers, unsubscribes account updates while the shutdown and
        /// user-disconnect handlers are still attached, then detaches those, unsubscribes each
        /// cached account's user data and starts the client's asynchronous disconnect without
        /// awaiting it.
        /// </summary>
        public override void Disconnect()
        {
            if (client is not null)
            {
                client.OnNewQuote -= Client_OnNewQuote;
                client.OnNewLast -= Client_OnNewLast;
                client.OnNewDayBar -= Client_OnNewDayBar;
                client.OnNewOrderBookSnapshot -= Client_OnNewOrderBookSnapshot;
                client.OnNewOrderBookUpdate -= Client_OnNewOrderBookUpdate;
                client.OnAccountsUpdated -= Client_OnAccountsUpdated;
                client.OnOrdersUpdated -= Client_OnOrdersUpdated;
                client.OnPositionsUpdated -= Client_OnPositionsUpdated;
                client.OnTradesUpdated -= Client_OnTradesUpdated;

                // Placed between the two groups of detach calls, so a shutdown or user-disconnect
                // signal raised during the unsubscription still sets its flag.
                client.UnsubscribeAccounts();

                client.OnShutdownSignal -= Client_OnShutdownSignal;
                client.OnUserDisconnect -= Client_OnUserDisconnect;

                foreach (var accountCache in accountsCache)
                    client.UnsubscribeUserData(accountCache.Value.Id);

                // Task.Run starts the disconnect on the thread pool and returns at once, so
                // base.Disconnect below runs while the client may still be closing.
                Task.Run(async () => await client.Disconnect());
            }

            base.Disconnect();
        }

        /// <summary>
        /// Checks the three flags in priority order (lost hub connection, user disconnect, deleted
        /// account) and reports the first one found; with none set it reports connected with the
        /// client's measured round trip time.
        /// </summary>
        public override PingResult Ping()
        {
            if (needRecconect)
            {
                Core.Instance.Loggers.Log(TradingPlatform.BusinessLayer.API.EXCEPTION_CLIENT_HUB_CONNECTION_LOST, LoggingLevel.System);
                return PingResult.Disconnected();
            }

            // This is the only branch that sets StopReconnecting, so a user disconnect ends the
            // session while the other two states leave the platform free to reconnect.
            if (needDisconnect)
            {
                Core.Instance.Loggers.Log(TradingPlatform.BusinessLayer.API.EXCEPTION_AUTHENTICATE_AGAIN, LoggingLevel.System);
                var pingResult = PingResult.Disconnected();
                pingResult.StopReconnecting = true;

                return pingResult;
            }

            if (needDisconnectBecauseAccountDeleted)
            {
                Core.Instance.Loggers.Log(TradingPlatform.BusinessLayer.API.EXCEPTION_ACCOUNT_WAS_DELETED_OR_HIDDEN, LoggingLevel.System);
                return PingResult.Disconnected();
            }

            // RoundTripTime is read from the client on each ping, so it tracks the client's latest
            // measurement.
            return new PingResult()
            {
                State = PingEnum.Connected,
                RoundTripTime = client.RoundTripTime,
            };
        }

        public override IList<MessageRule> GetRules(CancellationToken token)
        {
            // Whatever provider Connect left in the field answers; GetRules needs a successful
            // Connect first.
            return rulesProvider.Get(token);
        }

        public override IList<MessageAccount> GetAccounts(CancellationToken token)
        {
            // Messages are rebuilt from the cached accounts on every call, so balances reflect the
            // last account update received.
            List<MessageAccount> accounts = new List<MessageAccount>();

            foreach (var accountInfo in accountsCache)
            {
                accounts.Add(CreateAccountMessage(accountInfo.Value));
            }

            // Sorted by account name so the list order does not depend on dictionary order.
            return accounts.OrderBy(a => a.AccountName).ToList();
        }

        public override bool AllowNonFixedList => true;

        public override MessageSymbolTypes GetSymbolTypes(CancellationToken token)
        {
            // Futures are the only symbol type this connection offers, matching the SymbolType set
            // on every symbol message below.
            return new MessageSymbolTypes
            {
                SymbolTypes = new[] { SymbolType.Futures }
            };
        }

        public override IList<MessageAsset> GetAssets(CancellationToken token)
        {
            // One asset only; every account, symbol, fee and PnL value in this class uses this
            // same currency code.
            return new List<MessageAsset>
            {
                new()
                {
                    Id = TradingPlatform.BusinessLayer.API.CURRENCY_CODE,
                    Name = TradingPlatform.BusinessLayer.API.CURRENCY_CODE,
                    MinimumChange = 0.01,
                }
            };
        }

        public override IList<MessageExchange> GetExchanges(CancellationToken token)
        {
            // A single exchange id, which every symbol and symbol info message below refers to.
            return new List<MessageExchange>
            {
                new() { Id = TradingPlatform.BusinessLayer.API.EXCHANGE_ID, ExchangeName = TradingPlatform.BusinessLayer.API.EXCHANGE_ID },
            };
        }

        /// <summary>
        /// For each configured root it fetches contracts by that root text and keeps those whose
        /// derived root equals it exactly; the first request error ends the loop and returns
        /// whatever was collected so far.
        /// </summary>
        public override IList<MessageSymbol> GetSymbols(CancellationToken token)
        {
            List<MessageSymbol> symbolInfos = new List<MessageSymbol>();

            foreach (var root in TradingPlatform.BusinessLayer.API.Roots)
            {
                var contracts = client.GetContracts(root, token, out string errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                    return symbolInfos;

                foreach (var contract in contracts)
                {
                    // The search can return contracts whose names only start with the root; for
                    // example, for root AB a contract named ABCZ5 derives root ABC and is skipped,
                    // while ABZ5 derives AB and is kept.
                    if (GenerateRoot(contract.Name) == root)
                    {
                        var symbol = CreateSymbolMessage(contract);
                        // Guarded because the same contract can already be cached by a search or
                        // an earlier call.
                        if (!contractCache.ContainsKey(symbol.Id))
                            contractCache.Add(symbol.Id, contract);

                        symbolInfos.Add(symbol);
                    }
                }
            }

            return symbolInfos;
        }

        /// <summary>
        /// Searches contracts by the filter text, caches each result and returns the list without
        /// duplicate ids; an error returns an empty list.
        /// </summary>
        public override IList<MessageSymbolInfo> SearchSymbols(SearchSymbolsRequestParameters requestParameters)
        {
            List<MessageSymbolInfo> symbolInfos = new List<MessageSymbolInfo>();
            var contracts = client.GetContracts(requestParameters.FilterName, requestParameters.CancellationToken, out string errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
                return symbolInfos;

            foreach (var contract in contracts)
            {
                var symbol = new MessageSymbolInfo(contract.Id)
                {
                    Name = contract.Name,
                    Root = GenerateRoot(contract.Name),
                    ExchangeId = TradingPlatform.BusinessLayer.API.EXCHANGE_ID,
                    SymbolType = SymbolType.Futures,
                    Description = contract.Description,
                };

                if (!contractCache.ContainsKey(symbol.Id))
                    contractCache.Add(symbol.Id, contract);

                symbolInfos.Add(symbol);
            }

            // Grouping by Id and taking the first of each group keeps the first occurrence of a
            // repeated contract id and drops the rest.
            return symbolInfos
                .GroupBy(x => x.Id)
                .Select(x => x.FirstOrDefault())
                .ToList();
        }

        /// <summary>
        /// Serves a symbol from the contract cache, or fetches the contract and caches it; a
        /// request error returns null instead of a symbol.
        /// </summary>
        public override MessageSymbol GetNonFixedSymbol(GetSymbolRequestParameters requestParameters)
        {
            if (!contractCache.TryGetValue(requestParameters.SymbolId, out var contract))
            {
                contract = client.GetContract(requestParameters.SymbolId, requestParameters.CancellationToken, out string errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                    return null;

                contractCache.Add(contract.Id, contract);
            }

            // The result is a copy built from a fresh CreateSymbolMessage, so cached contracts and
            // fetched ones produce the same fields.
            return new MessageSymbol(CreateSymbolMessage(contract));
        }

        /// <summary>
        /// Same filtering rule as GetSymbols, but for one root given by the request: only contracts
        /// whose derived root equals it are returned and cached.
        /// </summary>
        public override IList<MessageSymbolInfo> GetFutureContracts(GetFutureContractsRequestParameters requestParameters)
        {
            List<MessageSymbolInfo> symbolInfos = new List<MessageSymbolInfo>();
            var contracts = client.GetContracts(requestParameters.Root, requestParameters.CancellationToken, out string errorMessage);
            if (!string.IsNullOrEmpty(errorMessage))
                return symbolInfos;

            foreach (var contract in contracts)
            {
                string root = GenerateRoot(contract.Name);
                if (root == requestParameters.Root)
                {
                    var symbol = new MessageSymbolInfo(contract.Id)
                    {
                        Name = contract.Name,
                        Root = root,
                        ExchangeId = TradingPlatform.BusinessLayer.API.EXCHANGE_ID,
                        SymbolType = SymbolType.Futures,
                        Description = contract.Description,
                    };

                    if (!contractCache.ContainsKey(symbol.Id))
                        contractCache.Add(symbol.Id, contract);

                    symbolInfos.Add(symbol);
                }
            }

            return symbolInfos;
        }

        public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken)
        {
            // Time aggregation is the only history aggregation offered; time bars carry last
            // prices only, and requests are split into one hour steps for ticks and one day steps
            // for minute data.
            HistoryMetadata metadata = new HistoryMetadata
            {
                AllowedAggregations = new[] { TradingPlatform.BusinessLayer.API.HistoryAggregationTime },
                AllowedPeriodsHistoryAggregationTime = new[]
                {
                    Period.SECOND1, Period.MIN1, Period.MIN3, Period.MIN5, Period.MIN15,
                    Period.MIN30, Period.HOUR1, Period.HOUR2, Period.HOUR4, Period.HOUR6,
                    Period.HOUR12, Period.DAY1, Period.MONTH1
                },
                AllowedHistoryTypesHistoryAggregationTick = new[] { HistoryType.Last, HistoryType.BidAsk },
                AllowedHistoryTypesHistoryAggregationTime = new[] { HistoryType.Last },
                DownloadingStep_Tick = TimeSpan.FromHours(1),
                DownloadingStep_Minute = TimeSpan.FromDays(1),
                BuildUncompletedBars = true
            };

            return metadata;
        }

        /// <summary>
        /// Requests candles from FromTime to ToTime and pages backwards through them, newest first,
        /// then reverses the list so the platform receives bars oldest first; a missing symbol or a
        /// non-time aggregation gives an empty list.
        /// </summary>
        public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
        {
            if (requestParameters.Symbol is null)
                return new List<IHistoryItem>();

            if (requestParameters.Aggregation is HistoryAggregationTime historyAggregationTime)
            {
                var historyItems = new List<IHistoryItem>();
                string symbolId = requestParameters.SymbolId;
                DateTime from = requestParameters.FromTime;
                DateTime to = requestParameters.ToTime;

                // The loop runs at least once and repeats only while the last page was full and
                // its oldest candle was still after from.
                bool needRequest = true;
                while (needRequest)
                {
                    var candles = client.GetCandleHistory(symbolId, from, to, historyAggregationTime,
                        requestParameters.CancellationToken, out string requestError);

                    if (!string.IsNullOrEmpty(requestError))
                    {
                        // Any request error discards the bars already collected and returns an
                        // empty list after showing the error to the user.
                        PushMessage(MessageDealTicket.CreateRefuseDealTicket(requestError));
                        return new List<IHistoryItem>();
                    }

                    foreach (var candle in candles)
                    {
                        historyItems.Add(new HistoryItemBar()
                        {
                            Close = candle.Close,
                            Open = candle.Open,
                            High = candle.High,
                            Low = candle.Low,
                            TicksLeft = candle.Time.Ticks,
                            Volume = candle.Volume,
                        });

                        // Each candle moves the window's end back to its own time, so the next
                        // request ends at the oldest candle received so far.
                        to = candle.Time;

                        // Reaching a candle at or before from means the start of the range has
                        // been covered, so no further pages are requested.
                        if (candle.Time <= from)
                        {
                            needRequest = false;
                            break;
                        }
                    }

                    // Only a page of exactly 1001 candles triggers another request; a shorter page
                    // is taken to be the end of the data.
                    needRequest = needRequest && candles.Count() == 1001;
                }

                // Pages arrive newest first, so reversing gives ascending time order, as
                // BuildUncompletedBars and the bar list expect.
                historyItems.Reverse();

                return historyItems;
            }
            return new List<IHistoryItem>();
        }

        /// <summary>
        /// Computes gross PnL for a cached position from the current quote, falling back to the
        /// base calculation when the position or its contract is not cached.
        /// </summary>
        public override PnL CalculatePnL(PnLRequestParameters parameters)
        {
            if (!positionsCache.TryGetValue(parameters.PositionId, out var position) ||
                !contractCache.TryGetValue(position.ContractId, out var contract))
            {
                return base.CalculatePnL(parameters);
            }

            double _value = 0;

            // A long position is valued at the bid and a short at the ask; with tick size 0.25 and
            // tick value 12.5 one price point is worth 50, so a long of 2 opened at 4000 with bid
            // 4001 gives (4001 - 4000) * 50 * 2 = 100.
            if (position.PositionType == IxtaRoPositionType.Long)
                _value = (parameters.Symbol.Bid - parameters.OpenPrice) * (contract.TickValue / contract.TickSize) * parameters.Quantity;
            else
                _value = (parameters.OpenPrice - parameters.Symbol.Ask) * (contract.TickValue / contract.TickSize) * parameters.Quantity;

            var gross_pnl = new PnLItem()
            {
                AssetID = TradingPlatform.BusinessLayer.API.CURRENCY_CODE,
                Value = _value,
            };

            return new PnL()
            {
                GrossPnL = gross_pnl,
            };
        }

        public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token)
        {
            // Four order types, all good-till-cancelled, matching the TimeInForce set on every
            // order message built below.
            var allowed_types = new List<OrderType>();
            allowed_types.Add(new MarketOrderType(TimeInForce.GTC));
            allowed_types.Add(new LimitOrderType(TimeInForce.GTC));
            allowed_types.Add(new StopOrderType(TimeInForce.GTC));
            allowed_types.Add(new TrailingStopOrderType(TimeInForce.GTC));
            return allowed_types;
        }

        public override IList<MessageOpenPosition> GetPositions(CancellationToken token)
        {
            var positions = new List<MessageOpenPosition>();

            foreach (var _position in positionsCache.Values)
            {
                positions.Add(CreatePositionMessage(_position));
            }

            return positions;
        }

        public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token)
        {
            var orders = new List<MessageOpenOrder>();

            // Locks the same dictionary as the order-update handler, so an update cannot change
            // the cache mid-enumeration.
            lock (ordersCache)
            foreach (var _order in ordersCache.Values)
            {
                orders.Add(CreateOpenOrderMessage(_order));
            }

            return orders;
        }

        /// <summary>
        /// Starts from a generic error result and returns it whenever a precondition fails or the
        /// client returns no response; only a response marked successful turns it into a success
        /// carrying the server's order id.
        /// </summary>
        public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
        {
            var _res = TradingOperationResult.CreateError(parameters.RequestId, TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR);
            if (!contractCache.TryGetValue(parameters.SymbolId, out var contract))
                return _res;

            // A NaN or zero quantity is rejected, and the platform account id must parse as an int
            // because the request carries it as one.
            if (parameters.Quantity.IsNanOrDefault() || !int.TryParse(parameters.AccountId, out int _accountId))
                return _res;

            IxtaRoRestResponsePlaceOrder? _response = null;

            // The quantity is truncated to an int, so 2.9 becomes 2; the side becomes the broker's
            // numeric Buy or Sell code.
            var _request = new IxtaRoPlaceOrderRequest
            {
                AccountId = _accountId,
                ContractId = contract.Id,
                Side = parameters.Side == Side.Buy ? (int)IxtaRoSide.Buy : (int)IxtaRoSide.Sell,
                Size = (int)parameters.Quantity,
            };

            // Market orders carry no price; each other type checks its own price field and rejects
            // a NaN or zero value.
            if (parameters.OrderTypeId == OrderType.Market)
            {
                _request.OrderType = IxtaRoOrderType.Market;
            }

            else if (parameters.OrderTypeId == OrderType.Limit)
            {
                _request.OrderType = IxtaRoOrderType.Limit;

                if (parameters.Price.IsNanOrDefault())
                    return _res;

                _request.LimitPrice = parameters.Price;
            }
            else if (parameters.OrderTypeId == OrderType.Stop)
            {
                _request.OrderType = IxtaRoOrderType.Stop;

                if (parameters.TriggerPrice.IsNanOrDefault())
                    return _res;

                _request.StopPrice = parameters.TriggerPrice;
            }
            else if (parameters.OrderTypeId == OrderType.TrailingStop)
            {
                _request.OrderType = IxtaRoOrderType.TrailingStop;

                if (parameters.TrailOffset.IsNanOrDefault())
                    return _res;

                // The trail price is the current ask for a buy or the bid for a sell, plus the
                // offset in ticks; with ask 100, offset 4 and tick size 0.25 it is 100 + 4 * 0.25
                // = 101.
                double _price = parameters.Side == Side.Buy ? parameters.Symbol.Ask : parameters.Symbol.Bid;
                _request.TrailPrice = _price + (parameters.TrailOffset * parameters.Symbol.TickSize);
            }

            // A null response leaves the generic error from the start of the method in place.
            _response = client.PlaceOrder(_request, parameters.CancellationToken);

            if (_response is not null)
            {
                if (_response.Success)
                {
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateSuccess(parameters.RequestId, _response.OrderId.Value.ToString());
                }
                else
                {
                    // The error text joins the broker's code and message between two fixed
                    // fragments, so the user sees both.
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateError(
                        parameters.RequestId,
                        $"{TradingPlatform.BusinessLayer.API.EXCEPTION_CODE}{_response.ErrorCode}{TradingPlatform.BusinessLayer.API.EXCEPTION_MESSAGE}{_response.ErrorMessage}");
                }
            }

            return _res;
        }

        /// <summary>
        /// Cancels only orders found in the order cache, taking the account and order ids from the
        /// cached order rather than from the request.
        /// </summary>
        public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
        {
            var _res = TradingOperationResult.CreateError(parameters.RequestId, TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR);
            if (!ordersCache.TryGetValue(parameters.OrderId, out var order))
                return _res;

            var _request = new IxtaRoCancelOrderRequest
            {
                AccountId = order.AccountId,
                OrderId = order.Id,
            };

            var _response = client.CancelOrder(_request, parameters.CancellationToken);

            if (_response is not null)
            {
                if (_response.Success)
                {
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateSuccess(parameters.RequestId, order.Id.ToString());
                }
                else
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateError(
                        parameters.RequestId,
                        $"{TradingPlatform.BusinessLayer.API.EXCEPTION_CODE}{_response.ErrorCode}{TradingPlatform.BusinessLayer.API.EXCEPTION_MESSAGE}{_response.ErrorMessage}");
            }

            return _res;
        }

        /// <summary>
        /// Needs the contract, order and account all cached; it sends only the fields that change,
        /// so the price fields set depend on the requested order type and a market order sends no
        /// price.
        /// </summary>
        public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
        {
            var _res = TradingOperationResult.CreateError(parameters.RequestId, TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR);

            if (!contractCache.TryGetValue(parameters.SymbolId, out var contract))
                return _res;

            if (!ordersCache.TryGetValue(parameters.OrderId, out var order))
                return _res;

            if (!accountsCache.TryGetValue(parameters.AccountId, out var account))
                return _res;

            IxtaRoRestResponseBase? _response = null;

            var _request = new IxtaRoModifyOrderRequest
            {
                AccountId = account.Id,
                OrderId = order.Id
            };

            // Size is sent only when it differs; with a cached size of 3 and a requested quantity
            // of 3 the request leaves size out and the server keeps it.
            if (parameters.Quantity != order.Size)
                _request.Size = Convert.ToInt32(parameters.Quantity);

            if (parameters.OrderTypeId == OrderType.Stop)
            {
                if (parameters.TriggerPrice.IsNanOrDefault())
                    return _res;

                _request.StopPrice = parameters.TriggerPrice;
            }
            else if (parameters.OrderTypeId == OrderType.Limit)
            {
                if (parameters.Price.IsNanOrDefault())
                    return _res;

                _request.LimitPrice = parameters.Price;
            }
            else if (parameters.OrderTypeId == OrderType.TrailingStop)
            {
                if (parameters.TrailOffset.IsNanOrDefault())
                    return _res;

                var _price = parameters.Side == Side.Buy ? parameters.Symbol.Ask : parameters.Symbol.Bid;
                // Same trail price rule as PlaceOrder: current ask or bid plus offset times tick
                // size.
                _request.TrailPrice = _price + (parameters.TrailOffset * parameters.Symbol.TickSize);
            }

            _response = client.ModifyOrder(_request, parameters.CancellationToken);

            if (_response is not null)
            {
                if (_response.Success)
                {
                    // Unlike PlaceOrder and CancelOrder, the success result carries no order id.
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateSuccess(parameters.RequestId);
                }
                else
                {
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateError(
                        parameters.RequestId,
                        $"{TradingPlatform.BusinessLayer.API.EXCEPTION_CODE}{_response.ErrorCode}{TradingPlatform.BusinessLayer.API.EXCEPTION_MESSAGE}{_response.ErrorMessage}");
                }
            }

            return _res;
        }

        /// <summary>
        /// Closes by account and contract of the cached position, not by position id; CloseQuantity
        /// is truncated to an int, so 1.5 closes 1.
        /// </summary>
        public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
        {
            var _res = TradingOperationResult.CreateError(parameters.RequestId, TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR);

            if (!positionsCache.TryGetValue(parameters.Position.Id, out var position))
                return _res;

            var _request = new IxtaRoClosePositionRequest
            {
                AccountId = position.AccountId,
                ContractId = position.ContractId,
                Size = (int)parameters.CloseQuantity
            };

            var _response = client.ClosePosition(_request, parameters.CancellationToken);

            if (_response is not null)
            {
                if (_response.Success)
                {
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateSuccess(parameters.RequestId, position.Id.ToString());
                }
                else
                {
                    _res = TradingPlatform.BusinessLayer.TradingOperationResult.CreateError(
                        parameters.RequestId,
                        $"{TradingPlatform.BusinessLayer.API.EXCEPTION_CODE}{_response.ErrorCode}{TradingPlatform.BusinessLayer.API.EXCEPTION_MESSAGE}{_response.ErrorMessage}");
                }
            }

            return _res;
        }

        /// <summary>
        /// Queries each cached account over the requested range; an account whose request fails is
        /// skipped and the others still contribute.
        /// </summary>
        public override IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters)
        {
            var messages = new List<MessageOrderHistory>();

            foreach (var account in accountsCache)
            {
                var orders = client.GetOrdersHistory(account.Value.Id, parameters.From, parameters.To, parameters.CancellationToken, out string errorMessage);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    foreach (var order in orders)
                    {
                        messages.Add(new MessageOrderHistory(CreateOpenOrderMessage(order)));
                    }
                }
            }

            return messages;
        }

        public override TradesHistoryMetadata GetTradesMetadata()
        {
            // Allows the platform to keep trades locally, which GetTrades below supplies per
            // account.
            return new TradesHistoryMetadata()
            {
                AllowLocalStorage = true
            };
        }

        /// <summary>
        /// Gathers trades per cached account over the requested range, skipping any account whose
        /// request reports an error.
        /// </summary>
        public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters)
        {
            var messages = new List<MessageTrade>();

            foreach (var account in accountsCache)
            {
                var trades = client.GetTrades(account.Value.Id, parameters.From, parameters.To, parameters.CancellationToken, out string errorMessage);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    foreach (var trade in trades)
                    {
                        messages.Add(CreateTradeMessage(trade));
                    }
                }
            }

            return messages;
        }

        public override IList<MessageReportType> GetReportsMetaData(CancellationToken token)
        {
            // One report type with id 0, which is the id GenerateReport checks; its symbol, from
            // and to parameters are read back by name in GenerateOrderReport.
            return new List<MessageReportType>
            {
                new()
                {
                    Id = 0,
                    Name = loc._(TradingPlatform.BusinessLayer.API.PROPERTY_REPORT_NAME, null, TradingPlatform.BusinessLayer.API.LOCALIZATION_GROUP),
                    Parameters = new List<SettingItem>()
                    {
                        new SettingItemSymbol(TradingPlatform.BusinessLayer.API.PROPERTY_SYMBOL),
                        new SettingItemDateTime(TradingPlatform.BusinessLayer.API.PROPERTY_FROM),
                        new SettingItemDateTime(TradingPlatform.BusinessLayer.API.PROPERTY_TO)
                    }
                },
            };
        }

        /// <summary>
        /// Any report id other than 0 returns null.
        /// </summary>
        public override Report GenerateReport(ReportRequestParameters reportRequestParameters)
        {
            if (reportRequestParameters.ReportType.Id == 0)
                return GenerateOrderReport(reportRequestParameters);

            return null;
        }

        /// <summary>
        /// Builds an order report for one symbol over a time range across all cached accounts; the
        /// columns are added in the same order as the cells of each row below, so the two must
        /// change together.
        /// </summary>
        private Report GenerateOrderReport(ReportRequestParameters parameters)
        {
            var report = new Report();
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_ACCOUNT_ID, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_CONTRACT_ID, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_ORDER_ID, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_PRICE, ComparingType.Double);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_SIZE, ComparingType.Double);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_ORDER_TYPE, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_SIDE, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_STATUS, ComparingType.String);
            report.AddColumn(TradingPlatform.BusinessLayer.API.COLUMN_UPDATE_TIME, ComparingType.DateTime);

            // MinValue marks a time that was not supplied; the check further down returns the
            // empty report if either end stays at it.
            DateTime fromTimeUTC = DateTime.MinValue;
            DateTime toTimeUTC = DateTime.MinValue;

            var symbolSetting = parameters.ReportType.Settings.GetItemByName(TradingPlatform.BusinessLayer.API.PROPERTY_SYMBOL);

            // Without a symbol the report is returned with columns but no rows.
            var symbol = (symbolSetting?.Value as Symbol)?.Id;
            if (string.IsNullOrEmpty(symbol))
                return report;

            // Makes sure the contract is cached, fetching it if needed; a fetch error returns the
            // empty report.
            if (!contractCache.TryGetValue(symbol, out var contract))
            {
                var _contract = client.GetContract(symbol, parameters.CancellationToken, out string errorMessage);
                if (!string.IsNullOrEmpty(errorMessage))
                    return report;

                contract = _contract;
                contractCache.Add(symbol, contract);
            }

            symbolSetting = parameters.ReportType.Settings.GetItemByName(TradingPlatform.BusinessLayer.API.PROPERTY_FROM);
            // Settings hold times in the user's selected time zone, converted to UTC before the
            // server request.
            if (symbolSetting is not null)
                fromTimeUTC = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC((DateTime)symbolSetting.Value);

            symbolSetting = parameters.ReportType.Settings.GetItemByName(TradingPlatform.BusinessLayer.API.PROPERTY_TO);
            if (symbolSetting is not null)
                toTimeUTC = Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC((DateTime)symbolSetting.Value);

            if (fromTimeUTC == DateTime.MinValue || toTimeUTC == DateTime.MinValue)
                return report;

            // A reversed range returns the empty report without contacting the server.
            if (fromTimeUTC > toTimeUTC)
                return report;

            foreach (var _account in accountsCache)
            {
                var _orders = client.GetOrdersHistory(_account.Value.Id, fromTimeUTC, toTimeUTC, parameters.CancellationToken, out string errorMessage);
                // A request error is shown to the user as a refused ticket.
                if (!string.IsNullOrEmpty(errorMessage))
                    PushMessage(MessageDealTicket.CreateRefuseDealTicket(errorMessage ?? TradingPlatform.BusinessLayer.API.EXCEPTION_NO_DATA));

                foreach (var _order in _orders)
                {
                    var _row = new ReportRow();
                    _row.AddCell(_order.AccountId, null);
                    _row.AddCell(_order.ContractId, null);
                    _row.AddCell(_order.Id, null);
                    // The price cell is the limit price, else the stop price, else 0, so a market
                    // order shows 0.
                    _row.AddCell(_order.LimitPrice ?? _order.StopPrice ?? default, null);
                    _row.AddCell(_order.Size, null);
                    _row.AddCell(_order.OrderType, null);
                    // The broker's numeric side is mapped to the platform side; any value other
                    // than Buy shows as Sell.
                    _row.AddCell(_order.Side == (int)IxtaRoSide.Buy ? Side.Buy : Side.Sell, null);
                    _row.AddCell(_order.Status.GetOrderStatus(), null);
                    _row.AddCell(_order.CreationTime, null);

                    report.Rows.Add(_row);
                }

            }

            return report;
        }

        /// <summary>
        /// Subscribes the requested data kind for a cached contract; an uncached symbol or any
        /// other subscription type does nothing.
        /// </summary>
        public override void SubscribeSymbol(SubscribeQuotesParameters parameters)
        {
            if (!contractCache.TryGetValue(parameters.SymbolId, out var contract))
                return;

            switch (parameters.SubscribeType)
            {
                case SubscribeQuoteType.Quote:
                    client.SubscribeQuote(contract);
                    break;

                case SubscribeQuoteType.Level2:
                    client.SubscribeLevel2(contract);
                    break;

                case SubscribeQuoteType.Last:
                    client.SubscribeLast(contract);
                    break;
            }
        }

        /// <summary>
        /// Mirrors SubscribeSymbol: an uncached symbol or another subscription type is ignored.
        /// </summary>
        public override void UnSubscribeSymbol(SubscribeQuotesParameters parameters)
        {
            if (!contractCache.TryGetValue(parameters.SymbolId, out var contract))
                return;

            switch (parameters.SubscribeType)
            {
                case SubscribeQuoteType.Quote:
                    client.UnsubscribeQuote(contract);
                    break;

                case SubscribeQuoteType.Level2:
                    client.UnsubscribeLevel2(contract);
                    break;

                case SubscribeQuoteType.Last:
                    client.UnsubscribeLast(contract);
                    break;
            }
        }

        private void Client_OnNewQuote(IxtaRoContract symbol, IxtaRoQuoteItem quote)
        {
            // Quote fields pass through unchanged, with the contract id as the symbol id.
            PushMessage(new Quote(symbol.Id, quote.Bid, quote.BidSize, quote.Ask, quote.AskSize, quote.Time));
        }

        /// <summary>
        /// Keeps each contract's trade times strictly increasing: if the cached tick count is 1000
        /// and a trade arrives at 1000 or at 990, it is stamped 1001, and the cache advances to
        /// that value.
        /// </summary>
        private void Client_OnNewLast(IxtaRoContract symbol, IxtaRoLastItem last)
        {
            long _ticks = last.Time.Ticks;
            if (lastTimeCache.TryGetValue(symbol.Id, out long _cachedTicks) && _cachedTicks >= _ticks)
                _ticks = _cachedTicks + 1;

            lastTimeCache[symbol.Id] = _ticks;
            // The time is rebuilt from the adjusted ticks as UTC; the aggressor is Buy for a buy
            // trade type and Sell for every other type.
            PushMessage(new Last(symbol.Id, last.Price, last.Size, new DateTime(_ticks, DateTimeKind.Utc))
            {
                AggressorFlag = last.Side == IxtaRoGatewayTradeType.Buy ? AggressorFlag.Buy : AggressorFlag.Sell,
            });
        }

        /// <summary>
        /// Copies only the fields the server supplied, leaving the others at the bar's defaults.
        /// </summary>
        private void Client_OnNewDayBar(IxtaRoContract contract, IxtaRoDayBarItem dayBarItem)
        {
            var bar = new DayBar(contract.Id, dayBarItem.Time);
            if (dayBarItem.Open.HasValue)
                bar.Open = (double)dayBarItem.Open.Value;

            if (dayBarItem.High.HasValue)
                bar.High = (double)dayBarItem.High.Value;

            if (dayBarItem.Low.HasValue)
                bar.Low = (double)dayBarItem.Low.Value;

            if (dayBarItem.Change.HasValue)
                bar.Change = (double)dayBarItem.Change.Value;

            // The server sends the change as a fraction and the platform shows percent, so 0.015
            // becomes 1.5.
            if (dayBarItem.ChangePercent.HasValue)
                bar.ChangePercentage = (double)dayBarItem.ChangePercent.Value * 100;

            if (dayBarItem.Volume.HasValue)
                bar.Volume = (double)dayBarItem.Volume.Value;

            PushMessage(bar);
        }

        /// <summary>
        /// A snapshot replaces the whole book: one DOM quote stamped with the current UTC time
        /// holds all ask and bid levels, each keeping its own level time.
        /// </summary>
        private void Client_OnNewOrderBookSnapshot(IxtaRoContract contract, IxtaRoOrderBook book)
        {
            var quote = new DOMQuote(contract.Id, DateTime.UtcNow);

            foreach (var item in book.Asks)
            {
                quote.Asks.Add(CreateLevel2Item(QuotePriceType.Ask, contract.Id, item, item.Time));
            }

            foreach (var item in book.Bids)
            {
                quote.Bids.Add(CreateLevel2Item(QuotePriceType.Bid, contract.Id, item, item.Time));
            }

            PushMessage(quote);
        }

        /// <summary>
        /// An update is pushed level by level rather than as one DOM quote, so a level with size 0
        /// reaches the platform as a closed level.
        /// </summary>
        private void Client_OnNewOrderBookUpdate(IxtaRoContract contract, IxtaRoOrderBook book)
        {
            foreach (var item in book.Asks)
            {
                PushMessage(CreateLevel2Item(QuotePriceType.Ask, contract.Id, item, item.Time));
            }
            foreach (var item in book.Bids)
            {
                PushMessage(CreateLevel2Item(QuotePriceType.Bid, contract.Id, item, item.Time));
            }
        }

        /// <summary>
        /// A visible account is cached and subscribed the first time it appears and pushed on every
        /// update; a cached account that turns invisible sets the flag that makes Ping report
        /// disconnected.
        /// </summary>
        private void Client_OnAccountsUpdated(IxtaRoAccount account)
        {
            if (account.IsVisible)
            {
                if (!accountsCache.ContainsKey(account.Id.ToString()))
                {
                    accountsCache.Add(account.Id.ToString(), account);
                    client.SubscribeUserData(account.Id);
                }

                PushMessage(CreateAccountMessage(account));
            }
            else
            {
                // An invisible account that was never cached is ignored.
                if (accountsCache.ContainsKey(account.Id.ToString()))
                    Client_OnAccountDeleted();
            }
        }

        /// <summary>
        /// Maps an order update to platform messages by status: open orders are cached and pushed
        /// as open, cancelled and filled ones are removed from the cache and closed, and each of
        /// these also yields a history entry; other statuses push nothing.
        /// </summary>
        private void Client_OnOrdersUpdated(IxtaRoOrder order)
        {
            MessageOrderHistory? historyMessage = null;
            MessageOpenOrder? openMessage = null;
            MessageCloseOrder? closeMessage = null;

            // The lock covers only the switch, so the messages are pushed after it is released.
            lock (ordersCache)
            switch (order.Status)
            {
                case IxtaRoOrderStatus.Open:
                    openMessage = CreateOpenOrderMessage(order);
                    historyMessage = CreateOrderHistoryMessage(openMessage, order);
                    // Indexer assignment adds a new order or replaces the stored one, so repeated
                    // updates for the same id never throw.
                    ordersCache[order.Id.ToString()] = order;
                    break;


                case IxtaRoOrderStatus.Cancelled:
                    closeMessage = new MessageCloseOrder { OrderId = order.Id.ToString() };
                    historyMessage = CreateOrderHistoryMessage(CreateOpenOrderMessage(order), order);
                    ordersCache.Remove(order.Id.ToString());
                    break;

                case IxtaRoOrderStatus.Filled:
                    historyMessage = CreateOrderHistoryMessage(CreateOpenOrderMessage(order), order);
                    closeMessage = new MessageCloseOrder { OrderId = order.Id.ToString() };
                    ordersCache.Remove(order.Id.ToString());
                    break;
            }

            // Push order is open, then close, then history.
            if (openMessage is not null)
                PushMessage(openMessage);

            if (closeMessage is not null)
                PushMessage(closeMessage);

            if (historyMessage is not null)
                PushMessage(historyMessage);
        }

        /// <summary>
        /// A closed position is pushed and removed only if it was cached, so a close for an unknown
        /// position is ignored; any other update replaces the cached entry and is pushed.
        /// </summary>
        private void Client_OnPositionsUpdated(IxtaRoPosition position, bool isClosed)
        {
            if (isClosed)
            {
                if (positionsCache.ContainsKey(position.Id.ToString()))
                {
                    PushMessage(new MessageClosePosition { PositionId = position.Id.ToString() });
                    positionsCache.Remove(position.Id.ToString());
                }
            }
            else
            {
                positionsCache[position.Id.ToString()] = position;
                PushMessage(CreatePositionMessage(position));
            }

        }

        private void Client_OnTradesUpdated(IxtaRoTrade trade)
        {
            PushMessage(CreateTradeMessage(trade));
        }

        /// <summary>
        /// Only records the signal under the lock; Ping acts on it.
        /// </summary>
        private void Client_OnShutdownSignal()
        {
            lock (lockObject)
            {
                needRecconect = true;
            }
        }

        /// <summary>
        /// Only records the signal under the lock; Ping acts on it and stops reconnecting.
        /// </summary>
        private void Client_OnUserDisconnect()
        {
            lock (lockObject)
            {
                needDisconnect = true;
            }
        }

        /// <summary>
        /// Called from the account-update handler; Ping turns the flag into a disconnected state.
        /// </summary>
        private void Client_OnAccountDeleted()
        {
            lock (lockObject)
            {
                needDisconnectBecauseAccountDeleted = true;
            }
        }

        /// <summary>
        /// The account message carries the balance in the single currency and a CanTrade value
        /// shown under the account status group.
        /// </summary>
        private MessageAccount CreateAccountMessage(IxtaRoAccount account)
        {
            var dataAccount = new MessageAccount
            {
                AccountName = account.Name,
                AccountId = account.Id.ToString(),
                Balance = account.Balance,
                AssetId = TradingPlatform.BusinessLayer.API.CURRENCY_CODE,
            };

            dataAccount.AccountAdditionalInfo = new List<AdditionalInfoItem>()
            {
                new AdditionalInfoItem()
                {
                    GroupInfo = TradingPlatform.BusinessLayer.API.GROUP_INFO,
                    Id = TradingPlatform.BusinessLayer.API.ACCOUNT_STATUS,
                    NameKey = TradingPlatform.BusinessLayer.API.PROPERTY_CAN_TRADE,
                    ToolTipKey = TradingPlatform.BusinessLayer.API.PROPERTY_CAN_TRADE,
                    DataType = ComparingType.String,
                    FormatingType = AdditionalInfoItemFormatingType.Ok_WarningDown_Alert,
                    Value = account.CanTrade,
                    SortIndex = 100,
                }
            };

            return dataAccount;
        }

        /// <summary>
        /// Virtual so a derived connector can change how contracts become symbols; one tick size
        /// with its tick value describes every price level, and the expiration comes from the
        /// contract name or stays default when it cannot be parsed.
        /// </summary>
        protected virtual MessageSymbol CreateSymbolMessage(IxtaRoContract contract)
        {
            var symbol = new MessageSymbol(contract.Id)
            {
                Name = contract.Name,
                Description = contract.Description,
                VariableTickList = new List<VariableTick>()
                {
                    new VariableTick(contract.TickSize, contract.TickValue)
                },
                QuotingCurrencyAssetID = TradingPlatform.BusinessLayer.API.CURRENCY_CODE,
                HistoryType = HistoryType.Last,
                LotSize = 1,
                SymbolType = SymbolType.Futures,
                QuotingType = SymbolQuotingType.Decimal,
                ExpirationDate = TryParseExpirationDate(contract.Name, out DateTime expiration) ? expiration : default,

                AllowCalculateRealtimeChange = false,
                AllowCalculateRealtimeTicks = false,
                AllowCalculateRealtimeVolume = false,
                AllowAbbreviatePriceByTickSize = false,

                Root = GenerateRoot(contract.Name),
                ExchangeId = TradingPlatform.BusinessLayer.API.EXCHANGE_ID,
                NettingType = NettingType.OnePosition,
                FutureContractType = FutureContractType.Unknown,
                AvailableFutures = AvailableDerivatives.None,
                AvailableOptions = AvailableDerivatives.None
            };

            return symbol;
        }

        /// <summary>
        /// The position's long or short type becomes Buy or Sell, and its average price becomes the
        /// open price.
        /// </summary>
        private MessageOpenPosition CreatePositionMessage(IxtaRoPosition position)
        {
            return new MessageOpenPosition(position.ContractId)
            {
                PositionId = position.Id.ToString(),
                AccountId = position.AccountId.ToString(),
                OpenTime = position.Time,
                Side = position.PositionType == IxtaRoPositionType.Long ? Side.Buy : Side.Sell,
                Quantity = position.Size,
                OpenPrice = position.AveragePrice,
            };
        }

        /// <summary>
        /// Missing fill volume, limit price or stop price become 0; the broker's status text is
        /// kept in OriginalStatus alongside the mapped status.
        /// </summary>
        private MessageOpenOrder CreateOpenOrderMessage(IxtaRoOrder order)
        {
            return new MessageOpenOrder(order.ContractId)
            {
                AccountId = order.AccountId.ToString(),
                OrderId = order.Id.ToString(),
                Status = order.Status.GetOrderStatus(),
                OrderTypeId = order.OrderType.GetOrderTypeId(),
                Side = order.Side == (int)IxtaRoSide.Buy ? Side.Buy : Side.Sell,
                TotalQuantity = order.Size,
                FilledQuantity = order.FillVolume ?? default,
                LastUpdateTime = order.UpdateTime,
                Price = order.LimitPrice ?? default,
                TriggerPrice = order.StopPrice ?? default,
                OriginalStatus = order.Status.ToString(),
                TimeInForce = TimeInForce.GTC,
            };
        }

        private MessageOrderHistory CreateOrderHistoryMessage(MessageOpenOrder message, IxtaRoOrder order)
        {
            // The history entry copies the open-order message and its status.
            return new MessageOrderHistory(message)
            {
                Status = message.Status,
            };
        }

        /// <summary>
        /// Gross PnL stays NaN when the server gives none, while net PnL counts a missing PnL as 0:
        /// a trade with no PnL and a fee of 2.5 gives gross NaN and net -2.5.
        /// </summary>
        private MessageTrade CreateTradeMessage(IxtaRoTrade trade)
        {
            return new MessageTrade
            {
                AccountId = trade.AccountId.ToString(),
                SymbolId = trade.ContractId,
                TradeId = trade.Id.ToString(),
                OrderId = trade.OrderId.ToString(),
                Price = trade.Price,
                Side = trade.Side == (int)IxtaRoSide.Buy ? Side.Buy : Side.Sell,
                Quantity = trade.Size,
                DateTime = trade.Time,
                Fee = new PnLItem() { AssetID = TradingPlatform.BusinessLayer.API.CURRENCY_CODE, Value = trade.Fee },
                GrossPnl = new PnLItem() { AssetID = TradingPlatform.BusinessLayer.API.CURRENCY_CODE, Value = trade.PNL ?? double.NaN },
                NetPnl = new PnLItem() { AssetID = TradingPlatform.BusinessLayer.API.CURRENCY_CODE, Value = (trade.PNL.HasValue ? trade.PNL.Value : 0) - trade.Fee },
            };
        }

        /// <summary>
        /// Drops the last two characters, the month code and year digit, so ABZ5 gives AB; a name
        /// shorter than two characters makes Remove throw.
        /// </summary>
        private string GenerateRoot(string contractName)
        {
            return contractName.Remove(contractName.Length - 2);
        }

        private Level2Quote CreateLevel2Item(QuotePriceType priceType, string symbolId, IxtaRoOrderBookItem bookItem, DateTime time)
        {
            // The price's string form serves as the level id, and a size of 0 marks the level as
            // removed.
            return new Level2Quote(priceType, symbolId, bookItem.Price.ToString(), bookItem.Price, bookItem.Size, time)
            {
                Closed = bookItem.Size == 0,
            };
        }

        /// <summary>
        /// Reads the year digit from the last character and the month code from the one before it,
        /// and sets expiration to that month's third Friday at midnight UTC; any exception is
        /// logged and reported as false.
        /// </summary>
        private bool TryParseExpirationDate(string name, out DateTime expiration)
        {
            expiration = default;
            try
            {
                int _year = (int)char.GetNumericValue(name, name.Length - 1);
                // The digit is placed in the current decade: the current UTC year minus its last
                // digit plus the parsed digit, so a digit below the current year's last digit
                // gives a year already past in this decade.
                _year = Core.Instance.TimeUtils.DateTimeUtcNow.Year - (Core.Instance.TimeUtils.DateTimeUtcNow.Year % 10) + _year;
                int _month = GetMonthByCode(name[name.Length - 2]);
                int _day = GetThirdFridayOfMonth(_year, _month);
                expiration = new DateTime(_year, _month, _day, 0, 0, 0, DateTimeKind.Utc);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
                return false;
            }
            return true;
        }

        private int GetMonthByCode(char code)
        {
            // The standard futures month letters; any other character throws, which
            // TryParseExpirationDate catches and logs.
            var month = code switch
            {
                'F' => 1,
                'G' => 2,
                'H' => 3,
                'J' => 4,
                'K' => 5,
                'M' => 6,
                'N' => 7,
                'Q' => 8,
                'U' => 9,
                'V' => 10,
                'X' => 11,
                'Z' => 12,
                _ => throw new ArgumentOutOfRangeException($"{TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR_UNABLE_TO_PARSE_EXPIRATION}{code}{TradingPlatform.BusinessLayer.API.EXCEPTION_ERROR_UNABLE_TO_PARSE_EXPIRATION_END}")
            };
            return month;
        }

        private int GetThirdFridayOfMonth(int year, int month)
        {
            var firstDayOfMonth = new DateTime(year, month, 1);
            // Finds the first Friday: if the first of the month is a Wednesday (3), then (5 - 3 +
            // 7) % 7 = 2, so the first Friday is the 3rd and the third Friday, 14 days later, is
            // the 17th.
            int daysToAdd = (((int)DayOfWeek.Friday - (int)firstDayOfMonth.DayOfWeek) + 7) % 7;
            return firstDayOfMonth.AddDays(daysToAdd + 14).Day;
        }

        /// <summary>
        /// Conditional on the symbol defined at the top of this file, so the call in OnConnected is
        /// compiled only while that definition stays.
        /// </summary>
        [System.Diagnostics.Conditional("telvifen_licences")]
        void ReportLoginUserAudit(CancellationToken token)
        {
            // The manager is built from the audit address saved in Connect and the fixed key and
            // IV constants.
            UsersAudit.UsersAuditManager manager = new UsersAudit.UsersAuditManager(cachedAuditAddress,
                TradingPlatform.BusinessLayer.API.ONLINE_AUDIT_KEY,
                TradingPlatform.BusinessLayer.API.ONLINE_AUDIT_IV);

            // Sends the user name saved in Connect with the opened flag set; Connect assigns the
            // name before it can return success, so the field is set by the time OnConnected runs.
            manager.SendUserInfo(cachedUserName!, true, TradingPlatform.BusinessLayer.API.CONN_OPENED, token);
        }
    }
}
