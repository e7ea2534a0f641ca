/*
 * Runs a market-replay session by preparing cached history, configuring a backtesting connection
 * and starting it from a background task, then tracking its progress and state. Start removes any
 * existing backtesting connection, rebuilds the history cache only when the environment hash or
 * cache folder changed, fills the new connection's settings from the environment held in _state,
 * and connects. Stop cancels that task and tears the connection down. Replay speed, step requests
 * and progress messages go through the same _connection field, and edits to dates and symbols are
 * reported through the SettingsChanged and SymbolItemsChanged events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using EmulatorBasedHelper.CustomRequests;
using Localization;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;

namespace MarketReplayPanel
{
    /// <summary>
    /// Wraps a BacktestingEnvironment and the live backtesting connection built from it, exposing
    /// them as one group with customizable settings and parameter validation.
    /// </summary>
    internal sealed class MarketReplayGroupState : MarketReplayGroupBase, ICustomizable, IValidtaeParametrs
    {
        public event Action StateChanged;

        public MarketReplayGroupList State
        {
            get => _currentState;
            // Raises StateChanged on every assignment, even when the value is unchanged. Start
            // assigns State from its worker task, so handlers may run on a thread-pool thread
            // rather than the caller's.
            set
            {
                _currentState = value;
                StateChanged?.Invoke();
            }
        }


        public CustomMessageEmulatorProgress CurrentProgressValue
        {
            get => _currentProgressValue;
            private set => _currentProgressValue = value;
        }

        public SymbolItem[] SymbolItems => _state.SymbolItems.ToArray();

        public SetHistoryPlayerSpeedRequest CurrentHistoryPlayerSpeed
        {
            get => _currentHistoryPlayerSpeed;
            // The value is always stored, but a copy is sent to the emulator only while a
            // connection exists and is connected. Otherwise it waits until the next Start, which
            // copies only the speed and delay into the connection's settings.
            set
            {
                _currentHistoryPlayerSpeed = value;

                if (_connection == null)
                    return;

                if (_connection.State != ConnectionState.Connected)
                    return;

                _connection.SendCustomRequest(new SetHistoryPlayerSpeedRequest
                {
                    HistoryPlayerSpeed = _currentHistoryPlayerSpeed.HistoryPlayerSpeed,
                    Delay = _currentHistoryPlayerSpeed.Delay,
                    DelayFrequency = _currentHistoryPlayerSpeed.DelayFrequency,
                });
            }
        }

        public IList<SettingItem> Settings
        {
            // Returns a new list each call: the environment's own settings plus three expert-only
            // integers taken from the current player speed. These three are not stored in _state,
            // so the setter has to read them back by name.
            get
            {
                var settings = new List<SettingItem>(_state.Settings);

                settings.Add(new SettingItemInteger(StringTable.HistoryPlayerSpeed(),
                    (int)CurrentHistoryPlayerSpeed.HistoryPlayerSpeed)
                {
                    VisibilityMode = VisibilityMode.ExpertOnly
                });
                // The delay is exposed in whole milliseconds; the default 150 ms delay shows as
                // 150, and the setter rebuilds it with TimeSpan.FromMilliseconds(150).
                settings.Add(new SettingItemInteger(StringTable.StepDelay(),
                    (int)CurrentHistoryPlayerSpeed.Delay.TotalMilliseconds)
                {
                    VisibilityMode = VisibilityMode.ExpertOnly
                });
                settings.Add(new SettingItemInteger(StringTable.DelayFrequency(),
                    CurrentHistoryPlayerSpeed.DelayFrequency)
                {
                    VisibilityMode = VisibilityMode.ExpertOnly
                });

                //GroupSettingsForUI
                IList<SettingItem> settingItems = settings;
                var highLevelGroup = new SettingItemVisualGroup(loc._(StringTable.MarketReplayGroupName(), null, StringTable.SettingsContext()), 0);
                settingItems.ApplyVisualGroup(highLevelGroup, StringTable.SimulatedAccounts(),
                    StringTable.SimulatedSymbols());

                return settingItems;
            }
            set
            {
                // The three speed items are read back by the names used in the getter and written
                // straight onto the existing request object. This bypasses the
                // CurrentHistoryPlayerSpeed setter, so nothing is sent to a live connection here.
                _state.Settings = value;

                if (value.GetItemByName(StringTable.HistoryPlayerSpeed()) is SettingItemInteger
                    itemHistoryPlayerSpeed)
                    CurrentHistoryPlayerSpeed.HistoryPlayerSpeed =
                        (HistoryPlayerSpeed)(int)itemHistoryPlayerSpeed.Value;
                if (value.GetItemByName(StringTable.StepDelay()) is SettingItemInteger itemStepDelay)
                    CurrentHistoryPlayerSpeed.Delay = TimeSpan.FromMilliseconds((int)itemStepDelay.Value);

                if (value.GetItemByName(StringTable.DelayFrequency()) is SettingItemInteger itemDelayFrequency)
                    CurrentHistoryPlayerSpeed.DelayFrequency =
                        (int)itemDelayFrequency.Value;
            }
        }

        public string StateDetails
        {
            get => _stateDetails;
            private set => _stateDetails = value;
        }

        /// <summary>
        /// Reports 0 when there is no connection, for example before Start or after Stop.
        /// </summary>
        public int QueueDepth => _connection?.MessagesQueueDepth ?? 0;

        public MarketReplayGroupState()
        {
            _tempDirectory = Path.Combine(Const.TEMP_PATH, StringTable.MarketReplay(), StringTable.BacktestingSubfolder());
            // Multi-account mode is turned on, so the snapshot built in Start uses the
            // environment's AccountsCount.
            _state = new BacktestingEnvironment()
            {
                UseMultiAccounts = true,
            };
            _currentHistoryPlayerSpeed = new SetHistoryPlayerSpeedRequest
            {
                HistoryPlayerSpeed = HistoryPlayerSpeed.HighSpeed,
                Delay = TimeSpan.FromMilliseconds(150),
            };

            // The handler receives these message types from every connection and drops those from
            // other connections itself.
            Core.Instance.SubscribeToCustomMessages(OnCustomMessageReceived, [667, 666]);
            _state.SymbolItemsChanged += SymbolCollectionChanged;
        }

        /// <summary>
        /// Re-resolves each item's symbol through Core from its own info, replacing the held
        /// instance. Items that have no symbol yet are skipped.
        /// </summary>
        public void UpdateSymbolQuantity()
        {
            foreach (var symbolItem in SymbolItems)
            {
                if (symbolItem.Symbol != null)
                    symbolItem.Symbol = Core.Instance.GetSymbol(symbolItem.Symbol.CreateInfo());
            }
        }

        public void Start()
        {
            // Each call creates a new token source. Stop cancels only the most recent one, and the
            // token is checked between phases rather than inside them.
            _cts = new CancellationTokenSource();
            var token = _cts.Token;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Only the first connection of the backtesting type is removed, so this step
                    // makes room for the connection created below.
                    var connection = Core.Instance.Connections.All.FirstOrDefault(c => c.Type == ConnectionType.Backtesting);
                    if (connection != null)
                    {
                        //можно было бы отключиться только, но нет гарантии, что бэктестинг сам удалит все свои упоминания,так что на всякий случай явно удалим
                        Core.Instance.Loggers.Log($"{StringTable.RemovingConnection()}{connection.VendorName}");
                        connection.Disconnect();
                        Core.Instance.Connections.RemoveConnection(connection);
                    }

                    // Progress is seeded with the time replay begins from. For example, with the
                    // separate-start flag set, LastQuoteTime is QuoteGenerationStartDateTime
                    // rather than From, matching the first-tick setting written further down.
                    CurrentProgressValue = new CustomMessageEmulatorProgress
                    {
                        LastQuoteTime = _state.UseSepareteQuoteGenerationStartDateTime
                            ? _state.QuoteGenerationStartDateTime
                            : _state.From
                    };

                    State = MarketReplayGroupList.StateInitialization;
                    var hashCode = _state.CalculateHashForHistoryCache();

                    //если нет в памяти или на диске - кэшируем
                    if (_historyCacheHash != hashCode || !Directory.Exists(_tempDirectory))
                    {
                        StateDetails = StringTable.LocatingOrCachingDataForSimulation();
                        // Clearing before caching makes sure files from a different environment
                        // never mix with the new cache.
                        ClearDiskCache();//clear cache of previous test on new 
                        var progress = new Progress<string>(v=>StateDetails = v);
                        //поскольку для бэктестинга требуется отдельный файл(который создаётся самим бэктестом) - мы кэшируем только в один файл
                        MarketReplayUtils.CacheHistorySingleFile(_state.SymbolItems.OfType<SymboltemMarketReplay>(), _tempDirectory, _state.From, _state.To, token, progress);

                        // A cancelled caching run deletes its partial output. Because the folder
                        // is then gone, the hash stored below will not skip caching on the next
                        // Start, and the check after this block turns the cancellation into the
                        // idle state.
                        if (token.IsCancellationRequested)
                        {
                            ClearDiskCache();
                        }

                        //сохраняем чтобы если нет загрузки данных - использовать данные из кэша
                        _historyCacheHash = hashCode;
                    }

                    StateDetails = string.Empty;//null меньше подходит, так как затирает предыдущие сообщения(а не обновляет их)

                    token.ThrowIfCancellationRequested();

                    Core.Instance.Loggers.Log(StringTable.CreatingConnection());

                    // The market replay name is used as the connection id; OnCustomMessageReceived
                    // matches messages against the same value.
                    var info = Core.Instance.Connections.CreateTechnicalConnectionInfo(StringTable.MarketReplay(), StringTable.MarketReplay(), StringTable.MarketReplay());
                    _connection = Core.Instance.Connections.CreateConnection(info);
                    _connection.Type = ConnectionType.Backtesting;

                    var connectionSettings = _connection.Settings;

                    Core.Instance.Loggers.Log(StringTable.UpdatingConnectionSettingsSpeed());

                    // Each setting is located by name and set only if it exists with the expected
                    // item type. A missing or differently typed item is skipped silently rather
                    // than failing the start.
                    var itemTickSpeed = connectionSettings.GetItemByName(StringTable.TickSpeedFake()) as SettingItemInteger;
                    if (itemTickSpeed != null)
                        itemTickSpeed.Value = 0;

                    var itemFrom = connectionSettings.GetItemByName(StringTable.From()) as SettingItemDateTime;
                    if (itemFrom != null)
                        itemFrom.Value = _state.From;

                    var itemTo = connectionSettings.GetItemByName(StringTable.To()) as SettingItemDateTime;
                    if (itemTo != null)
                        itemTo.Value = _state.To;

                    var itemFirstTick = connectionSettings.GetItemByName(StringTable.FirstTickTime()) as SettingItemDateTime;
                    if (itemFirstTick != null)
                        itemFirstTick.Value = _state.UseSepareteQuoteGenerationStartDateTime
                            ? _state.QuoteGenerationStartDateTime
                            : _state.From;

                    var itemHistoryPlayerSpeed = connectionSettings.GetItemByName(StringTable.ConnectionHistoryPlayerSpeed()) as SettingItemObject;
                    if (itemHistoryPlayerSpeed != null)
                        itemHistoryPlayerSpeed.Value =
                            new SetHistoryPlayerSpeedRequest
                            {
                                HistoryPlayerSpeed = CurrentHistoryPlayerSpeed.HistoryPlayerSpeed,
                                Delay = CurrentHistoryPlayerSpeed.Delay,
                            };

                    var itemSymbols = connectionSettings.GetItemByName(StringTable.Symbols()) as SettingItemObject;
                    // Only items with a resolved symbol that are market-replay items are passed
                    // on, each with its fee and clearing parameters copied into new objects.
                    if (itemSymbols != null)
                        itemSymbols.Value = SymbolItems.Where(_ => _.Symbol != null)
                            .OfType<SymboltemMarketReplay>().Select(s => new SymbolAdditionalParametersParameters()
                            {
                                UniqueId = s.UniqueId,
                                Fee = new FeeCalculationSettings(s.Fee),
                                ClearingParameters = new ClearingParameters(s.ClearingParameters),
                            }).ToList();

                    token.ThrowIfCancellationRequested();

                    Core.Instance.Loggers.Log(StringTable.UpdatingConnectionSettingsSnapshotAndSymbolsInfo());

                    // The decimal initial balance is converted to double for the snapshot, which
                    // is built for the configured number of accounts.
                    var snapshotData = SnapshotUtils.PrepareSnapshot(SymbolItems, (double)_state.InitialBalance, _state.AccountsCount);
                    var itemSnspshotData = connectionSettings.GetItemByName(StringTable.SnapshotData()) as SettingItemObject;
                    if (itemSnspshotData != null)
                        itemSnspshotData.Value = snapshotData;

                    var itemDataSource = connectionSettings.GetItemByName(StringTable.DataSourceId()) as SettingItemString;
                    // Points the connection at the single cache file written by
                    // CacheHistorySingleFile into the temp folder.
                    if (itemDataSource != null)
                        itemDataSource.Value = Path.Combine(_tempDirectory, StringTable.BacktestingCache());

                    token.ThrowIfCancellationRequested();

                    // The edited items are written back through the Settings setter before
                    // Connect, so the connection starts with these values.
                    _connection.Settings = connectionSettings;

                    Core.Instance.Loggers.Log(StringTable.EstablishingBacktestingConnection());

                    _connection.Connect();

                    token.ThrowIfCancellationRequested();

                    // This is the only path to the started state; GetBacktestingSymbol returns
                    // null in every other state.
                    State = MarketReplayGroupList.StateStartedAndAvailable;
                }
                catch (OperationCanceledException)
                {
                    // Both cancellation and any other failure leave the group idle. Other failures
                    // are also logged, and no exception escapes the task.
                    State = MarketReplayGroupList.StateIdle;
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                    State = MarketReplayGroupList.StateIdle;
                }
            }, token);
        }


        public void Stop()
        {
            // The worker task is not awaited, so it can still be running after this method
            // returns. Its own catch then sets the idle state a second time.
            _cts?.Cancel();
            if (_connection != null)
            {
                if (_connection.State != ConnectionState.Disconnected)
                    _connection.Disconnect();
                Core.Instance.Connections.RemoveConnection(_connection);
                _connection = null;
            }

            State = MarketReplayGroupList.StateIdle;
        }

        public Symbol GetBacktestingSymbol(SymbolItem container)
        {

            // Looks symbols up by the item's UniqueId, the same id sent to the connection in the
            // Symbols setting during Start.
            if (State != MarketReplayGroupList.StateStartedAndAvailable || _connection.State != ConnectionState.Connected)
                return null;

            if (_connection.State != ConnectionState.Connected)
                return null;

            return _connection.BusinessObjects.Symbols.FirstOrDefault(w => w.Id == container.UniqueId);
        }

        /// <summary>
        /// Sends a single history player step request, and does nothing when there is no connected
        /// connection.
        /// </summary>
        public void Step()
        {
            if (_connection == null)
                return;

            if (_connection.State != ConnectionState.Connected)
                return;

            _connection.SendCustomRequest(new HistoryPlayerStepRequest());
        }

        public SymbolItem AddSymbol()
        {
            // Raises SymbolItemsChanged directly after the environment changes, in addition to any
            // event the environment raises and SymbolCollectionChanged forwards.
            var item = _state.AddSymbol();
            SymbolItemsChanged?.Invoke();
            return item;
        }
        public void RemoveSymbol(SymbolItem symbolItem)
        {
            _state.RemoveSymbol(symbolItem);
            SymbolItemsChanged?.Invoke();
        }

        public bool IsValidParameters(out string error)
        {
            return _state.IsValidParameters(out error);
        }

        void OnCustomMessageReceived(CustomMessage message)
        {
            if (message.ConnectionId != StringTable.MarketReplay())
                return;

            if (message is CustomMessageEmulatorProgress progress)
                CurrentProgressValue = progress;

            // When the emulator reports all quotes sent, progress is pinned to the end date To so
            // it reads as complete.
            if (message is CustomMessageAllQuotesHaveBeenSent _)
                CurrentProgressValue = new CustomMessageEmulatorProgress()
                {
                    LastQuoteTime = _state.To
                };
        }

        private void ClearDiskCache()
        {
            var stopWatch = Stopwatch.StartNew();
            var timeout = TimeSpan.FromMinutes(3);

            // Deletion is retried for at most three minutes, waiting one second after each
            // failure. If the folder still exists at timeout, the method returns without
            // signalling it, and the folder check in Start will cause caching again next time.
            while (Directory.Exists(_tempDirectory) && stopWatch.Elapsed < timeout)
            {
                try
                {
                    Directory.Delete(_tempDirectory, true);
                }
                catch (Exception e)
                {
                    Task.Delay(TimeSpan.FromSeconds(1)).Wait();//чтобы залипающие задачи по закрытию файлов смогли завершиться
                    Core.Instance.Loggers.Log(e);
                }
            }
            stopWatch.Stop();
        }

        private void SymbolCollectionChanged()
        {
            SymbolItemsChanged?.Invoke();
        }

        public event Action SettingsChanged;
        public event Action SymbolItemsChanged;
        MarketReplayGroupList _currentState;
        readonly BacktestingEnvironment _state;
        CustomMessageEmulatorProgress _currentProgressValue;
        SetHistoryPlayerSpeedRequest _currentHistoryPlayerSpeed;
        CancellationTokenSource _cts;
        string _stateDetails;
        Connection _connection;
        /// <summary>
        /// Hash of the environment whose history is currently cached on disk. It starts at 0, so
        /// the first Start caches unless the computed hash is also 0 and the folder already exists.
        /// </summary>
        int _historyCacheHash;
        /// <summary>
        /// Fixed from constant parts in the constructor, so every instance uses the same cache
        /// folder.
        /// </summary>
        readonly string _tempDirectory;

        public DateTime From
        {
            get => _state.From;
            set
            {
                // This setter and the three below raise SettingsChanged only when the stored value
                // actually changes.
                if (_state.From == value)
                    return;
                _state.From = value;
                SettingsChanged?.Invoke();
            }
        }

        public DateTime To
        {
            get => _state.To;
            set
            {
                if (_state.To == value)
                    return;
                _state.To = value;
                SettingsChanged?.Invoke();
            }
        }

        public DateTime QuoteGenerationStartDateTime
        {
            get => _state.QuoteGenerationStartDateTime;
            set
            {
                if (_state.QuoteGenerationStartDateTime == value)
                    return;
                _state.QuoteGenerationStartDateTime = value;
                SettingsChanged?.Invoke();
            }
        }

        /// <summary>
        /// Selects whether the first tick and the initial progress time come from
        /// QuoteGenerationStartDateTime or from From.
        /// </summary>
        public bool UseSepareteQuoteGenerationStartDateTime
        {
            get => _state.UseSepareteQuoteGenerationStartDateTime;
            set
            {
                if (_state.UseSepareteQuoteGenerationStartDateTime == value)
                    return;

                _state.UseSepareteQuoteGenerationStartDateTime = value;
                SettingsChanged?.Invoke();
            }
        }
    }
}
