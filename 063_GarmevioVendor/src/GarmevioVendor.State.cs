using System.Collections.Concurrent;
using com.omnesys.rapi;
using GarmevioVendor.Properties;
using TradingPlatform.BusinessLayer;

namespace GarmevioVendor
{
    /// <summary>
    /// The vendor's state that ConstructionAndFields lacks, and the other names that some pieces still use for its
    /// fields.
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        // The last request id.
        private long lastRequestId;

        // The callbacks that the engine logs in with, and the alerts that they queue for Connect.
        private GarmevioCallbacksRegistrar callbacksRegistrar;

        // The connection: user, server configurations, options read by Connect.
        private string loginUserName;
        private string password;
        private bool isLive;
        private readonly ServerConfigurationProvider serverConfigurationProvider = new ServerConfigurationProvider();
        private IGarmevioMessageRulesProvider 쓥쓯;
        private bool skipMarketData, alwaysWriteEngineLog, 쓥쒁, 쓥쓺, includeInactiveAccounts;

        // Accounts by id.
        private ConcurrentDictionary<string, AccountInfo> accounts => _accountsMap;

        // Instruments by symbol id.
        private ConcurrentDictionary<string, RefDataInfo> symbols => _instrumentMap;

        // Positions (PnL lines) by position id.
        private ConcurrentDictionary<string, PnlInfo> positions => _pnlMap;

        // Realized PnL and trades waiting for their position's update, by position id.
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

        // The by-order books by symbol id.
        private readonly ConcurrentDictionary<string, DboData> dboSymbol = new ConcurrentDictionary<string, DboData>();

        // The rules provider that Connect picks for the connection (its trading mode); the accounts' fixed request id.
        private GarmevioConnectorPlugin _mode => (GarmevioConnectorPlugin)쓥쓯;
        private static object AccountListInfoRequestId => Resources.AccountsRequestContext();

        // What the login task needs from Connect: the server's connection points and whether history is wanted.
        private ServerConfiguration serverParams;
        private bool connectHistory;
    }
}
