namespace BacktestOptimizePanel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using SimulationEnvironmentControls.Models;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Serialization;
    using TradingPlatform.BusinessLayer.Integration;
    using ConsoleStartup;
    using TradingPlatform.PresentationLayer.Plugins;

    internal sealed class RunningBacktestProcess : BacktestProcessBase
    {
        private bool is_optimization;
        private float progressValue;
        private CancellationTokenSource cancellationTokenSource;
        private readonly ConsoleStartupOptions startupOptions;
        private readonly SnapshotData snapshotData;

        private DateTime lastQuoteTime;
        private static readonly CachedMarketReplayGetter environmentManager;

        public Action OnUpdated = null;

        public Action<LoggerEvent> OnLog = null;
        public Action<List<StrategyMetric>> OnMetrics = null;
        public Action<SnapshotData> OnSnapshot = null;
        public Action<BacktestingState> OnStateChanged = null;
        public Action OnFinished = null;

        public override float CurrentProgressValuePercent
        {
            get { return progressValue; }
        }

        public override DateTime CurrentProgressValueDate
        {
            get { return lastQuoteTime; }
        }

        public override bool IsVisualizationActive
        {
            get => visualizationConnection != null;
        }

        static RunningBacktestProcess()
        {
            environmentManager = new CachedMarketReplayGetter();
            // The manager is shared by every instance, so it is disposed at process exit rather
            // than when an instance is finalized.
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => environmentManager.Dispose();
        }

        /// <summary>
        /// Creates an instance of the RunningBacktestProcess class, which is responsible for managing 
        /// the backtesting control and visualization processes within the trading 
        /// platform. It sets up communication with the core platform and configures 
        /// components required for running a simulation and visualizing backtest results.
        /// </summary>
        public RunningBacktestProcess(Backtests.BacktestRecord architecture, BacktestingIterationOptions backtestingIteractionOptions, ConsoleStartupOptions startupOptions, SnapshotData snapshotData) : base(architecture)
        {
            // The subscription is made once per instance and is removed by Stop. OnCustomMessage
            // filters on the visualizationConnection id.
            Core.Instance.SubscribeToCustomMessages(
				this.OnCustomMessage,
                new[] { 667, 666, 5, 6, 17 });
            this.bactestingIteractionOptions = backtestingIteractionOptions;
            this.startupOptions = startupOptions;
            this.snapshotData = snapshotData;
        }

        /// <summary>
        /// Launches the backtesting engine by establishing a visualizationConnection, configuring 
        /// settings, and initiating the backtest process. This method sets up the 
        /// visualizationConnection with the backtesting system and applies the necessary parameters.  
        /// Side effects: initializes and starts a visualizationConnection to the backtesting environment
        /// </summary>
        public override void StartVisualization()
        {
            // Only a test that has never been started can be launched. A second call while
            // processing, or after finishing, does nothing.
            if (architecture.State != BacktestingState.Ready)
            {
                return;
            }

            OnStateChanged?.Invoke(BacktestingState.Processing);

            // A non-empty OptimizationId switches off snapshots on completion and on stop, and is
            // also passed to the emulator.
            is_optimization = !string.IsNullOrEmpty(architecture.Metadata.OptimizationId);

            try
            {
                var stateDonwnCTS = new CancellationTokenSource();
                var cancellationToken = stateDonwnCTS.Token;
                // Stored before the environment step, so that Stop can cancel a preparation that is
                // still in progress.
                cancellationTokenSource = stateDonwnCTS;

                var progress = new Progress<string>(this.OnPreparationProgress);

                var stateDownStep = environmentManager.LoadHistory(
                    architecture.Metadata.Id,
                    architecture.backtestingEnvironment,
                    cancellationToken,
                    progress
                );

                // If cancellation happened, stop here.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                var connectionInfo = Core.Instance.Connections
                .CreateTechnicalConnectionInfo(architecture.StrategyInfo.Name + a.ai.쓢쓶(), a.ai.쓢쓂(), architecture.Metadata.Id);
                var backtestingConnection = Core.Instance.Connections.CreateConnection(connectionInfo);



                // Assigned before Connect, so that the state, progress and message handlers
                // already see this visualizationConnection.
                visualizationConnection = backtestingConnection;
                backtestingConnection.Type = ConnectionType.Backtesting;
                // Connection Settings

                backtestingConnection.StateChanged += this.OnConnectionStateChanged;
                backtestingConnection.ConnectingProgressChanged += this.OnConnectingProgressChanged;
                var connectionSettings = backtestingConnection.Settings;

                if (connectionSettings.GetItemByName(a.ai.쓢쒽()) is SettingItemObject startupOptionsSettingItemObject)
                {
                    startupOptionsSettingItemObject.Value = startupOptions;
                }

                if (connectionSettings.GetItemByName(a.ai.쓛()) is SettingItemString scriptKeySettingItemString)
                {
                    scriptKeySettingItemString.Value = this.architecture.StrategyInfo.Key.ToString();
                }

                if (connectionSettings.GetItemByName(a.ai.쓸()) is SettingItemObject stategySettingsSettingItemObject)
                {
                    stategySettingsSettingItemObject.Value = architecture.StrategySettings;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓨()) is SettingItemBoolean isTestItemBoolean)
                {
                    // Non-interactive runs are flagged so that playback does not wait for speed or
                    // step input.
                    isTestItemBoolean.Value = !this.bactestingIteractionOptions.IsInteractive;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쒎()) is SettingItemInteger testIdSettingItemInteger)
                {
                    testIdSettingItemInteger.Value = 0;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓔()) is SettingItemDateTime fromItem)
                {
                    fromItem.Value = architecture.backtestingEnvironment.From;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓓()) is SettingItemDateTime toItem)
                {
                    toItem.Value = architecture.backtestingEnvironment.To;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓫()) is SettingItemDateTime quoteGenerationStartItem)
                {
                    // Get start quote generation time or default
                    quoteGenerationStartItem.Value = architecture.backtestingEnvironment.UseSepareteQuoteGenerationStartDateTime
                        ? architecture.backtestingEnvironment.QuoteGenerationStartDateTime
                        : architecture.backtestingEnvironment.From;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쑼()) is SettingItemObject speedRequestItem)
                {
                    speedRequestItem.Value = new EmulatorBasedHelper.CustomRequests.SetHistoryPlayerSpeedRequest() { HistoryPlayerSpeed = bactestingIteractionOptions.Speed.HistoryPlayerSpeed, Delay = bactestingIteractionOptions.Speed.Delay };
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쒬()) is SettingItemBoolean isOptimizationItemBoolean)
                {
                    isOptimizationItemBoolean.Value = is_optimization;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쒨()) is SettingItemObject symbolParametersItem)
                {
                    // Only symbols in the Fair state and of the market-replay item type are sent.
                    // Others get no fee or clearing parameters.
                    symbolParametersItem.Value = this.architecture.backtestingEnvironment.SymbolItems.Where(item => item.Symbol is Symbol symbol && symbol.State == BusinessObjectState.Fair).OfType<SymboltemMarketReplay>().Select(item => new EmulatorBasedHelper.SymbolAdditionalParametersParameters() { UniqueId = item.UniqueId, Fee = new EmulatorBasedHelper.FeeCalculationSettings(item.Fee), ClearingParameters = new EmulatorBasedHelper.ClearingParameters(item.ClearingParameters) }).ToList();
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓱()) is SettingItemObject snapshotItem)
                {
                    snapshotItem.Value = snapshotData;
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쓃()) is SettingItemString settingItemString1)
                {
                    // The value returned by the environment preparation step is used as a
                    // directory base.
                    settingItemString1.Value = Path.Combine(stateDownStep, a.ai.쓢쒡());
                }

                if (connectionSettings.GetItemByName(a.ai.쓢쒪()) is SettingItemString settingItemString2)
                {
                    settingItemString2.Value = this.architecture.FilterProviderName;
                }

                // The settings object is written back so that the visualizationConnection picks up the edited
                // values before Connect.
                backtestingConnection.Settings = connectionSettings;
                var conReult = backtestingConnection.Connect();


                // A failed connect is only reported. The state stays Processing until Stop runs,
                // which the Fail state handler may trigger.
                if (conReult.State == ConnectionState.Fail)
                {
                    MessageHandler?.Invoke(conReult.Message);
                }
            }
            catch (Exception ex)
            {
                MessageHandler?.Invoke(ex.Message);
                Core.Instance.Loggers.Log(ex);
            }

        }

        /// <summary>
        /// Stops and cleans up the backtester engine and its visualization process.
        /// Does nothing if the backtester is not running.
        /// Cancels all tasks, releases resources, and disconnects the visualizationConnection.
        /// </summary>
        public override void Stop()
        {
            // Stops a running or finished test. Calls in any other state, including a repeated
            // call after Cancelled, do nothing.
            if (architecture.State != BacktestingState.Processing && architecture.State != BacktestingState.Finished)
            {
                return;
            }

            if (architecture.State == BacktestingState.Processing)
            {
                OnStateChanged?.Invoke(BacktestingState.Cancelling);
            }

            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
                cancellationTokenSource = null;
            }

            // Cleared so that speed changes after stopping are ignored.
            bactestingIteractionOptions = null;

            if (visualizationConnection != null)
            {
                // The snapshot must be taken before Disconnect, while the visualizationConnection still holds
                // its data.
                if (!is_optimization)
                {
                    TakeSnapshot();
                }
                // The handlers are detached first so that Disconnect does not raise a
                // ConnectionLost or Fail event that calls this method again.
                visualizationConnection.StateChanged -= this.OnConnectionStateChanged;
                visualizationConnection.ConnectingProgressChanged -= this.OnConnectingProgressChanged;
                visualizationConnection.Disconnect();
                Core.Instance.Connections.RemoveConnection(visualizationConnection);
                visualizationConnection = null;
            }

            environmentManager.Release(architecture.Metadata.Id, architecture.backtestingEnvironment);
            Core.Instance.UnsubscribeFromCustomMessages(this.OnCustomMessage);

            // Only a run that was stopped while processing ends as Cancelled. A finished run keeps
            // its Finished state.
            if (architecture.State == BacktestingState.Cancelling)
            {
                OnStateChanged?.Invoke(BacktestingState.Cancelled);
            }

            OnFinished?.Invoke();
        }

        /// <summary>
        /// The run is its own visualization: stopping one stops the other.
        /// </summary>
        public override void StopVisualization() => Stop();

        public override void SetHistoryPlayerSpeed(EmulatorBasedHelper.CustomRequests.SetHistoryPlayerSpeedRequest speed)
        {
            // The speed is stored even when there is no visualizationConnection yet. It is ignored after
            // stopping and for non-interactive runs.
            if (bactestingIteractionOptions == null)
            {
                return;
            }
            
            if (!bactestingIteractionOptions.IsInteractive)
            {
                return;
            }
            
            bactestingIteractionOptions.Speed = speed;

            visualizationConnection?.SendCustomRequest(speed);
        }

        public override void NextStep()
        {
            if (visualizationConnection == null)
            {
                return;
            }

            // Steps are sent only while the visualizationConnection is connected. Send errors are logged and
            // not rethrown.
            if (visualizationConnection.State != ConnectionState.Connected)
            {
                return;
            }

            try
            {
                visualizationConnection.SendCustomRequest(new EmulatorBasedHelper.CustomRequests.HistoryPlayerStepRequest());
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        public override NativeContextMenu CreateContextMenu()
        {
            var menu = new NativeContextMenu();
            menu.Items.AddRange(base.CreateSymbolMenuItems());
            return menu;
        }

        /// <summary>
        /// Handles state changes of the backtester visualizationConnection.
        /// Stops the backtester if the visualizationConnection is lost or fails.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            var currentState = e.NewState;
            switch (currentState)
            {
                // A lost or failed visualizationConnection goes through the normal stop path, which also
                // snapshots non-optimization runs.
                case ConnectionState.ConnectionLost:
                case ConnectionState.Fail:
                    Stop();
                    break;
                default:
                    break;

            }
        }

        private void OnConnectingProgressChanged(object sender, ConnectionConnectingProgressChangedEventArgs e)
        {
            OnLog?.Invoke(new LoggerEvent { Date = Core.Instance.TimeUtils.DateTimeUtcNow, Event = e.Progress, Type = LoggingLevel.Trading });
        }

        /// <summary>
        /// Handles custom messages sent by the backtesting system. 
        /// Processes incoming data and logs or updates visualization based on the 
        /// message's content and type, ensuring proper tracking and feedback during 
        /// the backtesting operation.  
        /// Side effects: logs data or modifies internal state based on message type.
        /// </summary>
        private void OnCustomMessage(TradingPlatform.BusinessLayer.Integration.CustomMessage message)
        {
            // Messages arrive for every visualizationConnection on the core. Only those from this instance's
            // own visualizationConnection are handled, and nothing is handled before it exists or after Stop
            // clears it.
            if (visualizationConnection == null)
            {
                return;
            }

            if (message.ConnectionId != visualizationConnection.Id)
            {
                return;
            }

            // Progress messages return early so that they never reach the log, metrics or result
            // branches below.
            if (message is EmulatorBasedHelper.CustomMessages.CustomMessageEmulatorProgress customMessageEmulatorProgress)
            {
                var oldDate = lastQuoteTime;

                lastQuoteTime = customMessageEmulatorProgress.LastQuoteTime;

                var curValue = progressValue;
                // Fraction of the test range already played, 0..1, not a percentage despite the
                // property name. Example: From 00:00, To 10:00, last quote 02:30 gives 0.25. A
                // zero-length range (From equal to To) divides by zero ticks.
                progressValue = (float)((customMessageEmulatorProgress.LastQuoteTime - architecture.backtestingEnvironment.From).Ticks * 1.0f / (architecture.backtestingEnvironment.To - architecture.backtestingEnvironment.From).Ticks);

                // Listeners are notified when the fraction moved by less than 0.01 or the quote
                // clock jumped by more than a second. Both are measured against the values held
                // before this message.
                if (CurrentProgressValuePercent - curValue < 0.01 || lastQuoteTime - oldDate > TimeSpan.FromSeconds(1))
                {
                    OnUpdated?.Invoke();
                }

                return;
            }
            else if (message is EmulatorBasedHelper.CustomMessages.CustomMessageAllQuotesHaveBeenSent)
            {
                // The emulator has sent every quote, so progress is pinned to exactly 1 and the
                // date to the range end. This does not depend on the last progress message
                // received.
                progressValue = 1;
                lastQuoteTime = architecture.backtestingEnvironment.To;

                OnUpdated?.Invoke();

                // Optimization runs stop here without a snapshot, a Finished state or the
                // environment call. Their end is left to the result message or to Stop.
                if (is_optimization)
                {
                    return;
                }

                this.TakeSnapshot();

                OnStateChanged?.Invoke(BacktestingState.Finished);

                // Runs after the snapshot, which still reads from the live visualizationConnection.
                environmentManager.Release(architecture.Metadata.Id, architecture.backtestingEnvironment);

                return;
            }

            if (message is ConsoleTransportProtocol.StrategyLogCustomMessage)
            {
                var logData = message as ConsoleTransportProtocol.StrategyLogCustomMessage;
                OnLog?.Invoke(new LoggerEvent { Date = logData.Time, Event = logData.Event, Type = logData.EventType });
            }
            else if (message is ConsoleTransportProtocol.StrategyMetricsCustomMessage)
            {
                var logData = message as ConsoleTransportProtocol.StrategyMetricsCustomMessage;
                OnMetrics?.Invoke(logData.Metrics);
            }
            else if (message is ConsoleTransportProtocol.BacktestingResultCustormMessage BactestingCustormMessage)
            {
                OnSnapshot?.Invoke(BactestingCustormMessage.Result);
                OnStateChanged?.Invoke(BacktestingState.Finished);
                architecture.SaveMetadata();
            }
        }

        /// <summary>
        /// Retrieves the current data snapshot from the backtester visualizationConnection 
        /// and passes it on for further analysis.
        /// </summary>
        private void TakeSnapshot()
        {
            var data = SnapshotData.Create(visualizationConnection);
            OnSnapshot?.Invoke(data);
        }

        private void OnPreparationProgress(string progress)
        {
            OnLog?.Invoke(new LoggerEvent { Date = Core.Instance.TimeUtils.DateTimeUtcNow, Event = progress, Type = LoggingLevel.Trading });
        }
    }
}
