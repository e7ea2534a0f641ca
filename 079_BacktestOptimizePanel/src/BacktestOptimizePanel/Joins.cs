// The folder holds the backtest panel's classes under several names (its obfuscated names and the readable names of
// other passes). Each name that stands nowhere is joined here to the class that the folder holds.

// One backtest run and its record on disk.
global using 쒁쓆 = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktestResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktestArchitecture = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktestingRunner = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktesterRunResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using OptimizationByTradeResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using OptimizationIteration = BacktestOptimizePanel.Backtests.BacktestRecord;

// How a run reaches its connection: running (the backtesting connection) or stored (the result's visualization).
global using 쒁쒣 = BacktestOptimizePanel.BacktestProcessBase;
global using ResultInteraction = BacktestOptimizePanel.BacktestProcessBase;
global using StoredResultInteraction = BacktestOptimizePanel.CompletedBacktestProcess;
global using RunningResultInteraction = BacktestOptimizePanel.RunningBacktestProcess;

// The options of a run (interactive or not, and its speed).
global using 쒁쒺 = BacktestOptimizePanel.BacktestingIterationOptions;
global using BacktestInteractor = BacktestOptimizePanel.BacktestingIterationOptions;
global using InteractionSettings = BacktestOptimizePanel.BacktestingIterationOptions;

// The history cache that the runs share.
global using 쒁쒰 = BacktestOptimizePanel.CachedMarketReplayGetter;

// The runs of a strategy (the results table) and the holder that shares them between panels.
global using 쒁쒩 = BacktestOptimizePanel.Backtests.MultithreadedProcessingResults;
global using BacktestingResultsStore = BacktestOptimizePanel.Backtests.MultithreadedProcessingResults;

// The optimizer, its state, its settings, its parameters and its target.
global using 쒁쓉 = BacktestOptimizePanel.EnvironmentRunner;
global using 쒁쓣 = BacktestOptimizePanel.EnvironmentState;
global using OptimizationState = BacktestOptimizePanel.EnvironmentState;
global using 쒁쒭 = BacktestOptimizePanel.OptimizationManager;
global using 쒁쓊 = dranotra.OptimizationSetupManager;
global using OptimizationParameters = dranotra.OptimizationSetupManager;
global using 쒁쓇 = dranotra.AimSetupManager;
global using ObjectiveFunction = dranotra.AimSetupManager;
global using 쒁쒼 = BacktestOptimizePanel.Optimization.StrategyOptimizationSettings;

// The table rows: logs, metrics, runs.
global using 쒁쓬 = BacktestOptimizePanel.LogTableItem;
global using 쒁쓅 = QUAREVIA.VolumetricCostStrategy.Metric;
global using 쒁쒃 = QUAREVIA.VolumetricCostStrategy.OptimizationIterationItem;

// The panel's views: the run's progress and controls, the optimizer's controls, the environment, the strategy's
// settings, the optimizer's settings, the values to optimize and the target; their bases under other names.
global using 쒁쓰 = BacktestOptimizePanel.Controllers.BacktestProgressViewController;
global using 쒁쒶 = BacktestOptimizePanel.Controllers.OptimizationControlsViewController;
global using 쒁쑿 = BacktestOptimizePanel.BacktestOptimizePanelViewController;
global using 쒁쒯 = QUAREVIA.VolumetricCostStrategy.RunOptimizeViewController;
global using 쒁쒒 = BacktestOptimizePanel.OptimizerPluginViewController;
global using 쒁쒠 = BacktestOptimizePanel.OptimizationSettingsViewController;
global using StrategyRunViewController = BacktestOptimizePanel.CollapsableViewController;
global using OptimizationBasePluginViewController = QUAREVIA.VolumetricCostStrategy.RunOptimizeViewController;
global using CustomizableSettingsViewController = QUAREVIA.VolumetricCostStrategy.ValueListViewController;
global using Optimizer = BacktestOptimizePanel.OptimizationManager;
global using OptimizationContext = dranotra.OptimizationSetupManager;
global using OptimizationPanel = dranotra.OptimizationSetupManager;
global using OptimizationTargets = dranotra.AimSetupManager;
global using AopParameter = dranotra.OptimizationDirectionItemHighLevel;
