/*
 * Runs backtests in a separate console process and talks to it over a local TCP socket using
 * length-prefixed protobuf messages. Connect turns the connection settings into backtesting and
 * strategy parameters. Unless startup options are supplied, it launches Console.exe on a random
 * loopback port, retries the socket connect every second, sends a start request and waits for the
 * start response that the receive handler stores. History, user trades, orders history and PnL
 * calls each register a TaskCompletionSource under a fresh GUID in a per-type concurrent
 * dictionary, push a request carrying that id and block until SocketStream_DataReceived completes
 * the matching entry. Disconnect asks the console to stop, waits for the socket to close, kills a
 * process it launched itself and clears pending requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ConsoleStartup;
using ConsoleTransportProtocol;
using CommandLine;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using EmulatorBasedHelper.CustomRequests;
using ProtoBuf.Meta;
using MitanoServer.Modules.ServerStream;
using MitanoServer.Modules.ServerStream.PacketSeparators;
using MitanoServer.Modules.ServerStream.Sockets;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Licence;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

namespace ConsoleConnectVendor
{
	/// <summary>
	/// Vendor whose data comes from the backtesting console rather than a live server; every
	/// platform call is turned into a request pushed over socketStream.
	/// </summary>
	public sealed class ConsoleConnectVendor
	   : Vendor
	{
		/// <summary>
		/// Declares the connection settings that Connect later looks up by name. Each starts empty
		/// or at its default, so Connect treats a missing or null value as "not set" and keeps the
		/// defaults of BactestingParameters.
		/// </summary>
		public static VendorMetaData GetVendorMetaData()
		{
			return new VendorMetaData
			{
				GetConnectionParameters = () =>
				{
					return new List<SettingItem>
					{
						new SettingItemObject("Snapshot", null),
						new SettingItemDateTime("From", default(DateTime)),
						new SettingItemDateTime("To", default(DateTime)),
						new SettingItemDateTime("QuotesGenerationStartTime", default(DateTime)),
						new SettingItemObject("Speed", null),
						new SettingItemObject("Parameters", new List<SymbolAdditionalParametersParameters>()),
						new SettingItemString("StrategyKey", null),
						new SettingItemObject("StrategySettings", new List<SettingItem>()),
						new SettingItemBoolean(ConsoleStartupOptions.QUICK_BACKTESTING_MODE_NAME, false),
						new SettingItemObject("Snapshot path", null),
						new SettingItemString("Quotes cache path", null),
						new SettingItemString("User important data folder path", null),
						new SettingItemBoolean(SkipBactestResultsForOptimization, false),
						new SettingItemObject("CONSOLE_START_PARAMETERS", null)
					};
				},
				VendorName = "ConsoleConnectVendor"
			};
		}

		/// <summary>
		/// Name of the boolean setting whose value Connect copies into SendFullSoreData.
		/// </summary>
		const string SkipBactestResultsForOptimization = "SkipBactestResultsForOptimization";
		const string CONSOLE_START_PARAMETERS = "CONSOLE_START_PARAMETERS";

		/// <summary>
		/// Protobuf model shared by sending (requests serialized as BacktestingRequestBase) and
		/// receiving (packets deserialized as TransportMessage).
		/// </summary>
		readonly RuntimeTypeModel formatter;
		/// <summary>
		/// Null until Connect creates it, and reset to null by socketStream_Cleanup; Ping and
		/// Disconnect test for that null.
		/// </summary>
		IStream socketStream;
		/// <summary>
		/// Set only when Connect launched the console itself; Disconnect kills and disposes it only
		/// in that case.
		/// </summary>
		Process consoleProcess;
		/// <summary>
		/// Written by the receive thread when the start response arrives; Connect spins on it until
		/// it is no longer null.
		/// </summary>
		BacktestingResponseStartBactesting BacktestingResponseStartBactestingVar;
		/// <summary>
		/// Pending PnL calls keyed by request id; the receive handler removes an entry when it
		/// completes it, and Disconnect clears any that are left.
		/// </summary>
		readonly ConcurrentDictionary<String, TaskCompletionSource<BacktestingResponseCalculatePnL>> PnLsRequests;
		readonly ConcurrentDictionary<String, TaskCompletionSource<BacktestingResponseGetUserTrades>> userTradesRequests;
		readonly ConcurrentDictionary<String, TaskCompletionSource<BacktestingResponseGetOrdersHistory>> ordersHistoryRequests;
		readonly ConcurrentDictionary<String, TaskCompletionSource<BacktestingResponseGetHistory>> historyRequests;
		/// <summary>
		/// When true, backtesting result messages are pushed to the platform as one message; when
		/// false they are unpacked into their individual messages.
		/// </summary>
		bool SendFullSoreData;

		public ConsoleConnectVendor()
		{
			this.PnLsRequests = new ConcurrentDictionary<string, TaskCompletionSource<BacktestingResponseCalculatePnL>>();
			this.userTradesRequests = new ConcurrentDictionary<string, TaskCompletionSource<BacktestingResponseGetUserTrades>>();
			this.ordersHistoryRequests = new ConcurrentDictionary<string, TaskCompletionSource<BacktestingResponseGetOrdersHistory>>();
			this.historyRequests = new ConcurrentDictionary<string, TaskCompletionSource<BacktestingResponseGetHistory>>();

			// Subtype numbers 1 to 5 are part of the wire encoding of CustomMessage, so changing a
			// number changes how that subtype is written and read. IncludeDateTimeKind keeps the
			// UTC or local kind of DateTime values across the process boundary.
			this.formatter = RuntimeTypeModel.Create("messagesModelContainer");
			this.formatter.IncludeDateTimeKind = true;

			this.formatter[typeof(CustomMessage)].AddSubType(1, typeof(StrategyLogCustomMessage));
			this.formatter[typeof(CustomMessage)].AddSubType(2, typeof(StrategyMetricsCustomMessage));
			this.formatter[typeof(CustomMessage)].AddSubType(3, typeof(CustomMessageAllQuotesHaveBeenSent));
			this.formatter[typeof(CustomMessage)].AddSubType(4, typeof(CustomMessageEmulatorProgress));
			this.formatter[typeof(CustomMessage)].AddSubType(5, typeof(BacktestingResultCustormMessage));
		}

		/// <summary>
		/// Blocks until the console answers the start request and returns the ConnectionResult it
		/// sent. Cancellation is checked in every wait loop and surfaces as
		/// OperationCanceledException.
		/// </summary>
		public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
		{
			// Part1: Extract settings.
			IList<SettingItem> connectionSettings = connectRequestParameters.ConnectionSettings;

			var progress = connectRequestParameters.ConnectingProgress;

			progress?.Report("Parsing input parameters...");

			// StrategySettings starts as an empty list so the loop below can add to it even when
			// no strategy settings are given.
			var strategyParameters = new StrategyParameters()
			{
				StrategySettings = new List<SettingItem>()
			};

			var strategyKey = connectionSettings.GetItemByName("StrategyKey") as SettingItemString;

			if (strategyKey != null)
			{
				strategyParameters.StrategyKey = (string)strategyKey.Value;
			}

			var strategySettings = connectionSettings.GetItemByName("StrategySettings") as SettingItemObject;

			if (strategySettings != null)
			{
				var strategySettingsList = strategySettings.Value as List<SettingItem>;

				if (strategySettingsList != null)
				{
					foreach (var innerSetting in strategySettingsList)
					{
						// Symbol and account settings are left out of what is sent to the console;
						// every other strategy setting is copied unchanged.
						if (innerSetting is SettingItemSymbol || innerSetting is SettingItemAccount)
						{
							continue;
						}

						strategyParameters.StrategySettings.Add(innerSetting);
					}
				}
			}

			// Quick mode stays off when the setting is absent.
			bool quickBacktestingMode = false;

			var quickBacktestingModeParameter = connectionSettings.GetItemByName(ConsoleStartupOptions.QUICK_BACKTESTING_MODE_NAME) as SettingItemBoolean;

			if (quickBacktestingModeParameter != null)
			{
				quickBacktestingMode = (bool)quickBacktestingModeParameter.Value;
			}

			var sendFullSoreData = connectionSettings.GetItemByName(SkipBactestResultsForOptimization) as SettingItemBoolean;

			if (sendFullSoreData != null)
			{
				this.SendFullSoreData = (bool)sendFullSoreData.Value;
			}

			BactestingParameters bactestingParameters = new BactestingParameters();

			var speed = connectionSettings.GetItemByName("Speed") as SettingItemObject;

			if (speed != null)
			{
				// The speed setting carries a platform SetHistoryPlayerSpeedRequest, copied into
				// the console's speed request; any other value type is ignored.
				var emulatorSpeed = speed.Value as SetHistoryPlayerSpeedRequest;

				if (emulatorSpeed != null)
				{
					bactestingParameters.Speed = new BacktestingRequestSetBackTestingSpeed()
					{
						BackTestingSpeed = emulatorSpeed.HistoryPlayerSpeed,
						Delay = emulatorSpeed.Delay
					};
				}
			}

			// The casts assume each date setting holds a DateTime; an absent setting leaves that
			// time at its default.
			var fromParameter = connectionSettings.GetItemByName("From") as SettingItemDateTime;

			if (fromParameter != null)
			{
				bactestingParameters.FromTime = (DateTime)fromParameter.Value;
			}

			var toParameter = connectionSettings.GetItemByName("To") as SettingItemDateTime;

			if (toParameter != null)
			{
				bactestingParameters.ToTime = (DateTime)toParameter.Value;
			}

			var qtqParameter = connectionSettings.GetItemByName("QuotesGenerationStartTime") as SettingItemDateTime;

			if (qtqParameter != null)
			{
				bactestingParameters.QuoteGenerationStartDateTime = (DateTime)qtqParameter.Value;
			}

			var snapshot = connectionSettings.GetItemByName("Snapshot path") as SettingItemObject;

			if (snapshot != null)
			{
				var innerSnapshot = snapshot.Value as SnapshotData;

				if (innerSnapshot != null)
				{
					bactestingParameters.Snapshot = innerSnapshot;
				}
			}

			// Only a string value is taken; any other type, or no setting, leaves QuotesCachePath
			// untouched.
			var snapshotPath = connectionSettings.GetItemByPath("Quotes cache path")?.Value as string;

			if (snapshotPath != null)
			{
				bactestingParameters.QuotesCachePath = snapshotPath;
			}

			var UserImportantDataFolderPath = connectionSettings.GetItemByName("User important data folder path")?.Value as string;

			if (UserImportantDataFolderPath != null)
			{
				bactestingParameters.UserImportantDataFolderPath = UserImportantDataFolderPath;
			}

			var additionalParams = connectionSettings.GetItemByPath("Parameters") as SettingItemObject;

			if (additionalParams != null)
			{
				var innerParmsList = additionalParams.Value as List<SymbolAdditionalParametersParameters>;

				if (innerParmsList != null)
				{
					bactestingParameters.SymbolsParameters = innerParmsList;
				}
			}

			// Part2: Start or reconnect to console
			ConsoleStartupOptions consoleStartupOptions = null;

			// When the settings carry ConsoleStartupOptions, the vendor connects to that address
			// and port and starts no process of its own.
			var consoleStartupOptionControl = connectionSettings.GetItemByName(CONSOLE_START_PARAMETERS) as SettingItemObject;

			if (consoleStartupOptionControl != null)
			{
				consoleStartupOptions = consoleStartupOptionControl.Value as ConsoleStartupOptions;
			}

			connectRequestParameters.CancellationToken.ThrowIfCancellationRequested();

			if (consoleStartupOptions == null)
			{
				progress?.Report("Start backtesting console...");

				// The console executable is expected in the same folder as the entry assembly.
				var consoleFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Console.exe");

				// Loopback address with a free port; the options are written into the command
				// line, so the console gets the same address and port the vendor connects to
				// below.
				consoleStartupOptions = new ConsoleStartupOptions()
				{
					SocketAddress = IPAddress.Parse("127.0.0.1").ToString(),
					SocketPort = TcpIpHelper.GetRandomUnusedPort
				};

				string parameters = Parser.Default.FormatCommandLine(consoleStartupOptions);

				this.consoleProcess = new Process()
				{
					StartInfo = new ProcessStartInfo
					{
						FileName = consoleFilePath,
						Arguments = parameters,
						UseShellExecute = true,
						WindowStyle = ProcessWindowStyle.Hidden
					}
				};

				this.consoleProcess.Start();
				// Priority can only be set once the process has started.
				this.consoleProcess.PriorityClass = ProcessPriorityClass.AboveNormal;
				// Polls once a second until the process reports Responding; Refresh is needed
				// because Process caches its state between reads.
				while (true)
				{
					connectRequestParameters.CancellationToken.ThrowIfCancellationRequested();

					if (this.consoleProcess.Responding)
					{
						break;
					}

					// Waiting with the token throws on cancellation instead of finishing the full
					// delay.
					Task.Delay(1000, connectRequestParameters.CancellationToken).Wait(connectRequestParameters.CancellationToken);
					this.consoleProcess.Refresh();
				}
			}

			// Counts connect attempts only for the progress text, e.g. "Send connect request 3..."
			// on the third try.
			int sendConnectReqCounter = 1;
			while (true)
			{
				connectRequestParameters.CancellationToken.ThrowIfCancellationRequested();

				try
				{
					connectRequestParameters.ConnectingProgress?.Report($"Send connect request {sendConnectReqCounter++}...");

					// A new stream is built on every attempt; a failed one is detached by
					// socketStream_Cleanup before the retry so it no longer raises DataReceived
					// here.
					this.socketStream = new SyncSocketStream<ProtobufPacketSeparator>(null);
					this.socketStream.DataReceived += SocketStream_DataReceived;
					this.socketStream.Connect(new IPEndPoint(IPAddress.Parse(consoleStartupOptions.SocketAddress), consoleStartupOptions.SocketPort));
				}
				catch (Exception e)
				{
					if (this.socketStream != null)
					{
						this.socketStream_Cleanup();
					}
					Core.Instance.Loggers.Log(e);

					// Retries every second; only cancellation ends the loop when the console never
					// accepts.
					Task.Delay(TimeSpan.FromSeconds(1), connectRequestParameters.CancellationToken).Wait(connectRequestParameters.CancellationToken);
					continue;
				}

				break;
			}

			// Connect may return before the stream is usable, so its state is polled every 500 ms
			// before the first request is pushed.
			while (this.socketStream.State != StreamState.Connected)
			{
				connectRequestParameters.CancellationToken.ThrowIfCancellationRequested();
				Task.Delay(500, connectRequestParameters.CancellationToken).Wait(connectRequestParameters.CancellationToken);
			}

			// Do Connecting
			this.socketStream_Push(new BacktestingRequestStartBacktesting()
			{
				BackTestingParameters = bactestingParameters,
				StrategyParameters = strategyParameters,
				QuickBacktestingMode = quickBacktestingMode,
				SelectedTimeZone = new SettingItemTimeZone("timeZone", Core.Instance.TimeUtils.SelectedTimeZone)
			});

			// Spins with no delay until SocketStream_DataReceived stores the start response; only
			// cancellation leaves the loop otherwise.
			while (this.BacktestingResponseStartBactestingVar == null)
			{
				connectRequestParameters.CancellationToken.ThrowIfCancellationRequested();
			}

			return this.BacktestingResponseStartBactestingVar.ConnectionResult;
		}

		/// <summary>
		/// Order matters: the stop request is sent while the socket is still open, then the socket
		/// is released, then a launched console is killed, and finally pending requests are
		/// dropped.
		/// </summary>
		public override void Disconnect()
		{
			Core.Instance.Loggers.Log("CONSOLE-CONNECT-VENDOR: Disconnect is started", LoggingLevel.System);

			base.Disconnect();

			if (this.socketStream != null)
			{
				// After the stop request, polls every 500 ms until the console closes the
				// connection; there is no timeout.
				if (this.socketStream.State == StreamState.Connected)
				{
					try
					{
						this.socketStream_Push(new BacktestingRequestStopBacktesting());
					}
					catch (Exception ex)
					{
						Core.Instance.Loggers.Log(ex);
					}

					while (this.socketStream.State == StreamState.Connected)
					{
						Thread.Sleep(500);
					}
				}

				this.socketStream_Cleanup();
			}

			// A console reached through supplied startup options is left running, since
			// consoleProcess is null then.
			if (this.consoleProcess != null)
			{
				this.consoleProcess.Kill();
				this.consoleProcess.Close();
				this.consoleProcess.Dispose();
				this.consoleProcess = null;
			}

			// Clear all temporarily created objects, because they may lead to a memory leak
			this.PnLsRequests.Clear();
			this.userTradesRequests.Clear();
			this.ordersHistoryRequests.Clear();
			this.historyRequests.Clear();

			Core.Instance.Loggers.Log("CONSOLE-CONNECT-VENDOR: Disconnect is finished", LoggingLevel.System);
		}

		/// <summary>
		/// Reports disconnected when the launched console has exited, the socket is gone or the
		/// socket is disconnected; otherwise the base result is returned.
		/// </summary>
		public override PingResult Ping()
		{
			if (this.consoleProcess != null && this.consoleProcess.HasExited)
			{
				return PingResult.Disconnected();
			}

			if (this.socketStream == null)
			{
				return PingResult.Disconnected();
			}

			if (this.socketStream.State == StreamState.Disconnected)
			{
				return PingResult.Disconnected();
			}

			return base.Ping();
		}

		/// <summary>
		/// Besides the base handling, only the speed and single-step player requests are forwarded
		/// to the console; any other request type sends nothing.
		/// </summary>
		public override void SendCustomRequest(RequestParameters parameters)
		{
			base.SendCustomRequest(parameters);

			if (parameters is SetHistoryPlayerSpeedRequest speed)
			{
				var request = new BacktestingRequestSetBackTestingSpeed
				{
					BackTestingSpeed = speed.HistoryPlayerSpeed,
					Delay = speed.Delay
				};

				this.socketStream_Push(request);
				return;
			}

			if (parameters is HistoryPlayerStepRequest)
			{
				var request = new BacktestingRequestHistoryPlayerStep();

				this.socketStream_Push(request);
			}
		}

		/// <summary>
		/// Returns a single rule whose value is false.
		/// </summary>
		public override IList<MessageRule> GetRules(CancellationToken token)
		{
			return new List<MessageRule>
			{
				new MessageRule
				{
					Name = "BybitAssetGroupMode",
					Value = false
				}
			};
		}

		/// <summary>
		/// Subscription is recorded by the base class first and then forwarded with the same symbol
		/// id and subscribe type.
		/// </summary>
		public override void SubscribeSymbol(SubscribeQuotesParameters parameters)
		{
			base.SubscribeSymbol(parameters);
			var request = new BacktestingRequestSubscribeSymbol()
			{
				SymbolId = parameters.SymbolId,
				SubscribeType = parameters.SubscribeType
			};
			this.socketStream_Push(request);
		}

		public override void UnSubscribeSymbol(SubscribeQuotesParameters parameters)
		{
			base.UnSubscribeSymbol(parameters);
			var request = new BacktestingRequestUnSubscribeSymbol()
			{
				SymbolId = parameters.SymbolId,
				SubscribeType = parameters.SubscribeType
			};
			this.socketStream_Push(request);
		}

		/// <summary>
		/// Turns the local history cache off.
		/// </summary>
		public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken)
		{
			return new HistoryMetadata()
			{
				UseHistoryLocalCache = false
			};
		}

		/// <summary>
		/// Only tick history is served; any other aggregation returns null at once. The call blocks
		/// the calling thread until the console answers or the token cancels it.
		/// </summary>
		public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
		{
			var request = requestParameters.Aggregation as HistoryAggregationTick;

			if (request == null)
			{
				return null;
			}

			var requestId = Guid.NewGuid().ToString();
			var taskCompletionSource = new TaskCompletionSource<BacktestingResponseGetHistory>();

			// On cancellation the console is told to drop the request, the wait is ended and the
			// pending entry is removed, so a late response finds no entry and is ignored.
			requestParameters.CancellationToken.Register(() =>
			{
				this.socketStream_Push(new BacktestingRequestCancel()
				{
					RequestId = requestId
				});

				taskCompletionSource.TrySetCanceled();

				TaskCompletionSource<BacktestingResponseGetHistory> removed;
				historyRequests.TryRemove(requestId, out removed);
			});

			this.historyRequests[requestId] = taskCompletionSource;

			this.socketStream_Push(new BacktestingRequestHistory()
			{
				RequestId = requestId,
				SymbolId = requestParameters.SymbolId,
				HistoryType = request.HistoryType,
				FromTime = requestParameters.FromTime,
				ToTime = requestParameters.ToTime,
			});

			// Blocks here; a cancelled task makes Result throw an AggregateException rather than
			// return.
			var result = taskCompletionSource.Task.Result;

			var history = result.History;

			if (history == null)
			{
				return null;
			}

			// Converts the console's items to IHistoryItem; a null History returns null rather
			// than an empty list.
			var output = history.Cast<IHistoryItem>().ToList();

			return output;
		}

		public override TradesHistoryMetadata GetTradesMetadata()
		{
			return new TradesHistoryMetadata()
			{
				AllowLocalStorage = false,
				LoadTradesFromCurrentTradingDate = false
			};
		}

		/// <summary>
		/// Requests user trades one interval at a time, sending each request only after the
		/// previous one has been answered, and appends the results in interval order. Cancellation
		/// returns what was collected so far.
		/// </summary>
		public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters)
		{
			var result = new List<MessageTrade>();

			// Split cuts the range into pieces at most one day long, so each request covers up to
			// one day.
			var intervals = new Interval<DateTime>(parameters.From, parameters.To).Split(TimeSpan.FromDays(1)).ToArray();

			for (int i = 0; i < intervals.Length; ++i)
			{
				if (parameters.CancellationToken.IsCancellationRequested)
				{
					return result;
				}

				// Progress is the share of intervals already done, reported before each request;
				// with 4 intervals it reports 0, 0.25, 0.5 and 0.75. The 1f factor makes the
				// division floating-point.
				parameters.Progress?.Report(i * 1f / intervals.Length);

				var range = intervals[i];

				var requestId = Guid.NewGuid().ToString();
				var taskCompletionSource = new TaskCompletionSource<BacktestingResponseGetUserTrades>();

				parameters.CancellationToken.Register(() =>
				{
					this.socketStream_Push(new BacktestingRequestCancel()
					{
						RequestId = requestId
					});

					taskCompletionSource.TrySetCanceled();

					TaskCompletionSource<BacktestingResponseGetUserTrades> removed;
					userTradesRequests.TryRemove(requestId, out removed);
				});

				this.userTradesRequests[requestId] = taskCompletionSource;

				this.socketStream_Push(new BacktestingRequestUserTrades()
				{
					RequestId = requestId,
					From = range.From,
					To = range.To
				});

				var result1 = taskCompletionSource.Task.Result;

				var history = result1.History;

				// Checked again after the wait so that a cancellation during the request does not
				// add its trades.
				if (parameters.CancellationToken.IsCancellationRequested)
				{
					return result;
				}

				if (history != null)
				{
					result.AddRange(history);
				}
			}

			return result;
		}

		/// <summary>
		/// Asks for the whole range in one request and returns the console's list as is, which may
		/// be null.
		/// </summary>
		public override IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters)
		{
			var requestId = Guid.NewGuid().ToString();
			var taskCompletionSource = new TaskCompletionSource<BacktestingResponseGetOrdersHistory>();

			parameters.CancellationToken.Register(() =>
			{
				this.socketStream_Push(new BacktestingRequestCancel()
				{
					RequestId = requestId
				});

				taskCompletionSource.TrySetCanceled();

				TaskCompletionSource<BacktestingResponseGetOrdersHistory> removed;
				ordersHistoryRequests.TryRemove(requestId, out removed);
			});

			this.ordersHistoryRequests[requestId] = taskCompletionSource;

			this.socketStream_Push(new BacktestingRequestOrdersHistory()
			{
				RequestId = requestId,
				From = parameters.From,
				To = parameters.To
			});

			var result = taskCompletionSource.Task.Result;
			return result.History;
		}

		/// <summary>
		/// Symbol and Account must be set, since their ids are read directly. Cancellation only
		/// ends the wait: no cancel request is sent, and the entry stays in PnLsRequests until a
		/// response arrives or Disconnect clears it.
		/// </summary>
		public override PnL CalculatePnL(PnLRequestParameters parameters)
		{
			var requestId = Guid.NewGuid().ToString();
			var taskCompletionSource = new TaskCompletionSource<BacktestingResponseCalculatePnL>();

			parameters.CancellationToken.Register(() => { taskCompletionSource.TrySetCanceled(); });

			this.PnLsRequests[requestId] = taskCompletionSource;

			var request = new BacktestingRequestCalculatePnL
			{
				RequestId = requestId,

				SymbolId = parameters.Symbol.Id,
				AccountId = parameters.Account.Id,
				PositionId = parameters.PositionId,
				Quantity = parameters.Quantity,
				Side = parameters.Side,
				OpenPrice = parameters.OpenPrice,
				ClosePrice = parameters.ClosePrice
			};
			this.socketStream_Push(request);
			var response = taskCompletionSource.Task.Result;
			return response.Result;
		}

		/// <summary>
		/// Unpacks a backtesting result into individual platform messages in a fixed order:
		/// sessions, exchanges, assets, symbol types, accounts, crypto accounts, balances, symbols,
		/// day bars, positions, open orders and delivered assets. Reordering changes what the
		/// platform already holds when each later message arrives. The first exception stops the
		/// rest and is logged.
		/// </summary>
		void socketStream_Push(BacktestingResultCustormMessage packet)
		{
			try
			{
				var result = packet.Result;

				foreach (var message in result.SessionsContainers)
				{
					PushMessage(message);
				}

				foreach (var message in result.ExchangeMessages)
				{
					PushMessage(message);
				}

				foreach (var message in result.AssetsMessages)
				{
					PushMessage(message);
				}

				// Symbol types are collected from the symbol messages and pushed as one message
				// before accounts and the symbols themselves.
				PushMessage(new MessageSymbolTypes() { SymbolTypes = result.SymbolMessages.Select(x => x.SymbolType).ToArray() });

				foreach (var message in result.AccountMessages)
				{
					PushMessage(message);
				}

				foreach (var message in result.CryptoAccounts)
				{
					PushMessage(message);
				}

				foreach (var message in result.AssetBalances)
				{
					PushMessage(message);
				}

				foreach (var message in result.SymbolMessages)
				{
					PushMessage(message);
				}

				foreach (var message in result.DayBars)
				{
					PushMessage(message);
				}

				foreach (var message in result.PositionMessages)
				{
					PushMessage(message);
				}

				foreach (var message in result.OpenOrdersMessages)
				{
					PushMessage(message);
				}

				foreach (var message in result.OpenDeliveredAssetMessages)
				{
					PushMessage(message);
				}
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}

		/// <summary>
		/// Serializes against the base type, so the model writes subtype information that lets the
		/// console tell request kinds apart. The buffer is prefixed with its length for framing.
		/// Any failure, including a missing stream, is logged and the request is dropped without
		/// rethrowing.
		/// </summary>
		void socketStream_Push(BacktestingRequestBase packet)
		{
			// Message
			try
			{
				byte[] buffer;

				using (var stream = new MemoryStream())
				{
					this.formatter.Serialize<BacktestingRequestBase>(stream, packet);
					buffer = stream.ToArray();
				}

				// An empty serialization is logged and nothing is sent, so the console never
				// receives a frame with no body.
				if (buffer == null || buffer.Length == 0)
				{
					Core.Instance.Loggers.Log(packet.GetType().Name + " is empty for serialization", LoggingLevel.Error);
					return;
				}

				byte[] data = ProtobufPacketSeparator.AddDataLengthToHeader(buffer);
				this.socketStream.SendData(data);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
			}
		}


		/// <summary>
		/// Detaches the handler and drops the reference, so the old stream no longer delivers
		/// packets to this vendor; callers check the stream for null first.
		/// </summary>
		void socketStream_Cleanup()
		{
			this.socketStream.DataReceived -= SocketStream_DataReceived;
			this.socketStream = null;
		}

		/// <summary>
		/// Runs for each received frame. It forwards platform messages and completes waiting calls;
		/// a packet can carry both a standard message and a backtesting response, and each is
		/// handled.
		/// </summary>
		void SocketStream_DataReceived(object sender, StreamEventArgs e)
		{
			try
			{

				// Skips the 4-byte length header that framing adds, as AddDataLengthToHeader does
				// on the send side.
				using (var stream = new MemoryStream(e.Data.Skip(4).ToArray()))
				{
					TransportMessage result = (TransportMessage)this.formatter.Deserialize(stream, null, typeof(TransportMessage));

					if (result == null)
					{
						return;
					}

					// Backtesting custom message
					var backtestingResultCustormMessage = result.StandartMessage as BacktestingResultCustormMessage;

					// Result messages are either pushed whole or unpacked through the
					// socketStream_Push overload for results, depending on SendFullSoreData.
					if (backtestingResultCustormMessage != null)
					{
						if (this.SendFullSoreData)
						{
							this.PushMessage(backtestingResultCustormMessage);
						}
						else
						{
							this.socketStream_Push(backtestingResultCustormMessage);
						}
					}
					else if (result.StandartMessage != null)
					{
						this.PushMessage(result.StandartMessage);
					}

					// Backtesting custom message
					var responseBacktestingStart = result.BacktestingCustormMessage as BacktestingResponseStartBactesting;

					// The start response is only stored; Connect, polling that field, returns its
					// ConnectionResult.
					if (responseBacktestingStart != null)
					{
						this.BacktestingResponseStartBactestingVar = responseBacktestingStart;
					}
					else
					{
						var response = result.BacktestingCustormMessage as BacktestingResponseCalculatePnL;

						if (response != null)
						{
							// Responses without a request id cannot be matched and are ignored.
							if (string.IsNullOrEmpty(response.RequestId))
							{
								return;
							}

							TaskCompletionSource<BacktestingResponseCalculatePnL> requestTask;

							// TryRemove lets only one response complete a pending call; ids
							// already removed by cancellation or an earlier response are ignored.
							if (!this.PnLsRequests.TryRemove(response.RequestId, out requestTask))
							{
								return;
							}

							requestTask.SetResult(response);
						}
						else
						{
							var responseGetUserTrades = result.BacktestingCustormMessage as BacktestingResponseGetUserTrades;

							if (responseGetUserTrades != null)
							{
								if (string.IsNullOrEmpty(responseGetUserTrades.RequestId))
								{
									return;
								}

								TaskCompletionSource<BacktestingResponseGetUserTrades> requestTask;

								if (!this.userTradesRequests.TryRemove(responseGetUserTrades.RequestId, out requestTask))
								{
									return;
								}

								requestTask.SetResult(responseGetUserTrades);
							}
							else
							{
								var responseGetOrdersHistoryTrades = result.BacktestingCustormMessage as BacktestingResponseGetOrdersHistory;

								if (responseGetOrdersHistoryTrades != null)
								{
									if (string.IsNullOrEmpty(responseGetOrdersHistoryTrades.RequestId))
									{
										return;
									}

									TaskCompletionSource<BacktestingResponseGetOrdersHistory> requestTask;

									if (!this.ordersHistoryRequests.TryRemove(responseGetOrdersHistoryTrades.RequestId, out requestTask))
									{
										return;
									}

									requestTask.SetResult(responseGetOrdersHistoryTrades);
								}
								else
								{
									var responseGetHistory = result.BacktestingCustormMessage as BacktestingResponseGetHistory;

									if (responseGetHistory != null)
									{
										if (string.IsNullOrEmpty(responseGetHistory.RequestId))
										{
											return;
										}

										TaskCompletionSource<BacktestingResponseGetHistory> requestTask;

										if (!this.historyRequests.TryRemove(responseGetHistory.RequestId, out requestTask))
										{
											return;
										}

										requestTask.SetResult(responseGetHistory);
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any decode or dispatch failure is logged, and the frame is dropped without
				// stopping later frames.
				Core.Instance.Loggers.Log(ex);
			}
		}
	}
}
