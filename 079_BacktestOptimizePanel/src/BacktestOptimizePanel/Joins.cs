// The folder holds the backtest panel's classes under several names (the readable names of other
// passes). Each name that stands nowhere is joined here to the class that the folder holds.

// One backtest run and its record on disk.
global using BacktestResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktestArchitecture = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktestingRunner = BacktestOptimizePanel.Backtests.BacktestRecord;
global using BacktesterRunResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using OptimizationByTradeResult = BacktestOptimizePanel.Backtests.BacktestRecord;
global using OptimizationIteration = BacktestOptimizePanel.Backtests.BacktestRecord;

// How a run reaches its connection: running (the backtesting connection) or stored (the result's visualization).
global using ResultInteraction = BacktestOptimizePanel.BacktestProcessBase;
global using StoredResultInteraction = BacktestOptimizePanel.CompletedBacktestProcess;
global using RunningResultInteraction = BacktestOptimizePanel.RunningBacktestProcess;

// The options of a run (interactive or not, and its speed).
global using BacktestInteractor = BacktestOptimizePanel.BacktestingIterationOptions;
global using InteractionSettings = BacktestOptimizePanel.BacktestingIterationOptions;

// The runs of a strategy (the results table) and the holder that shares them between panels.
global using BacktestingResultsStore = BacktestOptimizePanel.Backtests.MultithreadedProcessingResults;

// The optimizer, its state, its settings, its parameters and its target.
global using OptimizationState = BacktestOptimizePanel.EnvironmentState;
global using OptimizationParameters = dranotra.OptimizationSetupManager;
global using ObjectiveFunction = dranotra.AimSetupManager;

// The panel's views: the run's progress and controls, the optimizer's controls, the environment, the strategy's
// settings, the optimizer's settings, the values to optimize and the target; their bases under other names.
global using StrategyRunViewController = BacktestOptimizePanel.CollapsableViewController;
global using OptimizationBasePluginViewController = QUAREVIA.VolumetricCostStrategy.RunOptimizeViewController;
global using CustomizableSettingsViewController = QUAREVIA.VolumetricCostStrategy.ValueListViewController;
global using Optimizer = BacktestOptimizePanel.OptimizationManager;
global using OptimizationContext = dranotra.OptimizationSetupManager;
global using OptimizationPanel = dranotra.OptimizationSetupManager;
global using OptimizationTargets = dranotra.AimSetupManager;
global using AopParameter = dranotra.OptimizationDirectionItemHighLevel;
