using System.Collections.Concurrent;
using com.omnesys.rapi;
using GarmevioVendor.Properties;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;

namespace GarmevioVendor
{
    /// <summary>
    /// The vendor's state, which its pieces name in three dialects (obfuscated, m_/_r, and ConstructionAndFields' names): each other
    /// name is joined here to the field that ConstructionAndFields declares, and what it lacks is declared once.
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        // The engine.
        private REngine engine => garmevioEngine;
        private REngine _rEngine => garmevioEngine;
        private REngine m_MyREngine => garmevioEngine;
        private REngine re => garmevioEngine;

        // Requests waiting for their answer, by request id (the context the engine hands back).
        private ConcurrentDictionary<object, ResponseWaiterBase> waiters => _responseWaiters;
        private ConcurrentDictionary<object, ResponseWaiterBase> m_Waiters => _responseWaiters;
        private ConcurrentDictionary<object, ResponseWaiterBase> _waiters => _responseWaiters;

        // The last request id.
        private long lastRequestId;
        private ref long _requestId => ref lastRequestId;
        private ref long m_RequestId => ref lastRequestId;

        // The callbacks that the engine logs in with, and the alerts that they queue for Connect.
        private GarmevioCallbacksRegistrar callbacksRegistrar;
        private ConcurrentQueue<AlertInfo> m_AlertsQueue => alertMessages;

        // The connection: user, server configurations, options read by Connect.
        private string loginUserName;
        private string password;
        private bool isLive;
        private readonly ServerConfigurationProvider serverConfigurationProvider = new ServerConfigurationProvider();
        private IGarmevioMessageRulesProvider 쓥쓯;
        private bool skipMarketData, alwaysWriteEngineLog, 쓥쒁, 쓥쓺, includeInactiveAccounts;

        // Calls into the engine are serialized on one lock.
        private object thisLock => callbackLock;

        // Accounts by id.
        private ConcurrentDictionary<string, AccountInfo> accounts => _accountsMap;
        private ConcurrentDictionary<string, AccountInfo> m_Accounts => _accountsMap;
        private ConcurrentDictionary<string, AccountInfo> _accountInfos => _accountsMap;

        // Instruments by symbol id.
        private ConcurrentDictionary<string, RefDataInfo> _symbols => _instrumentMap;
        private ConcurrentDictionary<string, RefDataInfo> symbols => _instrumentMap;
        private ConcurrentDictionary<string, RefDataInfo> _refDataInfos => _instrumentMap;

        // Subscriptions by symbol id.
        private ConcurrentDictionary<string, SubscribtionInfo> subscribtions => _subscriptionMap;
        private ConcurrentDictionary<string, SubscribtionInfo> _subscriptions => _subscriptionMap;
        private SubscriptionFlags _defaultSubscriptionFlags => subscriptionFlags;

        // Positions (PnL lines) by position id.
        private ConcurrentDictionary<string, PnlInfo> positions => _pnlMap;

        // Last quotes, the fields that admin quotes carried, and recent trades by symbol.
        private ConcurrentDictionary<string, Quote> lastQuotes => _quoteMap;
        private ConcurrentDictionary<string, QuotesInMemoryStorage<Last>> lastsInMemory => _lastQuotesMap;

        // Brackets and order lines by order number; the order's linked orders and time in force by order id.
        private ConcurrentDictionary<string, BracketInfo> brackets => _bracketsMap;
        private ConcurrentDictionary<string, LineInfo> lineInfos => _linesMap;
        private ConcurrentDictionary<string, LineInfo> lines => _linesMap;

        // Realized PnL and trades waiting for their position's update, by position id.
        private ConcurrentDictionary<string, Queue<PnLItem>> pnLsRealized => _openPnlUpdateQueue;
        private ConcurrentDictionary<string, Queue<MessageTrade>> tradesParticularRealized => _tradeUpdateQueue;
        private readonly object queueLock = new object();
        private readonly ConcurrentDictionary<string, long> volumesInOrders = new ConcurrentDictionary<string, long>();
        private readonly ConcurrentDictionary<string, long> signedPositionQuantities = new ConcurrentDictionary<string, long>();
        private readonly ConcurrentDictionary<string, double> accountBalances = new ConcurrentDictionary<string, double>();

        // Market data bookkeeping.
        private readonly HashSet<string> SnapshotReceived = new HashSet<string>();
        private readonly ConcurrentDictionary<string, long> PreviousTradeTime = new ConcurrentDictionary<string, long>();
        private readonly ConcurrentDictionary<string, Level2Quote> _level2Quotes = new ConcurrentDictionary<string, Level2Quote>();
        private readonly HashSet<string> _subscribedAggregatedLevel2 = new HashSet<string>();
        private readonly HashSet<string> _supportedExchanges = new HashSet<string>();

        // Options.
        private bool isWriteFile;
        private bool _callbacksOnly;
        private bool _showInactiveAccounts;
        private bool _EnableAllAccounts;
        private bool _userStateAccountRemoved;
        private string _hitIb;
        private string requestTimeoutText;
        private int fullPageSize;

        // Level-2 subscribers (platform symbol ids) by subscription id, and the by-order books by symbol id.
        private ConcurrentDictionary<string, HashSet<string>> level2Subs => _admQuotesFields;
        private ConcurrentDictionary<string, HashSet<string>> _aggregatedLevel2Subscribers => _admQuotesFields;
        private readonly ConcurrentDictionary<string, DboData> dboSymbol = new ConcurrentDictionary<string, DboData>();

        // Per-account product risk settings (commission rates) by product code.
        private Dictionary<string, Dictionary<string, ProductRmsInfo>> m_ProductRms => openPositions;
        private Dictionary<string, Dictionary<string, ProductRmsInfo>> prices => openPositions;

        // Fills and realized PnL waiting to be paired, by account; tick history already loaded, by range.

        // The rules provider that Connect picks for the connection (its trading mode); the accounts' fixed request id.
        private GarmevioConnectorPlugin _mode => (GarmevioConnectorPlugin)쓥쓯;
        private static object AccountListInfoRequestId => Resources.AccountsRequestContext();

        // What the login task needs from Connect: the server's connection points and whether history is wanted.
        private ServerConfiguration serverParams;
        private bool connectHistory;
    }
}
