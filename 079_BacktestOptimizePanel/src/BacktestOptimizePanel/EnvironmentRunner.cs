/*
 * Drives a strategy optimization: an algorithm object proposes parameter sets, each set is written
 * into a fresh copy of the strategy settings and run as a non-interactive backtest, and each
 * finished backtest's objective value is reported back to the algorithm. RunBacktesting, or
 * ResumeInterruptedBacktesting, runs the proposal loop on the calling thread, while
 * BacktestingRunner_StateChanged handles completions. The two share a semaphore that caps
 * concurrent backtests at the manager's degree of parallelism, plus a map from result id to
 * argument hash. Pause, continue, abort and interrupt move State between Idle, Processing and
 * OptimizationPaused, and find this run's backtests through a shared optimization id. After an
 * interrupt saves the algorithm settings, SaveInterruptedBacktesting must run before
 * ResumeInterruptedBacktesting can carry the run on.
 */
namespace BacktestOptimizePanel
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using EmulatorBasedHelper;
    using EmulatorBasedHelper.CustomRequests;
    using SimulationEnvironmentControls.Models;
    using TradingPlatform.BusinessLayer;

    internal sealed partial class EnvironmentRunner : IEnvironmentRunner, IDisposable
    {
        /// <summary>
        /// Raised with title text: status messages, forwarded algorithm progress reports, and an
        /// empty string once an abort returns to Idle.
        /// </summary>
        public event Action<string> DataForTitleChanged;

        /// <summary>
        /// Raised when a single backtest ends in Error or NoData, with a localized prefix followed
        /// by that backtest's metadata id.
        /// </summary>
        public event Action<string> TableNeedClear;

        /// <summary>
        /// Raised on every assignment to State, even when the value does not change.
        /// </summary>
        public event Action<EnvironmentState> StateChanged;

        /// <summary>
        /// Must hold a store before any run starts: the loop adds every launched runner to it, and
        /// pause, continue and abort scan its Results.
        /// </summary>
        public BacktestingResultsStore resultsStore;

        private EnvironmentState state;

        /// <summary>
        /// Captured per run and used on completion to score each finished backtest.
        /// </summary>
        private ObjectiveFunction objectiveFunction;

        /// <summary>
        /// Created by reflection from the selected algorithm metadata's type; it proposes parameter
        /// sets, receives their target values and decides when the search is finished.
        /// </summary>
        private OptimizationAlgorithmBase optimizationRunner;

        private CancellationTokenSource cancellationTokenSource;

        private Progress<string> optimizationProgress;

        /// <summary>
        /// Recreated per run with DegreeOfParallelism slots; the loop takes one before each launch
        /// and the Finished handler gives it back.
        /// </summary>
        private SemaphoreSlim semaphore;

        /// <summary>
        /// A fresh GUID per run, stamped on every runner it launches so pause, continue, abort and
        /// the completion check touch only this run's backtests.
        /// </summary>
        private string optimizationId;

        /// <summary>
        /// Maps a backtest's metadata id to the string the algorithm returned with that proposal,
        /// so a completion is scored against the proposal that produced it.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> resultIdToArgumentsHash;

        /// <summary>
        /// Set means proposals may continue; PauseOptimization resets it so the loop blocks before
        /// asking for the next parameter set.
        /// </summary>
        private readonly ManualResetEventSlim pauseAndContinueOptimizationEvent;

        /// <summary>
        /// Non-null from a successful SaveInterruptedBacktesting until an abort;
        /// HasDataToResumeOptimization reports exactly this.
        /// </summary>
        private OptimizationSession resumeSession;

        /// <summary>
        /// The session of the run in progress; InterruptBacktesting stores the algorithm's settings
        /// into it before saving.
        /// </summary>
        private OptimizationSession currentSession;

        public EnvironmentState State
        {
            get
            {
                return state;
            }
            private set
            {
                state = value;
                StateChanged?.Invoke(state);
            }
        }

        public bool HasDataToResumeOptimization => this.resumeSession != null;

        public EnvironmentRunner()
        {
            this.resultIdToArgumentsHash = new ConcurrentDictionary<string, string>();
            this.pauseAndContinueOptimizationEvent = new ManualResetEventSlim();
        }

        /// <summary>
        /// Starts only from Idle, builds the session, token, progress reporter and algorithm, then
        /// blocks the caller in the proposal loop until it ends.
        /// </summary>
        public void RunBacktesting(BacktestingEnvironment backtestingEnvironment, StrategyInfo strategyInfo, IList<SettingItem> strategySettings, OptimizationManager optimizationManager, OptimizationParameters parameters, ObjectiveFunction objectiveFunction)
        {
            // A second start while a run is active or paused is ignored.
            if (State != EnvironmentState.Idle)
            {
                return;
            }

            State = EnvironmentState.Processing;

            DataForTitleChanged?.Invoke(Languages.表().recalulateStrategy);

            currentSession = new OptimizationSession(strategyInfo)
            {
                Environment = backtestingEnvironment,
                Strategy = strategyInfo,
                StrategySettings = strategySettings,
                OptimizationManager = optimizationManager,
                OptimizationParameters = parameters,
                Function = objectiveFunction
            };

            this.cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = this.cancellationTokenSource.Token;

            this.optimizationProgress = new Progress<string>();
            // Progress<T> raises this on the synchronization context captured when it was
            // constructed, so algorithm reports reach the title from that context.
            this.optimizationProgress.ProgressChanged += OptimizationProgress_ProgressChanged;

            this.optimizationRunner = Activator.CreateInstance(optimizationManager.CurrentOptimizationAlgorithm.GetAlgorithmType()) as OptimizationAlgorithmBase;
            this.optimizationRunner.Initialize(optimizationManager.CurrentOptimizationAlgorithm, parameters.OptimizationValues, cancellationToken, this.optimizationProgress);

            this.RunBacktesting(backtestingEnvironment, strategyInfo, strategySettings, optimizationManager, objectiveFunction, cancellationToken);
        }

        /// <summary>
        /// Returns when the algorithm says it is finished or the token is cancelled; cancellation
        /// during a wait surfaces as OperationCanceledException, which is logged below. Backtests
        /// launched earlier may still be running when this returns, so ending the run is left to
        /// the Finished handler.
        /// </summary>
        private void RunBacktesting(BacktestingEnvironment backtestingEnvironment, StrategyInfo strategyInfo, IList<SettingItem> strategySettings, OptimizationManager optimizationManager, ObjectiveFunction objectiveFunction, CancellationToken cancellationToken)
        {
            this.objectiveFunction = objectiveFunction;
            this.optimizationId = Guid.NewGuid().ToString();
            // Opening the gate here lets a new run start unpaused even if the previous one was
            // aborted while paused.
            this.pauseAndContinueOptimizationEvent.Set();
            // With DegreeOfParallelism 3, three backtests are launched before the fourth Wait
            // blocks until one of them finishes.
            this.semaphore = new SemaphoreSlim(optimizationManager.DegreeOfParallelism);

            try
            {
                while (true)
                {
                    if (this.optimizationRunner.IsFinished(cancellationToken))
                    {
                        return;
                    }

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    this.semaphore.Wait(cancellationToken);

                    // Abort cancels and then releases a slot; this check stops the loop if it was
                    // woken by that release rather than by a finished backtest.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // While paused the loop parks here, already holding a slot.
                    this.pauseAndContinueOptimizationEvent.Wait(cancellationToken);

                    // Item1 is the string identifying this proposal and Item2 pairs setting names
                    // with the values to try.
                    var result = this.optimizationRunner.GetParamtersForTargetCalucation(cancellationToken);

                    // API does not provide way how to set parameter's value to Setting item. Therefore we need to iterate all settings and find setting item with correct type and name where can be sotred value
                    // https://quantower.atlassian.net/wiki/spaces/API/pages/122339336/Algorithm+v-2#Changing-Setting
                    List<SettingItem> settings = strategySettings.DeepCopy().ToList();
                    // Names with no matching setting, and settings of other types, are left as
                    // copied; an integer setting receives the value through an int cast, which
                    // truncates a fractional double, so 2.7 becomes 2.
                    foreach (var v in result.Item2)
                    {
                        var item = settings.GetItemByName(v.Key);
                        if (item is SettingItemInteger settingInteger)
                        {
                            settingInteger.Value = (int)v.Value;
                            continue;
                        }
                        if (item is SettingItemDouble settingDouble)
                        {
                            settingDouble.Value = v.Value;
                        }
                    }

                    // Each proposal gets its own non-interactive runner playing history as fast as
                    // possible.
                    var backtestingRunner = new BacktestingRunner(
                        strategyInfo,
                        settings,
                        backtestingEnvironment,
                        new InteractionSettings
                        {
                            IsInteractive = false,
                            Speed = new SetHistoryPlayerSpeedRequest
                            {
                                HistoryPlayerSpeed = HistoryPlayerSpeed.AsFastAsPossible
                            }
                        },
                        null);

                    // Tagged before it enters the store so the optimization-id filters already
                    // include it.
                    backtestingRunner.Metadata.OptimizationId = this.optimizationId;
                    this.resultsStore.Add(backtestingRunner);

                    // Recorded before the runner starts so the Finished handler can always find
                    // the proposal's hash.
                    this.resultIdToArgumentsHash[backtestingRunner.Metadata.Id] = result.Item1;

                    // Subscribing before StartVisualization ensures a quick Finished event is not
                    // missed.
                    backtestingRunner.StateChanged += this.BacktestingRunner_StateChanged;
                    backtestingRunner.interaction.StartVisualization();
                }
            }
            catch(Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Finished frees a slot, scores the run, reports the score to the algorithm and, once the
        /// algorithm is finished and no other backtest of this run is still Processing, aborts to
        /// return to Idle. Error or NoData from any one backtest aborts the whole optimization;
        /// other states are ignored.
        /// </summary>
        private void BacktestingRunner_StateChanged(BacktestingRunner backtestingRunner, BacktestingState state)
        {
            switch (state)
            {
                case BacktestingState.Finished:
                    // Released first so the loop can launch the next proposal while this one is
                    // being scored and saved.
                    this.semaphore.Release();

                    backtestingRunner.StateChanged -= this.BacktestingRunner_StateChanged;

                    backtestingRunner.Metadata.TargetFunctionValue = this.objectiveFunction.GetResult(backtestingRunner);

                    backtestingRunner.interaction.Stop();
                    backtestingRunner.SaveMetadata();

                    // Without a recorded hash the score is still saved in the metadata but is not
                    // reported to the algorithm.
                    if (this.resultIdToArgumentsHash.TryGetValue(backtestingRunner.Metadata.Id, out var hash))
                    {
                        this.optimizationRunner.SetTargetValue(hash, backtestingRunner.Metadata.TargetFunctionValue);
                    }

                    // The handler holds no run token, so IsFinished gets CancellationToken.None;
                    // this runner is already Finished, so it does not count as running.
                    if (this.optimizationRunner.IsFinished(CancellationToken.None) && !this.resultsStore.Results.Any(this.IsRunningBacktest))
                    {
                        this.AbortBacktesting();
                    }
                    return;
                case BacktestingState.Error:
                case BacktestingState.NoData:
                    this.AbortBacktesting();
                    this.TableNeedClear?.Invoke(Languages.表().isOptimalized+backtestingRunner.Metadata.Id);
                    return;
            }
        }

        /// <summary>
        /// A no-op when Idle; otherwise cancels the loop, detaches and stops every backtest of this
        /// run, drops the progress handler and the resume session, and returns to Idle. The runners
        /// themselves stay in the results store.
        /// </summary>
        public void AbortBacktesting()
        {
            if(State == EnvironmentState.Idle)
            {
                return;
            }

            this.DataForTitleChanged?.Invoke(Languages.表().abortingOptimization);

            if (this.cancellationTokenSource != null)
            {
                this.cancellationTokenSource.Cancel();
                this.cancellationTokenSource.Dispose();
                this.cancellationTokenSource = null;
            }
            // Frees one slot so a loop blocked in semaphore.Wait wakes and sees the cancellation.
            this.semaphore?.Release();

            if (!string.IsNullOrEmpty(this.optimizationId))
            {
                // ToArray snapshots the matches before each runner is stopped.
                foreach (var d in this.resultsStore.Results.Where(this.SameOptimizationAsThis).ToArray())
                {
                    d.StateChanged -= this.BacktestingRunner_StateChanged;
                    d.interaction.Stop();
                }
            }

            if (this.optimizationProgress != null)
            {
                this.optimizationProgress.ProgressChanged -= this.OptimizationProgress_ProgressChanged;
                this.optimizationProgress = null;
            }

            // Clearing this also ends a ResumeInterruptedBacktesting that is still waiting for
            // connections.
            this.resumeSession = null;
            State = EnvironmentState.Idle;
            
            this.DataForTitleChanged?.Invoke(string.Empty);
        }

        /// <summary>
        /// Only from Processing: closes the gate so no new proposals start and pauses every history
        /// player of this run; running backtests keep their slots.
        /// </summary>
        public void PauseOptimization()
        {
            if(State != EnvironmentState.Processing)
            {
                return;
            }

            State = EnvironmentState.OptimizationPaused;

            this.pauseAndContinueOptimizationEvent.Reset();

            foreach (var d in this.resultsStore.Results.Where(this.SameOptimizationAsThis).ToArray())
            {
                d.interaction.SetHistoryPlayerSpeed(new SetHistoryPlayerSpeedRequest
                {
                    HistoryPlayerSpeed = HistoryPlayerSpeed.Pause
                });
            }
        }

        /// <summary>
        /// Reverses PauseOptimization: opens the gate and returns this run's players to full speed.
        /// </summary>
        public void ContiueOptimization()
        {
            if (State != EnvironmentState.OptimizationPaused)
            {
                return;
            }

            State = EnvironmentState.Processing;

            this.pauseAndContinueOptimizationEvent.Set();

            foreach (var d in this.resultsStore.Results.Where(this.SameOptimizationAsThis).ToArray())
            {
                d.interaction.SetHistoryPlayerSpeed(new SetHistoryPlayerSpeedRequest
                {
                    HistoryPlayerSpeed = HistoryPlayerSpeed.AsFastAsPossible
                });
            }
        }

        private void OptimizationProgress_ProgressChanged(object parameter, string title)
        {
            this.DataForTitleChanged?.Invoke(title);
        }

        /// <summary>
        /// Aborts the run, then stores the algorithm's current settings in the session and saves
        /// them so a later resume can continue the search; save failures are only logged.
        /// </summary>
        public void InterruptBacktesting()
        {
            if (State == EnvironmentState.Idle)
            {
                return;
            }

            this.AbortBacktesting();

            if (this.optimizationRunner == null)
            {
                return;
            }

            try
            {
                this.currentSession.Settings = this.optimizationRunner.Settings;

                this.currentSession.SaveSettings();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Only from Idle: creates a resume session for the strategy and restores its saved
        /// settings, leaving State at Processing so other starts are refused until the resume runs
        /// or an abort clears it. On failure the session is dropped and State returns to Idle.
        /// </summary>
        public void SaveInterruptedBacktesting(StrategyInfo strategyInfo)
        {
            if (State != EnvironmentState.Idle)
            {
                return;
            }

            try
            {
                State = EnvironmentState.Processing;

                this.DataForTitleChanged?.Invoke(Languages.表().resuming);

                this.resumeSession = new OptimizationSession(strategyInfo);
                this.resumeSession.RestoreSettings();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);

                this.resumeSession = null;
                State = EnvironmentState.Idle;
            }
        }

        /// <summary>
        /// Blocks, checking once a second, until no symbol in the saved environment is still Fake,
        /// or returns once an abort has cleared the resume session. It then rebuilds the algorithm
        /// with the saved settings and runs the proposal loop on the calling thread.
        /// </summary>
        public void ResumeInterruptedBacktesting()
        {
            if (this.resumeSession == null)
            {
                return;
            }

            // Set before the wait so an interrupt during the resume saves into this session.
            this.currentSession = this.resumeSession;

            CancellationToken cancellationToken;
            while (true)
            {
                // An abort clears the resume session, which ends the wait.
                var session = this.resumeSession;
                if (session == null)
                {
                    return;
                }

                // Collects the distinct connections of symbols still Fake; three Fake symbols
                // spread over two connections give a count of 2.
                var connectionMessages = (from v in session.Environment.SymbolItems where v.Symbol != null && v.Symbol.State == BusinessObjectState.Fake select v.Symbol.Connection).Distinct().ToArray();
                if (!connectionMessages.Any())
                {
                    break;
                }

                this.DataForTitleChanged?.Invoke(Languages.表().unsolvedConnectionsProblems+ connectionMessages.Count() + Languages.表().unsolvedConnectionsProblemsB);
                session.Environment.RefreshSymbols();
                Thread.Sleep(TimeSpan.FromSeconds(1));
            }

            this.DataForTitleChanged?.Invoke(Languages.表().recalulateStrategy);

            // Rebuilds the objective function's target list for the strategy before any backtest
            // is scored.
            this.resumeSession.Function.UpdateTargetList(this.resumeSession.Strategy);

            this.cancellationTokenSource = new CancellationTokenSource();
            cancellationToken = this.cancellationTokenSource.Token;

            this.optimizationProgress = new Progress<string>();
            this.optimizationProgress.ProgressChanged += OptimizationProgress_ProgressChanged;

            this.optimizationRunner = Activator.CreateInstance(this.resumeSession.OptimizationManager.CurrentOptimizationAlgorithm.GetAlgorithmType()) as OptimizationAlgorithmBase;
            this.optimizationRunner.Initialize(this.resumeSession.OptimizationManager.CurrentOptimizationAlgorithm, this.resumeSession.OptimizationParameters.OptimizationValues, cancellationToken, this.optimizationProgress);
            // Applied after Initialize so the restored search state replaces the freshly
            // initialized one.
            this.optimizationRunner.Settings = this.resumeSession.Settings;

            // Reuses the normal loop, which issues a new optimization id, so backtests from the
            // interrupted run are not touched by this run's pause or abort.
            this.RunBacktesting(this.resumeSession.Environment, this.resumeSession.Strategy, this.resumeSession.StrategySettings, this.resumeSession.OptimizationManager, this.resumeSession.Function, cancellationToken);
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Used by the completion check to see whether any backtest of this run is still
        /// Processing.
        /// </summary>
        private bool IsRunningBacktest(BacktestingRunner testingRunner)
        {
            return testingRunner.Metadata.OptimizationId == this.optimizationId && testingRunner.State == BacktestingState.Processing;
        }

        /// <summary>
        /// Filter that limits pause, continue and abort to the backtests stamped with the current
        /// optimization id.
        /// </summary>
        private bool SameOptimizationAsThis(BacktestingRunner testingRunner)
        {
            return testingRunner.Metadata.OptimizationId == this.optimizationId;
        }
    }
}
