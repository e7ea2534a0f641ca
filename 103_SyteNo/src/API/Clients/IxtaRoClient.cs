/*
 * Connects a desktop trading client to a remote service and exposes its data as events and plain
 * method calls. Connect logs in over REST for a bearer token, then opens two SignalR hubs with
 * that token: one for market data and one for user data. REST helpers send JSON POSTs and turn
 * each reply, or any failure, into a response object, so callers get an error string instead of an
 * exception. Hub messages go to On_* handlers, which build model items and raise the public events
 * and callbacks. Subscriptions are kept in subscribers and subscribedAccounts so they can be sent
 * again after a reconnect. Two timers run after Connect and raise OnShutdownSignal; Disconnect
 * stops everything once.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SyteNo.API.REST.Models;
using SyteNo.API.REST.Requests;
using SyteNo.API.REST.Responses;
using SyteNo.API.RTD;
using SyteNo.API.RTD.Models;
using SyteNo.API.RTD.Responses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using TradingPlatform.BusinessLayer;

namespace SyteNo.API.Clients
{
    /// <summary>
    /// One instance holds one login. The session token, both hub connections and the subscription
    /// state are shared by every member. Connect must succeed before any REST call that needs the
    /// token and before any subscribe call.
    /// </summary>
    [Obfuscation(Exclude = true)]
    internal class IxtaRoClient
    {
        /// <summary>
        /// Sent in the login request. The username is also part of the verification key, so it must
        /// be set before GenerateVerifyKey runs in the constructor.
        /// </summary>
        private readonly string username;
        private readonly string password;

        /// <summary>
        /// APP_ID goes into the login request, into the verification key and into the
        /// px-application-id header of every request that needs the token.
        /// </summary>
        private const string APP_ID = "YOUR_APP_ID";
        private const string SECRET_KEY = "YOUR_SECRET_KEY";
        /// <summary>
        /// Sent as the px-application-type header on requests that need the token.
        /// </summary>
        private const string APP_TYPE = "Mitano-desktop";

        /// <summary>
        /// Filled from Core.Instance.CurrentVersion and sent as the px-application-version header.
        /// </summary>
        private readonly string appVersion;
        /// <summary>
        /// The raw device id goes into the login request and the verification key. hashedDeviceId,
        /// its SHA-256 in base64, is sent instead as the px-device-id header.
        /// </summary>
        private readonly string deviceId;
        private readonly string verificationKey;
        private readonly string hashedDeviceId;

        /// <summary>
        /// Supplies RestEndPoint for all REST calls and the pings, and the two hub endpoints used
        /// by Connect.
        /// </summary>
        private readonly IxtaRoClientSettings settings;
        /// <summary>
        /// One serializer reads every REST reply. It is set to UTC, so DateTime values in responses
        /// are returned as UTC.
        /// </summary>
        private readonly JsonSerializer jsonSerializer;

        private readonly System.Timers.Timer sessionTimer;
        /// <summary>
        /// Interval in milliseconds: 84,600,000 ms is 84,600 s, or 23.5 hours. When it elapses the
        /// timer raises OnShutdownSignal; it does not renew the token.
        /// </summary>
        private const int SESSION_TIME = 84600000;

        /// <summary>
        /// Empty until Connect stores the login token. CreatePrivateHttpClient and the hubs'
        /// AccessTokenProvider lambdas read this field each time they run, not a copy taken at
        /// build time.
        /// </summary>
        private string sessionToken;

        /// <summary>
        /// Sent as Limit in every history request, so one GetCandleHistory call asks for no more
        /// than 1000 bars.
        /// </summary>
        public const int MAX_CANDLE_HISTORY_BAR_COUNT = 1000;

        /// <summary>
        /// Both stay null until Connect builds them, so subscribe, unsubscribe and reconnect
        /// methods must not run before Connect.
        /// </summary>
        private HubConnection hubMarketDataConnection;
        private HubConnection hubUserDataConnection;

        /// <summary>
        /// Changed only by a ping that succeeds. It holds the elapsed time of the whole SendPong
        /// call, including HttpClient creation.
        /// </summary>
        public TimeSpan RoundTripTime { get; private set; }

        /// <summary>
        /// These names choose which hub SetupRTDEvents, Resubscribe and RTDConnectionReconnected
        /// work on. Any name other than the market one is treated as the user-data hub.
        /// </summary>
        private const string MARKET_DATA_RTD_CONNECTION_NAME = "MarketDataHub";
        private const string USER_DATA_RTD_CONNECTION_NAME = "UserDataHub";

        /// <summary>
        /// One entry per contract Id, shared by the quote, trade and depth subscriptions. The
        /// subscriber keeps the best bid/ask and order-book state that On_MarketDepth and On_Quote
        /// read and change.
        /// </summary>
        private readonly ConcurrentDictionary<string, IxtaRoRTDSubscriber> subscribers;
        /// <summary>
        /// Accounts whose order, position and trade streams Resubscribe sends again. A plain List,
        /// with duplicates kept out by SubscribeUserData.
        /// </summary>
        private readonly List<int> subscribedAccounts;

        #region Ping-Pong

        /// <summary>
        /// Every 5000 ms PingPongTimerHandler runs SendPong. One failed ping is enough to raise
        /// OnShutdownSignal.
        /// </summary>
        private readonly System.Timers.Timer pingPongTimer;
        private const int PING_PONG_INTERVAL = 5000;
        /// <summary>
        /// SendPong needs the response body to equal this string exactly, case-sensitive and with
        /// no whitespace.
        /// </summary>
        private const string PONG_RESPONSE = "pong";
        private Ping Ping;

        #endregion

        #region Consts

        /// <summary>
        /// Set once by the first Disconnect. Later calls see it and return without any teardown.
        /// </summary>
        private bool isDisconnected;
        /// <summary>
        /// A single slot, so two Disconnect calls cannot tear down the timers and hubs at the same
        /// time.
        /// </summary>
        private readonly SemaphoreSlim lockDisconnect;

        #endregion

        #region Events

        /// <summary>
        /// Market-data events. They are raised on the hub's callback thread, with the subscriber's
        /// contract and an item built from the gateway payload.
        /// </summary>
        internal delegate void IxtaRoQuoteReceiveEvent(IxtaRoContract contract, IxtaRoQuoteItem quote);
        public event IxtaRoQuoteReceiveEvent OnNewQuote;
        internal delegate void IxtaRoLastReceiveEvent(IxtaRoContract contract, IxtaRoLastItem last);
        public event IxtaRoLastReceiveEvent OnNewLast;
        internal delegate void IxtaRoDayBarReceiveEvent(IxtaRoContract contract, IxtaRoDayBarItem dayBar);
        public event IxtaRoDayBarReceiveEvent OnNewDayBar;
        internal delegate void IxtaRoOrderBookSnapshotReceiveEvent(IxtaRoContract contract, IxtaRoOrderBook book);
        public event IxtaRoOrderBookSnapshotReceiveEvent OnNewOrderBookSnapshot;
        internal delegate void IxtaRoOrderBookUpdateReceiveEvent(IxtaRoContract contract, IxtaRoOrderBook book);
        public event IxtaRoOrderBookUpdateReceiveEvent OnNewOrderBookUpdate;

        /// <summary>
        /// These are public delegate fields, not events. Assigning one replaces any earlier
        /// handler, and callers outside the class can invoke them.
        /// </summary>
        public Action<IxtaRoAccount> OnAccountsUpdated;
        public Action<IxtaRoOrder> OnOrdersUpdated;
        /// <summary>
        /// The second argument is true only when the gateway reports the position as Deleted.
        /// </summary>
        public Action<IxtaRoPosition, bool /*bool isDelete*/> OnPositionsUpdated;
        public Action<IxtaRoTrade> OnTradesUpdated;

        /// <summary>
        /// Raised when the market hub closes, when the session timer elapses, or when a ping fails.
        /// </summary>
        public Action OnShutdownSignal;
        /// <summary>
        /// Raised when the user hub sends GatewayUserLogout.
        /// </summary>
        public Action OnUserDisconnect;
        public Action OnAccountDeleted;
        #endregion

        /// <summary>
        /// Assignment order matters: username and deviceId must be set before GenerateVerifyKey
        /// reads them. The timers are built here, but only Connect starts them.
        /// </summary>
        public IxtaRoClient(string username, string password, IxtaRoClientSettings settings)
        {
            this.username = username;
            this.password = password;
            this.settings = settings;

            this.deviceId = Platform.Utils.Encryptor.UnicDeviceId;
            this.verificationKey = this.GenerateVerifyKey();
            // SHA-256 of the UTF-8 device id, encoded as base64. The result is a fixed
            // 44-character string that is sent as a header in place of the raw id.
            this.hashedDeviceId = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(this.deviceId)));
            this.appVersion = Core.Instance.CurrentVersion.ToString();

            this.jsonSerializer = new JsonSerializer();
            this.jsonSerializer.DateTimeZoneHandling = DateTimeZoneHandling.Utc;

            this.sessionTimer = new System.Timers.Timer(SESSION_TIME);
            this.sessionTimer.Elapsed += this.SessionTimer_Elapsed;
            // AutoReset makes the session timer fire again every 23.5 hours until Disconnect stops
            // it.
            this.sessionTimer.AutoReset = true;

            this.subscribers = new ConcurrentDictionary<string, IxtaRoRTDSubscriber>();
            this.subscribedAccounts = new List<int>();

            this.pingPongTimer = new System.Timers.Timer(PING_PONG_INTERVAL);
            this.pingPongTimer.Elapsed += this.PingPongTimerHandler;
            this.pingPongTimer.AutoReset = true;

            this.Ping = new Ping();

            this.isDisconnected = false;
            this.lockDisconnect = new SemaphoreSlim(1, 1);
        }

        #region Connection

        /// <summary>
        /// Blocking login and hub start-up. Returns true only when a token was received and neither
        /// hub threw while starting. The error string comes from GetAuthToken first; a failed hub
        /// start overwrites it, and a user hub failure replaces a market hub failure.
        /// </summary>
        internal virtual bool Connect(CancellationToken token, out string error)
        {
            var authToken = this.GetAuthToken(token, out error);
            if (!string.IsNullOrEmpty(authToken))
            {
                this.sessionToken = authToken;

                // Both timers start before either hub connects. A ping failing during hub start-up
                // can therefore already raise OnShutdownSignal.
                this.sessionTimer.Start();
                this.pingPongTimer.Start();

                // The token is sent in the query string and also by AccessTokenProvider. The
                // provider reads the current sessionToken each time it is asked.
                this.hubMarketDataConnection = new HubConnectionBuilder()
                    .WithUrl(this.settings.MarketRTDEndPoint + "?access_token=" + this.sessionToken, options =>
                    {
                        // SignalR allows SkipNegotiation only with WebSockets as the only
                        // transport, so these two settings must change together.
                        options.SkipNegotiation = true;
                        options.Transports = Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets;
                        options.AccessTokenProvider = () => Task.FromResult(sessionToken);
                    })
                    .AddNewtonsoftJsonProtocol()
                    .Build();

                try
                {
                    // Waits synchronously for the connection. Cancelling the token stops the start
                    // and shows up as an exception message in error.
                    this.hubMarketDataConnection.StartAsync(token).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    // The failure is recorded, but the hub object stays in place and its handlers
                    // are still registered below.
                    error = ex.Message;
                }
                // Registers the GatewayDepth, GatewayQuote and GatewayTrade handlers on the market
                // hub.
                this.SetupRTDEvents(MARKET_DATA_RTD_CONNECTION_NAME);

                // Any Closed event on the market hub raises OnShutdownSignal. The user hub gets no
                // Closed handler.
                this.hubMarketDataConnection.Closed += (s) =>
                {
                    this.OnShutdownSignal?.Invoke();
                    return Task.CompletedTask;
                };

                // Built exactly like the market hub, with the user-data endpoint.
                this.hubUserDataConnection = new HubConnectionBuilder()
                    .WithUrl(this.settings.UserRTDEndPoint + "?access_token=" + this.sessionToken, options =>
                    {
                        options.SkipNegotiation = true;
                        options.Transports = Microsoft.AspNetCore.Http.Connections.HttpTransportType.WebSockets;
                        options.AccessTokenProvider = () => Task.FromResult(sessionToken);
                    })
                    .AddNewtonsoftJsonProtocol()
                    .Build();

                try
                {
                    this.hubUserDataConnection.StartAsync(token).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }

                // Registers the account, order, position, trade and logout handlers on the user
                // hub.
                this.SetupRTDEvents(USER_DATA_RTD_CONNECTION_NAME);
            }

            // Example: a token was received and the market hub started, but the user hub threw.
            // error now holds that message, so the result is false, while the timers keep running.
            return string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(authToken);
        }

        /// <summary>
        /// Idempotent teardown: stops and unhooks both timers, logs the session out over REST, then
        /// stops and disposes both hubs. Any exception is logged, not thrown.
        /// </summary>
        internal virtual async Task Disconnect()
        {
            // A second caller waits here and then finds isDisconnected already set.
            await this.lockDisconnect.WaitAsync();

            try
            {
                if (this.isDisconnected)
                    return;

                // Set before the teardown steps, so an exception partway through still stops a
                // retry on a later call.
                this.isDisconnected = true;
                this.sessionTimer.Stop();
                // The handler is unhooked before Dispose so a pending Elapsed does not call back
                // into a torn-down client.
                this.sessionTimer.Elapsed -= this.SessionTimer_Elapsed;
                this.sessionTimer.Dispose();

                this.pingPongTimer.Stop();
                this.pingPongTimer.Elapsed -= this.PingPongTimerHandler;
                this.pingPongTimer.Dispose();

                // Logout still uses sessionToken over REST, so it runs before the hubs stop. A
                // logout error is only logged, and teardown goes on.
                this.LogOutSession(out var error);

                if (!string.IsNullOrEmpty(error))
                    Core.Instance.Loggers.Log("[IxtaRoClient.Disconnect stage 2]: " + error, LoggingLevel.System);

                await this.hubMarketDataConnection.StopAsync();
                await this.hubMarketDataConnection.DisposeAsync();

                await this.hubUserDataConnection.StopAsync();
                await this.hubUserDataConnection.DisposeAsync();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log("[IxtaRoClient.Disconnect exception]: " + ex.Message, LoggingLevel.System);
            }
            finally
            {
                // Released in finally so an exception in teardown cannot leave later Disconnect
                // calls waiting forever.
                this.lockDisconnect.Release();
            }
        }

        #endregion

        #region REST

        /// <summary>
        /// The REST readers below share one pattern. A null reply gives a fixed error and an empty
        /// result. A reply of the expected type gives its ErrorMessage (or empty) and its payload,
        /// which may itself be null if the server left it out. A plain base reply, which
        /// SendRestRequest makes on any exception, gives its message and an empty result.
        /// </summary>
        internal IxtaRoAccount[] GetAccount(CancellationToken token, out string error)
        {
            // Asks the server for active accounts only.
            var req = new { OnlyActive = true };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseAccount>(this.settings.RestEndPoint, "/api/Account/search", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoAccount[] { };
            }

            // SendRestRequest returns a plain base object only when it caught an exception. This
            // type test separates a server reply from a transport, parse or cancellation failure.
            if (responseBase is IxtaRoRestResponseAccount response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Accounts;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoAccount[] { };
            }
        }

        /// <summary>
        /// Text search over contracts, with Live set to false.
        /// </summary>
        internal IxtaRoContract[] GetContracts(string searchText, CancellationToken token, out string error)
        {
            var req = new { Live = false, SearchText = searchText };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseContracts>(this.settings.RestEndPoint, "/api/Contract/search", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoContract[] { };
            }

            if (responseBase is IxtaRoRestResponseContracts response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Contracts;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoContract[] { };
            }
        }

        /// <summary>
        /// On failure returns a new, empty IxtaRoContract rather than null, so callers must check
        /// error instead of testing for null.
        /// </summary>
        internal IxtaRoContract GetContract(string id, CancellationToken token, out string error)
        {
            var req = new { Live = false, ContractId = id };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseContract>(this.settings.RestEndPoint, "/api/Contract/searchById", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoContract();
            }

            if (responseBase is IxtaRoRestResponseContract response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Contract;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoContract();
            }
        }

        /// <summary>
        /// GetAggregationData splits the aggregation into a base unit and a multiplier.
        /// IncludePartialBar asks for the still-forming last bar, so the final bar may change on a
        /// later call.
        /// </summary>
        internal IxtaRoBar[] GetCandleHistory(string contractId, DateTime startTime, DateTime endTime, HistoryAggregation aggregation, CancellationToken token, out string error)
        {
            var aggregationData = IxtaRoExtension.GetAggregationData(aggregation);

            var req = new IxtaRoHistoryRequest()
            {
                ContractId = contractId,
                StartTime = startTime,
                EndTime = endTime,
                Unit = aggregationData.Base,
                UnitNumber = aggregationData.Multiplier,
                Limit = MAX_CANDLE_HISTORY_BAR_COUNT,
                IncludePartialBar = true,
            };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseBar>(this.settings.RestEndPoint, "/api/History/retrieveBars", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoBar[] { };
            }

            if (responseBase is IxtaRoRestResponseBar response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Bars;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoBar[] { };
            }
        }

        /// <summary>
        /// Open positions for one account.
        /// </summary>
        internal IxtaRoPosition[] GetOpenPositions(int accId, CancellationToken token, out string error)
        {
            var req = new { AccountId = accId };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponsePositions>(this.settings.RestEndPoint, "/api/Position/searchOpen", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoPosition[] { };
            }

            if (responseBase is IxtaRoRestResponsePositions response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Positions;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoPosition[] { };
            }
        }

        /// <summary>
        /// A null request returns null without a network call. In every other case the caller gets
        /// an IxtaRoRestResponsePlaceOrder, or null when the reply body deserialized to null.
        /// </summary>
        internal IxtaRoRestResponsePlaceOrder PlaceOrder(IxtaRoPlaceOrderRequest request, CancellationToken token)
        {
            if (request == null)
                return null;

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponsePlaceOrder>(this.settings.RestEndPoint, "/api/Order/place", request, token);

            // Example: on a timeout SendRestRequest returns a base object with Success false and
            // the exception message. That object is copied into a new place-order response, so its
            // order-specific fields stay at their defaults.
            return (responseBase != null && responseBase is not IxtaRoRestResponsePlaceOrder)
                ? new IxtaRoRestResponsePlaceOrder { ErrorCode = responseBase.ErrorCode, ErrorMessage = responseBase.ErrorMessage, Success = responseBase.Success }
                : responseBase as IxtaRoRestResponsePlaceOrder;
        }

        /// <summary>
        /// Returns the raw base response; the caller reads Success and ErrorMessage. A null request
        /// returns null.
        /// </summary>
        internal IxtaRoRestResponseBase ModifyOrder(IxtaRoModifyOrderRequest request, CancellationToken token)
        {
            if (request == null)
                return null;

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseBase>(this.settings.RestEndPoint, "/api/Order/modify", request, token);

            return responseBase;
        }

        /// <summary>
        /// Same shape as ModifyOrder, posted to the cancel endpoint.
        /// </summary>
        internal IxtaRoRestResponseBase CancelOrder(IxtaRoCancelOrderRequest request, CancellationToken token)
        {
            if (request == null)
                return null;

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseBase>(this.settings.RestEndPoint, "/api/Order/cancel", request, token);

            return responseBase;
        }

        /// <summary>
        /// Same shape as ModifyOrder, posted to the close-contract endpoint.
        /// </summary>
        internal IxtaRoRestResponseBase ClosePosition(IxtaRoClosePositionRequest request, CancellationToken token)
        {
            if (request == null)
                return null;

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseBase>(this.settings.RestEndPoint, "/api/Position/closeContract", request, token);

            return responseBase;
        }

        /// <summary>
        /// Working orders for one account.
        /// </summary>
        internal IxtaRoOrder[] GetOpenOrders(int accId, CancellationToken token, out string error)
        {
            var req = new { AccountId = accId };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseOrders>(this.settings.RestEndPoint, "/api/Order/searchOpen", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoOrder[] { };
            }

            if (responseBase is IxtaRoRestResponseOrders response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Orders;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoOrder[] { };
            }
        }

        /// <summary>
        /// Orders between startTime and endTime for one account, sent as StartTimestamp and
        /// EndTimestamp.
        /// </summary>
        internal IxtaRoOrder[] GetOrdersHistory(int accountId, DateTime startTime, DateTime endTime, CancellationToken token, out string error)
        {
            var req = new IxtaRoHistoryOrderRequest()
            {
                AccountId = accountId,
                StartTimestamp = startTime,
                EndTimestamp = endTime
            };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseOrders>(this.settings.RestEndPoint, "/api/Order/search", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoOrder[] { };
            }

            if (responseBase is IxtaRoRestResponseOrders response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Orders;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoOrder[] { };
            }
        }

        /// <summary>
        /// Uses the same request type as the order history, posted to the trade search endpoint.
        /// </summary>
        internal IxtaRoTrade[] GetTrades(int accountId, DateTime startTime, DateTime endTime, CancellationToken token, out string error)
        {
            var req = new IxtaRoHistoryOrderRequest()
            {
                AccountId = accountId,
                StartTimestamp = startTime,
                EndTimestamp = endTime
            };

            var responseBase = this.SendPrivatePostRequest<IxtaRoRestResponseTrade>(this.settings.RestEndPoint, "/api/Trade/search", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return new IxtaRoTrade[] { };
            }

            if (responseBase is IxtaRoRestResponseTrade response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.Trades;
            }
            else
            {
                error = responseBase.ErrorMessage.ToString();
                return new IxtaRoTrade[] { };
            }
        }

        #endregion

        /// <summary>
        /// Liveness check: a plain GET to RestEndPoint plus "/hubs/user" with a new HttpClient that
        /// carries no token or custom headers. Returns true only for a success status whose body is
        /// exactly "pong". It blocks the calling timer thread until done.
        /// </summary>
        internal bool SendPong()
        {
            var result = false;
            try
            {
                using (var http = new HttpClient())
                {
                    var response = http.GetAsync(this.settings.RestEndPoint + "/hubs/user").GetAwaiter().GetResult();

                    if (response.IsSuccessStatusCode)
                    {
                        var content = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                        if (content == PONG_RESPONSE)
                            result = true;
                    }
                }
            }
            catch (Exception) { }

            return result;
        }

        #region Subscribe

        /// <summary>
        /// The public subscribe/unsubscribe pairs below only choose the subscription type for the
        /// shared private methods.
        /// </summary>
        public void SubscribeQuote(IxtaRoContract contract) => this.Subscribe(contract, IxtaRoSubscribeType.Quote);

        public void UnsubscribeQuote(IxtaRoContract contract) => this.Unsubscribe(contract, IxtaRoSubscribeType.Quote);

        public void SubscribeLevel2(IxtaRoContract contract) => this.Subscribe(contract, IxtaRoSubscribeType.Level2);

        public void UnsubscribeLevel2(IxtaRoContract contract) => this.Unsubscribe(contract, IxtaRoSubscribeType.Level2);

        public void SubscribeLast(IxtaRoContract contract) => this.Subscribe(contract, IxtaRoSubscribeType.Last);

        public void UnsubscribeLast(IxtaRoContract contract) => this.Unsubscribe(contract, IxtaRoSubscribeType.Last);

        /// <summary>
        /// Adds a subscriber for the contract the first time any type is subscribed, then asks the
        /// market hub for the stream. InvokeAsync is not awaited, so a server-side failure is not
        /// seen here.
        /// </summary>
        private void Subscribe(IxtaRoContract contract, IxtaRoSubscribeType subscribeType)
        {
            // If another thread adds the same Id between the check and TryAdd, TryAdd returns
            // false and that entry is kept.
            if (!this.subscribers.ContainsKey(contract.Id))
            {
                this.subscribers.TryAdd(contract.Id, new IxtaRoRTDSubscriber(contract));
            }

            switch (subscribeType)
            {
                case IxtaRoSubscribeType.Quote:
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractQuotes", contract.Id);
                    break;
                case IxtaRoSubscribeType.Last:
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractTrades", contract.Id);
                    break;
                case IxtaRoSubscribeType.Level2:
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractMarketDepth", contract.Id);
                    break;
            }
        }

        /// <summary>
        /// Removes the contract's single shared entry before sending the hub call. If no entry
        /// exists, the method returns early without asking the hub to unsubscribe.
        /// </summary>
        private void Unsubscribe(IxtaRoContract contract, IxtaRoSubscribeType subscribeType)
        {
            if (!this.subscribers.TryRemove(contract.Id, out var sub))
                return;

            switch (subscribeType)
            {
                case IxtaRoSubscribeType.Quote:
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractQuotes", contract.Id);
                    break;
                case IxtaRoSubscribeType.Last:
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractTrades", contract.Id);
                    break;
                case IxtaRoSubscribeType.Level2:
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractMarketDepth", contract.Id);
                    break;
            }
        }

        /// <summary>
        /// Records the account once so Resubscribe can send its streams again, then subscribes
        /// orders, positions and trades.
        /// </summary>
        public void SubscribeUserData(int accountId)
        {
            if (!this.subscribedAccounts.Contains(accountId))
                this.subscribedAccounts.Add(accountId);

            this.SubscribeUserOrders(accountId);
            this.SubscribeUserPositions(accountId);
            this.SubscribeUserTrades(accountId);
        }

        /// <summary>
        /// Leaves subscribedAccounts unchanged. Resubscribe calls this while looping over that
        /// list, and changing the list there would make the foreach throw.
        /// </summary>
        public void UnsubscribeUserData(int accountId)
        {
            this.UnsubscribeUserOrders(accountId);
            this.UnsubscribeUserPositions(accountId);
            this.UnsubscribeUserTrades(accountId);
        }

        /// <summary>
        /// Account updates are subscribed for the whole login, not for each account.
        /// </summary>
        public void SubscribeAccounts()
        {
            _ = this.hubUserDataConnection.InvokeAsync("SubscribeAccounts");
        }

        public void UnsubscribeAccounts()
        {
            _ = this.hubUserDataConnection.InvokeAsync("UnsubscribeAccounts");
        }

        private void SubscribeUserOrders(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("SubscribeOrders", accountId);
        }

        private void UnsubscribeUserOrders(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("UnsubscribeOrders", accountId);
        }

        private void SubscribeUserPositions(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("SubscribePositions", accountId);
        }

        private void UnsubscribeUserPositions(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("UnsubscribePositions", accountId);
        }

        private void SubscribeUserTrades(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("SubscribeTrades", accountId);
        }

        private void UnsubscribeUserTrades(int accountId)
        {
            _ = this.hubUserDataConnection.InvokeAsync("UnsubscribeTrades", accountId);
        }

        #endregion

        #region Market Data RTD

        /// <summary>
        /// Turns one depth batch into an order book for the contract. Contracts with no subscriber
        /// are ignored, and a batch that holds only a Reset item is dropped. Best-price items
        /// replace the stored best price by first adding a zero-size level at the old price.
        /// </summary>
        public void On_MarketDepth(string contractId, List<IxtaRoGatewayDepthData> data)
        {
            if (!this.subscribers.TryGetValue(contractId, out var sub))
                return;

            // Only a batch made of just one Reset item is skipped. Reset items inside larger
            // batches match no case below and add nothing.
            if (data.Count == 1 && data[0].Type == GatewayDepthType.Reset)
            {
                return;
            }

            var book = new IxtaRoOrderBook();
            foreach (var item in data)
            {
                // Null entries in the batch are skipped.
                if (item == null)
                    continue;

                // Price and volume are cast to double, and the timestamp is taken as UTC. Every
                // case below adds this item to one side.
                var obi = new IxtaRoOrderBookItem { Price = (double)item.Price, Size = (double)item.Volume, Time = item.Timestamp.UtcDateTime };

                switch (item.Type)
                {
                    case GatewayDepthType.Ask:
                        // Example: the stored best ask is 100.25 and the flag is false. An Ask at
                        // 100.50 adds 100.25 with size 0, then 100.50, and sets the flag. The next
                        // Ask adds only itself.
                        if (!sub.IsLevel2Supported && sub.BestAsk > 0)
                        {
                            book.Asks.Add(new IxtaRoOrderBookItem { Price = sub.BestAsk, Size = 0, Time = item.Timestamp.UtcDateTime });
                            sub.IsLevel2Supported = true;
                        }

                        book.Asks.Add(obi);
                        break;
                    case GatewayDepthType.BestAsk:
                        // Example: the stored best ask is 100.25 and a BestAsk of 100.50 arrives.
                        // The update holds 100.25 with size 0 and 100.50, and 100.50 becomes the
                        // stored value.
                        if (sub.BestAsk > 0)
                        {
                            book.Asks.Add(new IxtaRoOrderBookItem { Price = sub.BestAsk, Size = 0, Time = item.Timestamp.UtcDateTime });
                        }

                        book.Asks.Add(obi);
                        sub.BestAsk = obi.Price;

                        // A best-price item clears the flag, so the next plain depth level again
                        // removes the stored best price once.
                        if (sub.IsLevel2Supported)
                            sub.IsLevel2Supported = false;

                        break;
                    case GatewayDepthType.Bid:
                        // Same rule as the Ask case, using the stored best bid.
                        if (!sub.IsLevel2Supported && sub.BestBid > 0)
                        {
                            book.Bids.Add(new IxtaRoOrderBookItem { Price = sub.BestBid, Size = 0, Time = item.Timestamp.UtcDateTime });
                            sub.IsLevel2Supported = true;
                        }

                        book.Bids.Add(obi);
                        break;
                    case GatewayDepthType.BestBid:
                        // Same rule as the BestAsk case, using the stored best bid.
                        if (sub.BestBid > 0)
                        {
                            book.Bids.Add(new IxtaRoOrderBookItem { Price = sub.BestBid, Size = 0, Time = item.Timestamp.UtcDateTime });
                        }

                        book.Bids.Add(obi);
                        sub.BestBid = obi.Price;

                        if (sub.IsLevel2Supported)
                            sub.IsLevel2Supported = false;

                        break;
                }
            }

            // The first batch per subscriber goes out as a snapshot and later ones as updates.
            // Unsubscribe drops the subscriber, so after subscribing again the next batch is a
            // snapshot once more.
            if (!sub.IsOrderBookCreated)
            {
                this.OnNewOrderBookSnapshot?.Invoke(sub.Contract, book);
                sub.IsOrderBookCreated = true;
            }
            else
            {
                this.OnNewOrderBookUpdate?.Invoke(sub.Contract, book);
            }
        }

        /// <summary>
        /// Raises one OnNewLast per trade in the batch, in order. The gateway's Type becomes the
        /// trade side, and prices and volumes are cast to double.
        /// </summary>
        public void On_Trade(string contractId, List<IxtaRoGatewayTradeData> data)
        {
            if (!this.subscribers.TryGetValue(contractId, out var sub))
                return;

            foreach (var item in data)
            {
                var last = new IxtaRoLastItem();
                last.Price = (double)item.Price;
                last.Size = (double)item.Volume;
                last.Side = item.Type;
                last.Time = item.Timestamp.UtcDateTime;

                this.OnNewLast?.Invoke(sub.Contract, last);
            }
        }

        /// <summary>
        /// Every quote raises OnNewDayBar. OnNewQuote is raised only when the subscriber's
        /// TryUpdateQuoteItem accepts the new ask, bid and time.
        /// </summary>
        public void On_Quote(string contractId, IxtaRoGatewayQuoteData data)
        {
            if (!this.subscribers.TryGetValue(contractId, out var sub))
                return;

            IxtaRoDayBarItem dayBar = new IxtaRoDayBarItem();
            var quote = new IxtaRoQuoteItem();

            dayBar.Ask = data.BestAsk;
            dayBar.Bid = data.BestBid;
            dayBar.Change = data.Change;
            dayBar.ChangePercent = data.ChangePercent;
            dayBar.Open = data.Open;
            dayBar.High = data.High;
            dayBar.Low = data.Low;
            dayBar.Volume = data.Volume;
            // A quote with no timestamp is stamped with the local receive time in UTC.
            dayBar.Time = data.Timestamp == null ? DateTime.UtcNow : data.Timestamp.Value.UtcDateTime;

            var time = dayBar.Time;
            // A missing best ask stays null instead of becoming 0, so TryUpdateQuoteItem can tell
            // "no value" apart from a zero price.
            var ask = data.BestAsk == null ? (double?)null : (double)data.BestAsk.GetValueOrDefault();
            var bid = data.BestBid == null ? (double?)null : (double)data.BestBid.GetValueOrDefault();

            this.OnNewDayBar?.Invoke(sub.Contract, dayBar);

            if (sub.TryUpdateQuoteItem(ask, bid, time, out quote))
                this.OnNewQuote?.Invoke(sub.Contract, quote);
        }

        #endregion

        #region Users Data RTD

        /// <summary>
        /// User-hub handlers pass the payload to the matching callback. If no callback is assigned,
        /// nothing happens.
        /// </summary>
        private void On_UserAccount(IxtaRoUserRTDResponse<IxtaRoAccount> response)
        {
            this.OnAccountsUpdated?.Invoke(response.Data);
        }

        private void On_UserOrder(IxtaRoUserRTDResponse<IxtaRoOrder> response)
        {
            this.OnOrdersUpdated?.Invoke(response.Data);
        }

        private void On_UserPosition(IxtaRoUserRTDResponse<IxtaRoPosition> response)
        {
            var isDelete = false;

            // Only the Deleted action marks a position for removal. Every other action is passed
            // on as an upsert.
            if (response.Action == IxtaRoUserRTDResponseAction.Deleted)
                isDelete = true;

            this.OnPositionsUpdated?.Invoke(response.Data, isDelete);
        }

        private void On_UserTrade(IxtaRoUserRTDResponse<IxtaRoTrade> response)
        {
            // Trade messages with the Updated action are dropped. All other actions reach
            // OnTradesUpdated.
            if (response.Action != IxtaRoUserRTDResponseAction.Updated)
                this.OnTradesUpdated?.Invoke(response.Data);
        }

        /// <summary>
        /// The logout message payload is ignored; only the fact that it arrived is passed on.
        /// </summary>
        private void On_UserLogout(string obj)
        {
            this.OnUserDisconnect?.Invoke();
        }

        #endregion

        #region Request Building

        /// <summary>
        /// Serializes the body without null properties and POSTs it as JSON with the token-bearing
        /// client. The reply is parsed as T by SendRestRequest. The return type is the base type,
        /// so callers must test for T.
        /// </summary>
        private IxtaRoRestResponseBase SendPrivatePostRequest<T>(string host, string endpoint, object body, CancellationToken token) where T : IxtaRoRestResponseBase
        {
            return this.SendRestRequest<T>(() =>
            {
                var requestBody = JsonConvert.SerializeObject(body, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                // PostAsync buffers the whole response body by default, so SendRestRequest can
                // still read the content after this client is disposed.
                using (var http = this.CreatePrivateHttpClient())
                {
                    return http.PostAsync(host + endpoint, new StringContent(requestBody, Encoding.UTF8, "application/json"), token).GetAwaiter()
                        .GetResult();
                }
            }, token);
        }

        /// <summary>
        /// Same as the private POST but with a bare HttpClient that has no token or custom headers.
        /// GetAuthToken is its only caller here.
        /// </summary>
        private IxtaRoRestResponseBase SendPublicPostRequest<T>(string host, string endpoint, object body, CancellationToken token) where T : IxtaRoRestResponseBase
        {
            return this.SendRestRequest<T>(() =>
            {
                var requestBody = JsonConvert.SerializeObject(body, new JsonSerializerSettings()
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                using (var http = new HttpClient())
                {
                    return http.PostAsync(host + endpoint, new StringContent(requestBody, Encoding.UTF8, "application/json"), token).GetAwaiter()
                        .GetResult();
                }
            }, token);
        }

        /// <summary>
        /// Deserializes the response body as T whatever the HTTP status, so an error status with a
        /// JSON body still becomes a typed reply. An empty or literal null body gives null. Any
        /// exception becomes a base response with Success false.
        /// </summary>
        protected IxtaRoRestResponseBase SendRestRequest<T>(Func<HttpResponseMessage> getResponseHandler, CancellationToken token) where T : IxtaRoRestResponseBase
        {
            try
            {
                // A null handler leaves stream null, so the StreamReader constructor throws and
                // the catch below turns that into an error response.
                using var stream = getResponseHandler?.Invoke().Content.ReadAsStreamAsync().Result;
                using var sr = new StreamReader(stream);
                using JsonTextReader reader = new JsonTextReader(sr);
                return (IxtaRoRestResponseBase)this.jsonSerializer.Deserialize<T>(reader);
            }
            catch (Exception e)
            {
                // When the token is cancelled, the exception is not logged and a fixed
                // cancellation message is returned instead.
                if (token.IsCancellationRequested)
                    return new IxtaRoRestResponseBase { Success = false, ErrorMessage = "Request was canceled" };

                Core.Instance.Loggers.Log(e, level: LoggingLevel.Error, methodName: "SendRestRequest");
                return new IxtaRoRestResponseBase { Success = false, ErrorMessage = e.Message };
            }
        }

        /// <summary>
        /// A new client for each request, carrying the application, device, type and version
        /// headers plus the current session token as Bearer auth.
        /// </summary>
        private HttpClient CreatePrivateHttpClient()
        {
            HttpClient httpClient = new HttpClient();

            httpClient.DefaultRequestHeaders.Add("px-application-id", APP_ID);
            httpClient.DefaultRequestHeaders.Add("px-device-id", this.hashedDeviceId);
            httpClient.DefaultRequestHeaders.Add("px-application-type", APP_TYPE);
            httpClient.DefaultRequestHeaders.Add("px-application-version", this.appVersion);
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", this.sessionToken);

            return httpClient;
        }

        #endregion

        #region Auth

        /// <summary>
        /// Joins the upper-cased username, the upper-cased device id and APP_ID with no separator,
        /// then returns the base64 SHA-256 of that string. The locals are upper-cased, not hashed.
        /// Example: "ab" and "x1" give "ABX1" followed by APP_ID.
        /// </summary>
        private string GenerateVerifyKey()
        {
            var hashedUsername = this.username.ToUpperInvariant();
            var hashedDeviceId = this.deviceId.ToUpperInvariant();

            var verificationKeyInput = string.Join("", hashedUsername, hashedDeviceId, APP_ID);

            return Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(verificationKeyInput)));
        }

        /// <summary>
        /// Sends the credentials, device id, APP_ID and verification key to the login endpoint
        /// without a token. Connect treats an empty or null token as a failed login.
        /// </summary>
        private string GetAuthToken(CancellationToken token, out string error)
        {
            var req = new IxtaRoLoginRequest
            {
                UserName = this.username,
                Password = this.password,

                DeviceId = deviceId,
                AppId = APP_ID,
                VerifyKey = this.verificationKey
            };

            error = string.Empty;

            var responseBase = this.SendPublicPostRequest<IxtaRoRestResponseAuthToken>(this.settings.RestEndPoint, "/api/Auth/loginKey", req, token);
            if (responseBase == null)
            {
                error = "Received NULL response";
                return string.Empty;
            }

            if (responseBase is IxtaRoRestResponseAuthToken response)
            {
                // When the server reports failure, the message comes from IxtaRoErrorHandler by
                // ErrorCode rather than from the reply's own ErrorMessage. Token is still returned
                // as the server sent it.
                if (!responseBase.Success)
                {
                    IxtaRoErrorHandler errorHandler = new IxtaRoErrorHandler();
                    error = errorHandler.GetErrorMessage(responseBase.ErrorCode);
                }

                return response.Token;
            }

            return string.Empty;
        }

        /// <summary>
        /// POSTs an empty body with the current token to the validate endpoint and returns
        /// NewToken, or empty on failure. It passes no cancellation token, so it cannot be
        /// cancelled.
        /// </summary>
        private string ValidateSession(out string error)
        {
            var responseBase = this.SendRestRequest<IxtaRoRestResponseValidate>(() =>
            {
                using (var http = this.CreatePrivateHttpClient())
                {
                    return http.PostAsync(this.settings.RestEndPoint + "/api/Auth/validate", null).GetAwaiter()
                        .GetResult();
                }
            }, token: default);

            if (responseBase == null)
            {
                error = "Received NULL response";
                return string.Empty;
            }

            if (responseBase is IxtaRoRestResponseValidate response)
            {
                error = response.ErrorMessage != null ? response.ErrorMessage.ToString() : string.Empty;
                return response.NewToken;
            }

            error = responseBase.ErrorMessage != null ? responseBase.ErrorMessage.ToString() : string.Empty;
            return string.Empty;
        }

        /// <summary>
        /// POSTs an empty body with the current token to the logout endpoint and reports only an
        /// error string. It cannot be cancelled.
        /// </summary>
        private void LogOutSession(out string error)
        {
            var responseBase = this.SendRestRequest<IxtaRoRestResponseBase>(() =>
            {
                using (var http = this.CreatePrivateHttpClient())
                {
                    return http.PostAsync(this.settings.RestEndPoint + "/api/Auth/logout", null).GetAwaiter()
                        .GetResult();
                }
            }, token: default);

            if (responseBase == null)
            {
                error = "Received NULL response";
                return;
            }

            error = responseBase.ErrorMessage != null ? responseBase.ErrorMessage.ToString() : string.Empty;
        }

        #endregion

        /// <summary>
        /// Session expiry is reported as a shutdown; no new token is requested.
        /// </summary>
        private void SessionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.OnShutdownSignal?.Invoke();
        }

        /// <summary>
        /// Removes every handler from the named hub, sends its subscriptions again, then registers
        /// the handlers once more. Without the Remove calls each message would reach two handlers,
        /// because SignalR keeps every handler added with On.
        /// </summary>
        private void RTDConnectionReconnected(string connectionName)
        {
            if (connectionName == MARKET_DATA_RTD_CONNECTION_NAME)
            {
                this.hubMarketDataConnection.Remove("GatewayDepth");
                this.hubMarketDataConnection.Remove("GatewayQuote");
                this.hubMarketDataConnection.Remove("GatewayTrade");
            }
            else
            {
                this.hubUserDataConnection.Remove("GatewayUserAccount");
                this.hubUserDataConnection.Remove("GatewayUserOrder");
                this.hubUserDataConnection.Remove("GatewayUserPosition");
                this.hubUserDataConnection.Remove("GatewayUserTrade");
                this.hubUserDataConnection.Remove("GatewayUserLogout");
            }

            this.Resubscribe(connectionName);
            this.SetupRTDEvents(connectionName);

            Core.Instance.Loggers.Log("RTD Connection has been reconnected.", LoggingLevel.System);
        }

        /// <summary>
        /// Registers the On_* handlers on the named hub. Every call adds handlers, so it must run
        /// once per connection or after Remove.
        /// </summary>
        private void SetupRTDEvents(string connectionName)
        {
            if (connectionName == MARKET_DATA_RTD_CONNECTION_NAME)
            {
                this.hubMarketDataConnection.On<string, List<IxtaRoGatewayDepthData>>("GatewayDepth", this.On_MarketDepth);
                this.hubMarketDataConnection.On<string, IxtaRoGatewayQuoteData>("GatewayQuote", this.On_Quote);
                this.hubMarketDataConnection.On<string, List<IxtaRoGatewayTradeData>>("GatewayTrade", this.On_Trade);
            }
            else
            {
                this.hubUserDataConnection.On<IxtaRoUserRTDResponse<IxtaRoAccount>>("GatewayUserAccount", this.On_UserAccount);
                this.hubUserDataConnection.On<IxtaRoUserRTDResponse<IxtaRoOrder>>("GatewayUserOrder", this.On_UserOrder);
                this.hubUserDataConnection.On<IxtaRoUserRTDResponse<IxtaRoPosition>>("GatewayUserPosition", this.On_UserPosition);
                this.hubUserDataConnection.On<IxtaRoUserRTDResponse<IxtaRoTrade>>("GatewayUserTrade", this.On_UserTrade);
                this.hubUserDataConnection.On<string>("GatewayUserLogout", this.On_UserLogout);
            }
        }

        /// <summary>
        /// For each tracked contract, sends unsubscribe then subscribe for quotes, trades and
        /// depth, whatever types were first asked for. The calls are not awaited.
        /// </summary>
        private void Resubscribe(string connectionName)
        {
            if (connectionName == MARKET_DATA_RTD_CONNECTION_NAME)
            {
                foreach (var sub in this.subscribers)
                {
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractQuotes", sub.Key);
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractQuotes", sub.Key);
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractTrades", sub.Key);
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractTrades", sub.Key);
                    _ = this.hubMarketDataConnection.InvokeAsync("UnsubscribeContractMarketDepth", sub.Key);
                    _ = this.hubMarketDataConnection.InvokeAsync("SubscribeContractMarketDepth", sub.Key);
                }
            }
            else
            {
                // Each tracked account's streams are dropped and requested again, then the
                // account-wide subscription is sent again.
                foreach (var id in this.subscribedAccounts)
                {
                    this.UnsubscribeUserData(id);
                    this.SubscribeUserOrders(id);
                    this.SubscribeUserPositions(id);
                    this.SubscribeUserTrades(id);
                }

                this.UnsubscribeAccounts();
                this.SubscribeAccounts();
            }
        }

        #region Ping-Pong

        /// <summary>
        /// Times one SendPong. Success stores the elapsed time; failure raises OnShutdownSignal.
        /// System.Timers.Timer raises Elapsed on the thread pool, so a ping that takes longer than
        /// 5 s can overlap the next one.
        /// </summary>
        private void PingPongTimerHandler(object sender, ElapsedEventArgs e)
        {
            var sw = new Stopwatch();
            sw.Start();
            var result = this.SendPong();
            sw.Stop();

            if (result)
            {
                this.RoundTripTime = sw.Elapsed;
            }
            else
            {
                this.OnShutdownSignal?.Invoke();
            }
        }

        #endregion
    }
}
