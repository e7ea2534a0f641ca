/*
 * Replays a recorded market data file through the trading emulator, one length-prefixed protobuf
 * QuotesHolder record at a time. Connect stores the settings: snapshot data, file path, per-symbol
 * fees and clearing, start time and player speed. OnConnected creates tick, last and mark savers
 * for each symbol and skips ahead to the start time, feeding earlier records to the savers as
 * history. It then starts a background reader that refills a shared queue in batches. Each
 * MainSimulationLoopProcess call takes one record from that queue and moves emulator time to it,
 * and DelayMainSimulationLoopProcess paces those calls by the chosen speed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using AuthenticodeExaminer;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using EmulatorBasedHelper.CustomRequests;
using MarketReplayVendor.QuotesSaveManager;
using ProtoBuf;
using ResourceStrings;
using 쒁;
using TradingEmulator;
using TradingEmulator.Clearing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;

namespace MarketReplayVendor;

public sealed partial class MarketReplayVendor : TradeServerEmulatorVendorSelfQuoteGenerator
{
	private const string VENDOR_NAME = "Market Replay";

	private const string USER_IMPORTANT_DATA_FOLDER_PATH_CONNECTION_SETTING = "UserImportantDataFolderPath";

	private string _userImportantDataFolderPath;

	/// <summary>
	/// Becomes true only when Connect finds the folder-path setting as a string. It decides whether
	/// trade and order caches are waited on without cancellation.
	/// </summary>
	private bool _userImportantDataFolderPathIsCorrect;

	private string _snapshotDataSource;

	/// <summary>
	/// Time of the last record taken from the queue, starting at the requested start time. While it
	/// is still default, LoadHistory returns null.
	/// </summary>
	private DateTime _emulatorRunTime;

	private SetHistoryPlayerSpeedRequest _setHistoryPlayerSpeedRequest;

	/// <summary>
	/// Start time from the connection settings. Records older than this are stored as history
	/// instead of being replayed.
	/// </summary>
	private DateTime _currentDateTimeUtc;

	private CustomMessageEmulatorProgress _customMessageEmulatorProgress;

	/// <summary>
	/// Smallest gap in emulator time between two progress messages, set by
	/// UpdateTimeBetweenProgressMessage.
	/// </summary>
	private TimeSpan _timeBetweenProgressMessage;

	/// <summary>
	/// Released by speed changes and step requests. In Slow mode each pass waits on it, so every
	/// step request lets exactly one record through.
	/// </summary>
	private readonly ManualResetEventSlim _manualResetEventSlim;

	/// <summary>
	/// Delays below this are done by busy-waiting on _accurateStopwatch instead of Task.Delay.
	/// </summary>
	private readonly TimeSpan _fixedMinimumDelayTimeSpan;

	private readonly Stopwatch _accurateStopwatch;

	/// <summary>
	/// Shared between the background reader, which adds records, and MainSimulationLoopProcess,
	/// which removes them.
	/// </summary>
	private readonly ConcurrentQueue<QuotesHolder> _quotesFromThread;

	/// <summary>
	/// Lets the background reader run. The main loop sets it when fewer than 100 records remain,
	/// and the reader resets it once the queue holds 10000.
	/// </summary>
	private readonly ManualResetEventSlim _quotesFromThreadManualResetEventSlim;

	/// <summary>
	/// Set by the background reader when the stream position reaches its length. After that, an
	/// empty queue means replay has finished.
	/// </summary>
	private bool _dataIsRead;

	private CancellationTokenSource _cancellationTokenSource;

	private FileStream _fileStream;

	/// <summary>
	/// Counts replayed records. Mean speed uses it with DelayFrequency to decide which records are
	/// delayed.
	/// </summary>
	private long _countReceivedQuotes;

	protected override string VendorName => StringTable.쓢();

	protected override string UserImportantDataFolderPath => _userImportantDataFolderPath;

	public override DateTime CurrentDateTimeUTC => _emulatorRunTime;

	public override DateTime? ServerTime => CurrentDateTimeUTC;

	static MarketReplayVendor()
	{
		// Before any instance exists, the core assembly and this assembly must both pass the
		// signature check and share product and version. Otherwise the process exits.
		SignatureGuard.EnsureSigned(typeof(Core).Assembly.Location);
		SignatureGuard.EnsureSigned(typeof(MarketReplayVendor).Assembly.Location);
		AssemblyIdentityGuard.EnsureSameProductAndVersion(typeof(Core).Assembly, typeof(MarketReplayVendor).Assembly);
	}

	public MarketReplayVendor()
	{
		_setHistoryPlayerSpeedRequest = new SetHistoryPlayerSpeedRequest
		{
			HistoryPlayerSpeed = HistoryPlayerSpeed.Normal
		};
		_manualResetEventSlim = new ManualResetEventSlim();
		_fixedMinimumDelayTimeSpan = TimeSpan.FromMilliseconds(1.0);
		_accurateStopwatch = new Stopwatch();
		_quotesFromThread = new ConcurrentQueue<QuotesHolder>();
		_quotesFromThreadManualResetEventSlim = new ManualResetEventSlim();
		tickQuotesSavers = new ConcurrentDictionary<string, TickQuotesSaver>();
		lastQuotesSavers = new ConcurrentDictionary<string, LastQuotesSaver>();
		markQuotesSavers = new ConcurrentDictionary<string, MarkQuotesSaver>();
	}

	public static VendorMetaData GetVendorMetaData()
	{
		return new VendorMetaData
		{
			VendorName = StringTable.쓢(),
			GetConnectionParameters = () =>
			{
				IList<SettingItem> result = new List<SettingItem>
				{
					new SettingItemObject(StringTable.쓀(), null),
					new SettingItemString(StringTable.쓴(), null),
					new SettingItemObject(StringTable.쑻(), new List<SymbolAdditionalParametersParameters>()),
					new SettingItemString(StringTable.쒇(), null),
					new SettingItemDateTime(StringTable.쒁(), default(DateTime)),
					new SettingItemObject(StringTable.쓺(), null)
				};
				return result;
			}
		};
	}

	public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
	{
		IList<SettingItem> connectionSettings = connectRequestParameters.ConnectionSettings;
		// Each setting is applied only when it is present and has the expected type. If not, the
		// value from the constructor or an earlier Connect stays.
		if (connectionSettings.GetItemByPath(StringTable.쓀())?.Value is SnapshotData snapshotData)
		{
			dataSource.Reload(snapshotData);
		}
		if (connectionSettings.GetItemByPath(StringTable.쓴())?.Value is string snapshotDataSource)
		{
			_snapshotDataSource = snapshotDataSource;
		}
		if (connectionSettings.GetItemByPath(StringTable.쒇())?.Value is string userImportantDataFolderPath)
		{
			_userImportantDataFolderPath = userImportantDataFolderPath;
			_userImportantDataFolderPathIsCorrect = true;
		}
		if (connectionSettings.GetItemByPath(StringTable.쑻()) is SettingItemObject { Value: IEnumerable<SymbolAdditionalParametersParameters> value })
		{
			foreach (SymbolAdditionalParametersParameters item in value)
			{
				base.CreateFeeCalculator(item.UniqueId, item.Fee);
				// A fee calculator is made for every listed symbol. A clearing manager is made
				// only for symbols known to the data source that name a sessions container. If no
				// container has that id, FirstOrDefault passes null to Create.
				if (dataSource.MessageSymbolDictionary.TryGetValue(item.UniqueId, out var messageSymbol) && !string.IsNullOrEmpty(messageSymbol.SessionsContainerId))
				{
					MessageSessionsContainer sessionsContainer = dataSource.SnapshotData.SessionsContainers.FirstOrDefault((MessageSessionsContainer x) => x.Id == messageSymbol.SessionsContainerId);
					clearingManagers[item.UniqueId] = ClearingManagerBase.Create(item.ClearingParameters, sessionsContainer);
				}
			}
		}
		if (connectionSettings.GetItemByName(StringTable.쒁()) is SettingItemDateTime settingItemDateTime)
		{
			_currentDateTimeUtc = (DateTime)settingItemDateTime.Value;
		}
		if (connectionSettings.GetItemByName(StringTable.쓺()) is SettingItemObject { Value: SetHistoryPlayerSpeedRequest speedRequest })
		{
			_setHistoryPlayerSpeedRequest = speedRequest;
		}
		// Fields are filled before the base connect so that later callbacks see them.
		return base.Connect(connectRequestParameters);
	}

	public override void OnConnected(CancellationToken token)
	{
		UpdateTimeBetweenProgressMessage();
		_emulatorRunTime = _currentDateTimeUtc;
		_customMessageEmulatorProgress = new CustomMessageEmulatorProgress
		{
			LastQuoteTime = _emulatorRunTime
		};
		// This token belongs to the saver tasks and is cancelled in Disconnect. It is separate
		// from the connection token and from the main loop token.
		_cancellationTokenSource = new CancellationTokenSource();
		CancellationToken cancellationToken = _cancellationTokenSource.Token;
		// Savers must exist before ReadDataFromFileSequential runs, because records older than the
		// start time are handed to them.
		foreach (MessageSymbol symbolMessage in dataSource.SnapshotData.SymbolMessages)
		{
			TickQuotesSaver tickSaver = new TickQuotesSaver(symbolMessage.Id, historyStorage);
			tickSaver.StartSaveTask(cancellationToken);
			tickQuotesSavers[symbolMessage.Id] = tickSaver;
			LastQuotesSaver lastSaver = new LastQuotesSaver(symbolMessage.Id, historyStorage);
			lastSaver.StartSaveTask(cancellationToken);
			lastQuotesSavers[symbolMessage.Id] = lastSaver;
			MarkQuotesSaver markSaver = new MarkQuotesSaver(symbolMessage.Id, historyStorage);
			markSaver.StartSaveTask(cancellationToken);
			markQuotesSavers[symbolMessage.Id] = markSaver;
		}
		// A single stream is used by both the skip-ahead read and the background reader. The
		// reader continues from wherever the skip-ahead stopped, so the two must run in this
		// order.
		_fileStream = new FileStream(_snapshotDataSource, FileMode.Open, FileAccess.Read);
		ReadDataFromFileSequential(_fileStream, token);
		base.OnConnected(token);
		CancellationToken toCancel = base.MainEmulatorLoopCancellationToken.Token;
		// Opened up front so the reader starts filling the queue at once.
		_quotesFromThreadManualResetEventSlim.Set();
		Task.Factory.StartNew(delegate
		{
			try
			{
				while (true)
				{
					_quotesFromThreadManualResetEventSlim.Wait(toCancel);
					do
					{
						// Reads records until the queue reaches 10000 or the stream ends. At the
						// end it flags _dataIsRead and the task finishes for good.
						QuotesHolder item = Serializer.DeserializeWithLengthPrefix<QuotesHolder>(_fileStream, PrefixStyle.Base128);
						_quotesFromThread.Enqueue(item);
						if (_fileStream.Position >= _fileStream.Length)
						{
							_dataIsRead = true;
							return;
						}
					}
					while (_quotesFromThread.Count < 10000);
					// The reader sleeps until the main loop finds fewer than 100 records left. For
					// example, at 99 queued records it is woken and refills to 10000.
					_quotesFromThreadManualResetEventSlim.Reset();
				}
			}
			catch (Exception exception)
			{
				Core.Instance.Loggers.Log(exception);
			}
		}, toCancel, TaskCreationOptions.LongRunning, TaskScheduler.Default);
	}

	public override void Disconnect()
	{
		// Stops the saver tasks before the file is closed.
		_cancellationTokenSource?.Cancel();
		if (_fileStream != null)
		{
			_fileStream.Close();
			_fileStream.Dispose();
		}
		// The caches are waited on here only when replay did not reach the end and the folder path
		// is set. When replay does reach the end, MainSimulationLoopProcess has already waited.
		if (!_dataIsRead && _userImportantDataFolderPathIsCorrect)
		{
			tradesCache?.WaitSaveAllData(CancellationToken.None);
			ordersHistoryCache?.WaitSaveAllData(CancellationToken.None);
		}
		base.Disconnect();
	}

	public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
	{
		if (requestParameters == null)
		{
			return null;
		}
		if (_emulatorRunTime == default(DateTime))
		{
			return null;
		}
		// Only tick aggregation is served. Other aggregations, and unknown symbols, return null.
		if (!(requestParameters.Aggregation is HistoryAggregationTick historyAggregationTick))
		{
			return null;
		}
		switch (historyAggregationTick.HistoryType)
		{
		default:
			return null;
		// Loads the stored intervals from a copy with ForceReload off. It then adds the saver's
		// quotes in the requested range that are not yet saved, and flattens everything into one
		// list. Last and BidAsk use the same steps with their own savers.
		case HistoryType.Mark:
		{
			if (!markQuotesSavers.TryGetValue(requestParameters.SymbolId, out var markSaver))
			{
				return null;
			}
			HistoryRequestParameters copy = requestParameters.Copy;
			copy.ForceReload = false;
			IList<HistoryInterval> intervals = historyStorage.Load(copy, out _);
			intervals.Add(markSaver.GetNotSavedQuotesAsHistory(copy.FromTime, copy.ToTime));
			return intervals.SelectMany((HistoryInterval x) => x.History).ToList();
		}
		case HistoryType.Last:
		{
			if (!lastQuotesSavers.TryGetValue(requestParameters.SymbolId, out var lastSaver))
			{
				return null;
			}
			HistoryRequestParameters copy = requestParameters.Copy;
			copy.ForceReload = false;
			IList<HistoryInterval> intervals = historyStorage.Load(copy, out _);
			intervals.Add(lastSaver.GetNotSavedQuotesAsHistory(copy.FromTime, copy.ToTime));
			return intervals.SelectMany((HistoryInterval x) => x.History).ToList();
		}
		case HistoryType.BidAsk:
		{
			if (!tickQuotesSavers.TryGetValue(requestParameters.SymbolId, out var tickSaver))
			{
				return null;
			}
			HistoryRequestParameters copy = requestParameters.Copy;
			copy.ForceReload = false;
			IList<HistoryInterval> intervals = historyStorage.Load(copy, out _);
			intervals.Add(tickSaver.GetNotSavedQuotesAsHistory(copy.FromTime, copy.ToTime));
			return intervals.SelectMany((HistoryInterval x) => x.History).ToList();
		}
		}
	}

	public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters orderRequest)
	{
		// For accounts that are not crypto accounts, the symbol's quoting currency must equal the
		// account currency. Otherwise an error result is returned and the order never reaches the
		// base class.
		if (!(orderRequest.Account is CryptoAccount) && orderRequest.Symbol.QuotingCurrency != orderRequest.Account.AccountCurrency)
		{
			return TradingOperationResult.CreateError(orderRequest.RequestId, StringTable.쒤());
		}
		return base.PlaceOrder(orderRequest);
	}

	public override void SendCustomRequest(RequestParameters parameters)
	{
		base.SendCustomRequest(parameters);
		if (parameters is SetHistoryPlayerSpeedRequest setHistoryPlayerSpeedRequest)
		{
			_setHistoryPlayerSpeedRequest = setHistoryPlayerSpeedRequest;
			UpdateTimeBetweenProgressMessage();
			// Releases any Slow-mode wait so the new speed takes effect at once.
			_manualResetEventSlim.Set();
		}
		else if (parameters is HistoryPlayerStepRequest)
		{
			// In Slow mode this lets one more record through.
			_manualResetEventSlim.Set();
		}
	}

	protected override void MainSimulationLoopProcess(CancellationToken token)
	{
		try
		{
			// Low-water mark for the reader. It is not woken after the file has been fully read.
			if (_quotesFromThread.Count < 100 && !_dataIsRead)
			{
				_quotesFromThreadManualResetEventSlim.Set();
			}
			if (_quotesFromThread.TryDequeue(out var result))
			{
				_emulatorRunTime = result.QuoteTime;
				if (result.Dom != null)
				{
					// Clearing runs on the DOM before the base class processes the record.
					ProcessClearing(result.Dom);
				}
				base.ProcessNewDom(result);
				// For example, at Normal speed with the last message at 10:00:00 and a record at
				// 10:01:30, the 90 s gap is over 60 s. A message is pushed and 10:01:30 becomes
				// the new baseline.
				if (_emulatorRunTime - _customMessageEmulatorProgress.LastQuoteTime > _timeBetweenProgressMessage)
				{
					_customMessageEmulatorProgress = new CustomMessageEmulatorProgress
					{
						LastQuoteTime = _emulatorRunTime
					};
					PushMessage(_customMessageEmulatorProgress);
				}
				_countReceivedQuotes++;
			}
			else if (_dataIsRead)
			{
				tradesCache.WaitSaveAllData(_userImportantDataFolderPathIsCorrect ? CancellationToken.None : token);
				ordersHistoryCache.WaitSaveAllData(_userImportantDataFolderPathIsCorrect ? CancellationToken.None : token);
				PushMessage(new CustomMessageAllQuotesHaveBeenSent());
				base.MainEmulatorLoopCancellationToken?.Cancel();
			}
		}
		catch (Exception exception)
		{
			Core.Instance.Loggers.Log(exception);
		}
	}

	protected override void DelayMainSimulationLoopProcess(CancellationToken token)
	{
		switch (_setHistoryPlayerSpeedRequest.HistoryPlayerSpeed)
		{
		case HistoryPlayerSpeed.Mean:
			// With a delay of 1 ms or more, a frequency of 1 delays every call. A frequency above
			// 1 delays only when the count is a multiple of it. For example, with 5 the delay
			// happens at counts 0, 5, 10, and so on. A frequency of 0 or less never delays.
			if (_setHistoryPlayerSpeedRequest.Delay >= _fixedMinimumDelayTimeSpan)
			{
				if (_setHistoryPlayerSpeedRequest.DelayFrequency == 1 || (_setHistoryPlayerSpeedRequest.DelayFrequency > 1 && _countReceivedQuotes % _setHistoryPlayerSpeedRequest.DelayFrequency == 0))
				{
					Task.Delay(_setHistoryPlayerSpeedRequest.Delay, token).Wait(token);
				}
			}
			else
			{
				// Shorter delays spin on the stopwatch on every call, because a timer delay cannot
				// be that short.
				_accurateStopwatch.Start();
				while (_accurateStopwatch.Elapsed < _setHistoryPlayerSpeedRequest.Delay)
				{
				}
				_accurateStopwatch.Reset();
			}
			break;
		case HistoryPlayerSpeed.Slow:
			// Blocks until a step or speed request arrives, then resets so the next call blocks
			// again. Normal speed falls through with no delay.
			_manualResetEventSlim.Wait(token);
			_manualResetEventSlim.Reset();
			break;
		}
	}

	protected override void SaveQuote1ToDb(Quote quote)
	{
		// Quotes for symbols without a saver are dropped. The two methods below follow the same
		// rule.
		if (tickQuotesSavers.TryGetValue(quote.SymbolId, out var tickSaver))
		{
			tickSaver.AddQuote(quote);
		}
	}

	protected override void SaveQuote3ToDb(Last last)
	{
		if (lastQuotesSavers.TryGetValue(last.SymbolId, out var lastSaver))
		{
			lastSaver.AddQuote(last);
		}
	}

	protected override void SaveMarkToDb(Mark mark)
	{
		if (markQuotesSavers.TryGetValue(mark.SymbolId, out var markSaver))
		{
			markSaver.AddQuote(mark);
		}
	}

	private void UpdateTimeBetweenProgressMessage()
	{
		_timeBetweenProgressMessage = ((_setHistoryPlayerSpeedRequest.HistoryPlayerSpeed == HistoryPlayerSpeed.Normal) ? TimeSpan.FromMinutes(1.0) : TimeSpan.FromSeconds(1.0));
	}

	/// <summary>
	/// Skips ahead from the start of the stream to _currentDateTimeUtc. The first record at or
	/// after that time is queued and reading stops, which leaves the stream just past it for the
	/// background reader. Earlier records go to the savers, with their DOM turned into level 1
	/// quotes. If an exception occurs, it is logged and reading stops at that point.
	/// </summary>
	private void ReadDataFromFileSequential(FileStream sequentialFileStream, CancellationToken token)
	{
		try
		{
			do
			{
				if (token.IsCancellationRequested)
				{
					return;
				}
				QuotesHolder quotesHolder = Serializer.DeserializeWithLengthPrefix<QuotesHolder>(sequentialFileStream, PrefixStyle.Base128);
				if (quotesHolder.QuoteTime >= _currentDateTimeUtc)
				{
					_quotesFromThread.Enqueue(quotesHolder);
					break;
				}
				if (quotesHolder.Dom != null && tickQuotesSavers.TryGetValue(quotesHolder.Dom.SymbolId, out var tickSaver))
				{
					tickSaver.AddQuote(quotesHolder.Dom.GetGeneratedQuotesLevel1());
				}
				if (quotesHolder.Last != null && lastQuotesSavers.TryGetValue(quotesHolder.Last.SymbolId, out var lastSaver))
				{
					lastSaver.AddQuote(quotesHolder.Last);
				}
				if (quotesHolder.Mark != null && markQuotesSavers.TryGetValue(quotesHolder.Mark.SymbolId, out var markSaver))
				{
					markSaver.AddQuote(quotesHolder.Mark);
				}
			}
			while (sequentialFileStream.Position < sequentialFileStream.Length);
		}
		catch (Exception exception)
		{
			Core.Instance.Loggers.Log(exception);
		}
	}
}
