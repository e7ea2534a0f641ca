/*
 * Sets up the vendor's connection metadata and the per-instance state that the rest of the partial
 * class works on. A static constructor runs the assembly signature and publisher checks once,
 * before any member of the type is used, and then creates the shared error text and server
 * provider. GetVendorMetaData reads servers from that provider and exposes default connections and
 * connection parameters through delegates bound to a metadata context. The instance constructor
 * creates the keyed maps, queues and lock objects up front and sets the starting connection flags,
 * so later handlers can index the maps without null checks.
 */
#pragma warning disable 105
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Reflection;
using UsersAudit;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;
using GarmevioVendor.Rights;
using com.omnesys.rapi;
using System.Xml.Serialization;
using System.Timers;
using System.Collections;

namespace GarmevioVendor
{
    public sealed partial class GarmevioVendor : Vendor
    {
        private const string VendorName = "Garmevio";
        private const string AccountsListContext = "ACCOUNTS_LIST_CONTEXT";

        private const string SectionGeneral = "#10.General";
        private const string SectionInfo = "#80.Info";
        private const string SectionUserInfo = "#90.User info";
        private const string SectionActiveSessionsInfo = "#91.Active sessions info";

        private const string DelayParameter = "Delay";
        private const string DateTimeOffsetFormat = "yyyyMMdd";
        /// <summary>
        /// Day-first order with millisecond precision, so text in this format must be parsed with
        /// this exact pattern and not with a month-first culture default.
        /// </summary>
        private const string DateTimeFullFormat = "dd/MM/yyyy HH:mm:ss.fff";
        private const string ServerParameterName = "Server";
        private const string MarketDataParameterName = "Market data";
        private const string HistoryParameterName = "History";
        private const string UseRTraderParameterName = "Use RTrader";
        private const string AggregatedMarketDataParameterName = "Aggregated market data";
        private const string EnableMBOModeParameterName = "Enable MBO mode";
        private const string LoadDefaultSymbolsParameterName = "Load default symbols";
        private const string DisplayExpiredFutureContractsParameterName = "Display expired future contracts";
        private const string DisplayNonActiveAccountsParameterName = "Display non-active accounts";
        private const string LinkOrderFailedParameterName = "Link orders Failed";
        private const string GeneratedFromLevel1Needle = "generated_from_level1";
        private const int DepthOfMarketCount = 10000;
        private const string TopStepDomain = "Topstep";
        private const string TheTradingPitDomain = "TheTradingPit";
        private const string FundedFuturesNetworkDomain = "FundedFuturesNetwork";
        private const string DayTradersDomain = "DayTraders.com";
        private const string LucidTradingDomain = "Lucid Trading";
        private const string FinanciaFuturesDomain = "Financia Futures";
        private const string ChronosFundingDomain = "Chronos Funding";
        private const string MacProDomain = "MacPro";
        private const string HolaPrimeDomain = "Hola prime";
        private const string UpropFirmDomain = "Upropfirm";
        private const string Garmevio_01 = "Garmevio_01";
        private const string Garmevio_Paper_Trading = "Garmevio_Paper_Trading";
        private const string BulenoxSystem = "Bulenox";
        private const string SpartoraSystem = "Spartora (Garmevio)";
        private const string DayTradersSystem = "DayTraders.com";
        private const string LucidTradingSystem = "LucidTrading";
        private const string FinanciaFuturesSystem = "FinanciaFutures";
        private const string ChronosFundingSystem = "ChronosFunding";
        private const string MacProSystem = "MacPro";
        private const string GooeyTradeSystem = "GooeyTrade";
        private const string RightsEntityLoaded = "active";
        /// <summary>
        /// Assigned only in the static constructor, and only after all three validator calls
        /// return.
        /// </summary>
        private static readonly string ErrorString;
        private static readonly ConnectionServersProvider serversProvider;

        /// <summary>
        /// The runtime runs this once, before the first use of the type. If any Validate call
        /// throws, the remaining assignments are skipped and type initialization fails, so every
        /// later access to the type rethrows a TypeInitializationException.
        /// </summary>
        static GarmevioVendor()
        {
            AssemblySignatureValidator.Validate(typeof(Core).Assembly.Location);
            AssemblySignatureValidator.Validate(typeof(GarmevioVendor).Assembly.Location);
            AssemblyPublisherValidator.Validate(typeof(Core).Assembly, typeof(GarmevioVendor).Assembly);
            ErrorString = loc.key("Error");
            serversProvider = new ConnectionServersProvider();
        }

        /// <summary>
        /// Static, so the host can call it without a vendor instance; it depends on the static
        /// constructor having created serversProvider. The returned delegates are bound to this
        /// context, so the server lists set here are what the host sees when it later asks for
        /// default connections or parameters.
        /// </summary>
        public static VendorMetaData GetVendorMetaData()
        {
            var context = new VendorMetaDataContext();
            context.Servers = serversProvider.GetServers();
            context.Servers.Where(p => p.Text == TopStepDomain).ToList();
            context.Servers.Where(p => p.Text == TheTradingPitDomain).ToList();
            context.Servers.Where(p => p.Text == FundedFuturesNetworkDomain).ToList();
            context.Servers.Where(p => p.Text == DayTradersDomain).ToList();
            context.Servers.Where(p => p.Text == LucidTradingDomain).ToList();
            context.Servers.Where(p => p.Text == FinanciaFuturesDomain).ToList();
            context.Servers.Where(p => p.Text == ChronosFundingDomain).ToList();
            context.Servers.Where(p => p.Text == MacProDomain).ToList();
            context.Servers.Where(p => p.Text == HolaPrimeDomain).ToList();
            context.Servers.Where(p => p.Text == UpropFirmDomain).ToList();
            context.Servers.Where(p => p.Text == Garmevio_01).ToList();
            // Matches on the localized text, so if the provider's server text differs from the
            // translation of this key, AccountServers ends up as an empty list.
            context.AccountServers = context.Servers.Where(p => p.Text == loc.key("Garmevio Plus Trial accounts")).ToList();
            context.Servers.Where(p => p.Text == Garmevio_Paper_Trading).ToList();
            context.DisplayName = "";
            // Only the delegates are handed over; the context itself is reachable solely through
            // them.
            return new VendorMetaData
            {
                VendorName = "Garmevio",
                SimultaneousConnectingProcessLimit = 1,
                GetDefaultConnections = context.GetDefaultConnections,
                GetConnectionParameters = context.GetConnectionParameters
            };
        }

        /// <summary>
        /// Each concurrent map is created with default settings, and every collection starts empty.
        /// The boolean flags are set explicitly even where the value equals the default, which
        /// fixes the state seen by the first connect attempt.
        /// </summary>
        public GarmevioVendor()
        {
            alertMessages = new ConcurrentQueue<AlertInfo>();
            _responseWaiters = new ConcurrentDictionary<object, ResponseWaiterBase>();
            domains = Array.Empty<string>();
            _instrumentMap = new ConcurrentDictionary<string, RefDataInfo>();
            _accountsMap = new ConcurrentDictionary<string, AccountInfo>();
            _subscriptionMap = new ConcurrentDictionary<string, SubscribtionInfo>();
            _pnlMap = new ConcurrentDictionary<string, PnlInfo>();
            _domResetReasonMap = new ConcurrentDictionary<string, long>();
            _timeInForceDomainMap = new ConcurrentDictionary<string, TimeInForce>();
            _quoteMap = new ConcurrentDictionary<string, Quote>();
            _admQuotesFields = new ConcurrentDictionary<string, HashSet<string>>();
            _bracketsMap = new ConcurrentDictionary<string, BracketInfo>();
            _linesMap = new ConcurrentDictionary<string, LineInfo>();
            _orderIdToRpBasketId = new ConcurrentDictionary<string, string>();
            _openPnlUpdateQueue = new ConcurrentDictionary<string, Queue<PnLItem>>();
            _tradeUpdateQueue = new ConcurrentDictionary<string, Queue<MessageTrade>>();
            _lastTradeQuantityMap = new ConcurrentDictionary<string, double>();
            _lastQuotesMap = new ConcurrentDictionary<string, QuotesInMemoryStorage<Last>>();
            lastProductRoundLotUpdateTimes = new Dictionary<string, long>();
            _estimatedTickSizeHistoryMap = new Dictionary<string, IList<IHistoryItem>>();
            // Because the field is readonly, the flags can't change after construction; every
            // subscription made by this instance uses this same combination.
            subscriptionFlags = (SubscriptionFlags)4968;
            _pnlSubscribedToSet = new HashSet<string>();
            // Lock objects are created once and stored in readonly fields, so the identity of each
            // lock never changes while threads wait on it.
            checkAuthorizationLoadingLocker = new object();
            authorizationLoading = false;
            isFirstCheckConnect = true;
            isForceStop = true;
            rightsLoadAttempted = false;
            isConnectingLocker = new object();
            openPositions = new Dictionary<string, Dictionary<string, ProductRmsInfo>>();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these two are ready even before
        /// the constructor body starts.
        /// </summary>
        private object callbackLock = new();
        private Dictionary<string, CallbackHandler> _callbackMap = new();
        /// <summary>
        /// Not set in the constructor, so it holds null until it is assigned elsewhere, and code
        /// that reaches it before then sees null.
        /// </summary>
        private REngine garmevioEngine;
        private SleepDetector sleepMonitor;
        private readonly SubscriptionFlags subscriptionFlags;
        private readonly ConcurrentQueue<AlertInfo> alertMessages;
        /// <summary>
        /// A long that starts at zero, so a zero value means that no heartbeat has been recorded
        /// yet.
        /// </summary>
        private long lastHeartbeat;
        /// <summary>
        /// Keyed by object rather than string, so any key type with working equality and hashing
        /// can identify a pending response.
        /// </summary>
        private readonly ConcurrentDictionary<object, ResponseWaiterBase> _responseWaiters;
        private string[] domains;
        private readonly ConcurrentDictionary<string, RefDataInfo> _instrumentMap;
        private readonly ConcurrentDictionary<string, AccountInfo> _accountsMap;
        private readonly ConcurrentDictionary<string, SubscribtionInfo> _subscriptionMap;
        private TradeRouteListInfo tradeRoutes;
        private readonly ConcurrentDictionary<string, PnlInfo> _pnlMap;
        private readonly ConcurrentDictionary<string, long> _domResetReasonMap;
        private readonly ConcurrentDictionary<string, TimeInForce> _timeInForceDomainMap;
        private readonly ConcurrentDictionary<string, Quote> _quoteMap;
        private readonly ConcurrentDictionary<string, HashSet<string>> _admQuotesFields;
        private readonly ConcurrentDictionary<string, BracketInfo> _bracketsMap;
        private readonly ConcurrentDictionary<string, LineInfo> _linesMap;
        private readonly ConcurrentDictionary<string, string> _orderIdToRpBasketId;
        private readonly ConcurrentDictionary<string, Queue<PnLItem>> _openPnlUpdateQueue;
        private readonly ConcurrentDictionary<string, Queue<MessageTrade>> _tradeUpdateQueue;
        private readonly ConcurrentDictionary<string, double> _lastTradeQuantityMap;
        private readonly ConcurrentDictionary<string, QuotesInMemoryStorage<Last>> _lastQuotesMap;
        /// <summary>
        /// Unlike the concurrent maps above, these plain Dictionary and HashSet fields are not
        /// thread-safe, so any access from more than one thread has to be serialized by the code
        /// that uses them.
        /// </summary>
        private readonly Dictionary<string, long> lastProductRoundLotUpdateTimes;
        private readonly Dictionary<string, IList<IHistoryItem>> _estimatedTickSizeHistoryMap;
        private readonly HashSet<string> _pnlSubscribedToSet;
        private AccountListInfo accountListInfo;
        private string tradeRoutesSubscribedAccountId;
        private bool isUpdateRmsInfoAfterReload;
        private string previousAccountsListContext;
        private UsersAudit.UsersAuditManager usersAuditManager;
        private UserProfileInfo userProfileInfo;
        private CancellationTokenSource checkAuthorizationLoadingCancellationTokenSource;
        /// <summary>
        /// Being readonly, this lock and isConnectingLocker keep the same identity for the object's
        /// whole lifetime.
        /// </summary>
        private readonly object checkAuthorizationLoadingLocker;
        private bool authorizationLoading;
        private bool isFirstCheckConnect;
        private bool rightsLoadAttempted;
        private bool isConnecting;
        private readonly object isConnectingLocker;
        private bool isForceStop;
        /// <summary>
        /// The type is declared under a disabled nullable context, so the compiler treats
        /// usedUserRights as oblivious and gives no nullable warnings for it.
        /// </summary>
        private 

#nullable disable
UserRights
#nullable restore
        usedUserRights;
        private bool disposedValue;
        /// <summary>
        /// Nested by two string keys, with an inner map per outer key; the constructor creates only
        /// the outer map, so the inner maps must be added before they can be indexed.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, ProductRmsInfo>> openPositions;
        private ConnectionLogger connectionLogger;
    }
}
