/*
 * Lets the user pick a strategy, edit a backtesting environment and strategy settings, and then
 * either start single backtests or run an optimization that produces many backtest records.
 * Choosing a strategy drives the rest of the panel. It takes a results store and a runner for that
 * strategy from two static pools, attaches their events, and refills the results table from the
 * store. Selecting a result row loads that record's logs on a background task and its metrics into
 * the bottom tables, and the async timer keeps the metrics and the visualization button styles
 * current. Panel state is written as hidden setting groups and read back group by group, each in
 * its own try block. Closing the window is held back with a confirmation while an optimization or
 * a backtest is still running.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ConsoleStartup;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using BacktestOptimizePanel.Backtests;
using BacktestOptimizePanel.Controllers;
using BacktestOptimizePanel.Optimization;
using dranotra;
using QUAREVIA.VolumetricCostStrategy;

namespace BacktestOptimizePanel
{
    /// <summary>
    /// Panel plugin that holds the editing models, the view controllers bound to them, and three
    /// tables (results, metrics and logs). The runner and results store are not owned by the panel;
    /// they are borrowed from the static pools under the current strategy.
    /// </summary>
    public sealed class BacktestOptimizePanel : Plugin
    {
        /// <summary>
        /// String identifiers for page elements and names for saved setting groups.
        /// </summary>
        private const string NewBacktestSpeedControlsId = "new_backtest_speed_controls";
        private const string AllSettingsContainerId = "all_settings_container";
        private const string StartBacktestId = "start_backtest";
        private const string StartBacktestButtonId = "start_backtest:button";
        private const string BacktesterId = "backtester";
        private const string OptimizerId = "optimizer";
        private const string SelectedStrategySettingName = "SelectedStrategy";
        private const string BacktestingEnvironmentSettingName = "SETTINGS_NAME_BACKTESTING_ENVIRONMENT";
        private const string BacktestStrategySettingName = "BackTestStrategySettings";
        private const string OptimizationManagerSettingName = "SETTINGS_NAME_OPTIMIZATION_MANAGER_SETTINGS";
        private const string OptimizationValuesSettingName = "SETTINGS_NAME_OPTIMIZATION_VALUES_SETTINGS";
        private const string OptimizationTargetSettingName = "SETTINGS_NAME_OPTIMIZATION_TARGET_SETTINGS";
        private const string ProcessingModeSettingName = "SETTINGS_NAME_BACKTESTING_PROCESSING_MODE";
        private const string LogsTableSettingName = "SETTINGS_NAME_LOGS_TABLE";
        private const string MetricsTableSettingName = "SETTINGS_NAME_METRICS_TABLE";
        private const string BacktestResultsTableSettingName = "SETTINGS_NAME_BACKTESTING_RESULTS_TABLE";
        /// <summary>
        /// Start options for a console backtest. While this is non-null the console start button is
        /// shown, and it is handed to the next console backtest, after which it is set back to
        /// null.
        /// </summary>
        private ConsoleStartupOptions consoleStartupOptions;
        /// <summary>
        /// Strategy whose pooled runner and results store are currently attached. Release is always
        /// called with this value before it is replaced, so it must still hold the key used when
        /// the objects were acquired.
        /// </summary>
        private StrategyInfo currentStrategyInfo;
        private ButtonViewController selectStrategyButton;
        private ButtonViewController toggleSettingsButton;
        private StrategyLookupViewController strategyLookup;
        private RadioButtonSwitcherViewController modeSwitcher;
        private LabelViewController statusLabel;
        private BacktestProgressViewController backtestControls;
        private OptimizationControlsViewController optimizationControls;
        private BacktestOptimizePanelViewController environmentSettingsView;
        private RunOptimizeViewController strategySettingsView;
        private OptimizerPluginViewController optimizationManagerSettingsView;
        private OptimizationSettingsViewController optimizationValuesView;
        private DropDownViewController processingModeDropDown;
        private ButtonViewController startBacktestButton;
        private ButtonViewController startConsoleBacktestButton;
        private Table metricsTable;
        private Table logsTable;
        private Table resultsTable;
        /// <summary>
        /// Table that was clicked last; OnKeyDown forwards key presses to it.
        /// </summary>
        private Table focusedTable;
        private NativeMenuItem createStrategyMenuItem;
        private NativeMenuItem applyEnvironmentMenuItem;
        private NativeMenuItem applyStrategySettingsMenuItem;
        private NativeMenuItem visualizationMenuItem;
        private NativeMenuItem removeResultMenuItem;
        private INativeControl bottomSplitter;
        private INativeControl resultsSplitter;
        /// <summary>
        /// Selected mode. It is saved as an integer, restored by the Settings setter, and applied
        /// to the mode switcher when Populate runs.
        /// </summary>
        private BacktestOptimizeMode currentMode;
        /// <summary>
        /// Results store taken from the static pool for currentStrategyInfo. The results table
        /// mirrors it through the OnResultAdded and OnResultRemoved handlers.
        /// </summary>
        private MultithreadedProcessingResults resultsManager;
        private BacktestingEnvironment backtestingEnvironment;
        private StrategyOptimizationSettings strategySettings;
        private OptimizationManager optimizationManagerSettings;
        private OptimizationSetupManager optimizationValuesSettings;
        private AimSetupManager optimizationTargetSettings;
        /// <summary>
        /// Optimization runner taken from the static pool for currentStrategyInfo. Its resultsStore
        /// is pointed at resultsManager, so the iterations it produces show up in the results
        /// table.
        /// </summary>
        private EnvironmentRunner optimizer;
        /// <summary>
        /// Record for the selected results row, or null. Always assign through the
        /// CurrentBacktestResult property so that log loading and log subscriptions stay in step.
        /// </summary>
        private BacktestRecord currentBacktestResult;
        private Color logsSystemForeColor;
        private Color logsTradingForeColor;
        private Color logsErrorForeColor;
        private Color logsTradingBackColor;
        private Color logsErrorBackColor;
        /// <summary>
        /// Cancels the background log load for the previous selection. A new source replaces it on
        /// every selection change.
        /// </summary>
        private CancellationTokenSource logsLoadingCancellation;
        /// <summary>
        /// Glyph styles for the visualization button in results column 7. OnThemeChanged fills in
        /// their colours and OnAsyncTimer swaps them per row.
        /// </summary>
        private TableItemStyle activeVisualizationStyle;
        private TableItemStyle inactiveVisualizationStyle;
        /// <summary>
        /// Set once the user confirms closing, so the repeated close request is no longer
        /// intercepted by OnWindowClosing.
        /// </summary>
        private bool closeConfirmed;
        /// <summary>
        /// The pools are static, so every instance of this panel in the process shares them.
        /// Objects are acquired and released per StrategyInfo.
        /// </summary>
        private static readonly Backtests.InteractorPool<MultithreadedProcessingResults> ResultsManagers = new Backtests.InteractorPool<MultithreadedProcessingResults>();
        private static readonly Backtests.InteractorPool<EnvironmentRunner> Optimizers = new Backtests.InteractorPool<EnvironmentRunner>();

        /// <summary>
        /// Static registration data for the plugin: navigation group, sort index 60, settings
        /// allowed, a panel window that has a header but no full screen button, and one custom
        /// property set to true.
        /// </summary>
        public static PluginInfo GetInfo() => new PluginInfo
        {
            Name = a.ai.쒵(),
            Title = loc.key(a.ai.쓢()),
            Group = PluginGroup.Navigation,
            ShortName = a.ai.쓀(),
            SortIndex = 60,
            AllowSettings = true,
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
            {
                AllowsTransparency = false,
                HeaderVisible = true,
                AllowFullScreenButton = false
            },
            CustomProperties = new Dictionary<string, object>
            {
                { a.ai.쓴(), true }
            }
        };

        /// <summary>
        /// Four grid units wide and two high; with a 100 by 100 unit this gives 400 by 200.
        /// </summary>
        public override Size DefaultSize => new Size(UnitSize.Width * 4, UnitSize.Height * 2);

        /// <summary>
        /// Accepts any object. Anything that is not ConsoleStartupOptions becomes null, which hides
        /// the console start button and clears its message element.
        /// </summary>
        [SharedMember]
        public object ExistedConsoleStartupOptions { set { consoleStartupOptions = value as ConsoleStartupOptions; UpdateConsoleStartupState(); } }

        /// <summary>
        /// Null until a strategy has been chosen.
        /// </summary>
        [SharedMember]
        public StrategyInfo CurrentStrategyInfo => currentStrategyInfo;

        /// <summary>
        /// Changing the selected record does four things: it cancels the old log load, detaches
        /// from the old record, clears both bottom tables, and loads the new record's logs and
        /// metrics.
        /// </summary>
        private BacktestRecord CurrentBacktestResult
        {
            get => currentBacktestResult;
            set
            {
                // Selecting the row that is already selected does nothing, so its logs are not
                // loaded a second time.
                if (currentBacktestResult == value)
                {
                    return;
                }
                // The previous background load is stopped before a new one starts. Without this,
                // rows from two records could end up in the logs table together.
                if (logsLoadingCancellation != null)
                {
                    logsLoadingCancellation.Cancel();
                    logsLoadingCancellation.Dispose();
                }
                logsLoadingCancellation = new CancellationTokenSource();
                // The old record stops sending live logs, and both tables are emptied before the
                // new record's rows go in.
                if (currentBacktestResult != null)
                {
                    currentBacktestResult.LogReceived -= OnNewLog;
                    logsTable.ClearAll();
                    metricsTable.ClearAll();
                }
                currentBacktestResult = value;
                // The token is read from the new source before the task starts. A later selection
                // cancels this token and stops the loop below.
                var token = logsLoadingCancellation.Token;
                if (currentBacktestResult != null)
                {
                    // Loads only the most recent RowsLimit entries; with the default limit of 1000
                    // and 5000 stored logs, entries 4001 to 5000 are added. ToArray copies that
                    // selection first, so the loop walks a fixed array.
                    Task.Factory.StartNew(() =>
                    {
                        // Drawing is paused while rows are added in bulk, then turned back on and
                        // the table is resorted once at the end.
                        logsTable.SuspendDrawing = true;
                        foreach (var item in currentBacktestResult.Logs.TakeLast(logsTable.RowsLimit).ToArray())
                        {
                            ApplyLogStyle(item, logsTable.AddItem(new LogTableItem(item)));
                            // The token is checked after each row, so a newer selection ends this
                            // load partway through.
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                        }
                        logsTable.SuspendDrawing = false;
                        logsTable.Resort();
                    }, token);
                    // Logs arriving after this point are added one at a time by OnNewLog.
                    currentBacktestResult.LogReceived += OnNewLog;
                    // FillMetrics reads the property, which already holds the new record at this
                    // point.
                    FillMetrics();
                }
                // Passed on even when it is null, so the progress controls are cleared along with
                // the selection.
                backtestControls.CurrentBacktestResult = currentBacktestResult;
            }
        }

        /// <summary>
        /// Log colours are set in OnThemeChanged and read by ApplyLogStyle.
        /// </summary>
        private Color LogsSystemForeColor { get => logsSystemForeColor; set => logsSystemForeColor = value; }
        private Color LogsTradingForeColor { get => logsTradingForeColor; set => logsTradingForeColor = value; }
        private Color LogsErrorForeColor { get => logsErrorForeColor; set => logsErrorForeColor = value; }
        private Color LogsTradingBackColor { get => logsTradingBackColor; set => logsTradingBackColor = value; }
        private Color LogsErrorBackColor { get => logsErrorBackColor; set => logsErrorBackColor = value; }

        /// <inheritdoc/>
        public override void Initialize()
        {
            // The models are built before the view controllers because several view constructors
            // take them as arguments.
            base.Initialize();

            backtestingEnvironment = new BacktestingEnvironment
            {
                UseMultiAccounts = false
            };
            // A change to the symbols rebuilds the strategy settings, which depend on the
            // environment.
            backtestingEnvironment.SymbolItemsChanged += OnSymbolItemsChanged;
            strategySettings = new StrategyOptimizationSettings();
            optimizationManagerSettings = new OptimizationManager();
            optimizationValuesSettings = new OptimizationSetupManager();
            optimizationTargetSettings = new AimSetupManager();

            selectStrategyButton = new ButtonViewController(Window.Browser, a.ai.쒇());
            selectStrategyButton.Initialize();
            selectStrategyButton.Click += OnSelectStrategyClick;

            // Persistent button that starts checked, meaning the settings column is shown.
            // OnLayoutUpdated reads Checked to choose the 365 pixel left margin.
            toggleSettingsButton = new ButtonViewController(Window.Browser, a.ai.쑻())
            {
                Behavior = ButtonViewControllerBehavior.Persistent,
                Checked = true
            };
            toggleSettingsButton.Initialize();
            toggleSettingsButton.Click += OnToggleSettingsClick;

            strategyLookup = new StrategyLookupViewController(Window.Browser, a.ai.쒁());
            strategyLookup.Initialize();
            strategyLookup.ValueChanged += OnStrategyChanged;

            // Two modes: the first is the single backtest mode and the second is the optimization
            // mode, matching the two branches in OnModeChanged.
            modeSwitcher = new RadioButtonSwitcherViewController(Window.Browser, a.ai.쓺());
            modeSwitcher.Initialize();
            modeSwitcher.Items = new List<SelectItem>
            {
                new SelectItem(a.ai.쓠(), BacktestOptimizeMode.쒛쒔),
                new SelectItem(a.ai.쒤(), BacktestOptimizeMode.쒛쒾)
            };
            modeSwitcher.ValueChanged += OnModeChanged;

            statusLabel = new LabelViewController(Window.Browser, a.ai.쓖());
            statusLabel.Initialize();

            backtestControls = new BacktestProgressViewController(Window.Browser);
            backtestControls.Initialize();

            optimizationControls = new OptimizationControlsViewController(Window.Browser);
            optimizationControls.Initialize();
            // The optimization start button in these controls calls StartOptimization.
            optimizationControls.StartRequested += StartOptimization;

            environmentSettingsView = new BacktestOptimizePanelViewController(Window.Browser, backtestingEnvironment);
            environmentSettingsView.Initialize();

            strategySettingsView = new RunOptimizeViewController(Window.Browser, a.ai.쓯(), strategySettings);
            strategySettingsView.Initialize();

            optimizationManagerSettingsView = new OptimizerPluginViewController(Window.Browser, a.ai.쒉(), optimizationManagerSettings);
            optimizationManagerSettingsView.Initialize();

            // This view shares strategySettings and the two optimization managers, so edits made
            // here change the same objects that StartOptimization passes to the runner.
            optimizationValuesView = new OptimizationSettingsViewController(Window.Browser, strategySettings, optimizationValuesSettings, optimizationTargetSettings);
            optimizationValuesView.Initialize();

            // The three playback choices match the three cases in CreateProcessingMode.
            processingModeDropDown = new DropDownViewController(Window.Browser, a.ai.쒊());
            processingModeDropDown.Initialize();
            processingModeDropDown.Items = new List<ComboItem>
            {
                new ComboItem(a.ai.쓏(), BacktestPlaybackMode.쒛쒃),
                new ComboItem(a.ai.쒹(), BacktestPlaybackMode.쒛쓅),
                new ComboItem(a.ai.쒜(), BacktestPlaybackMode.쒛쓬)
            };

            startBacktestButton = new ButtonViewController(Window.Browser, a.ai.쒌());
            startBacktestButton.Initialize();
            startBacktestButton.Click += OnStartBacktestClick;

            startConsoleBacktestButton = new ButtonViewController(Window.Browser, a.ai.쒿());
            startConsoleBacktestButton.Initialize();
            startConsoleBacktestButton.Click += OnStartConsoleBacktestClick;

            // Lets the panel cancel closing while work is still running.
            Window.ClosingNative += OnWindowClosing;
            // Four rows and three columns. The browser below spans the whole grid, and the tables
            // are placed over it in rows 1 to 3.
            Window.ReinitializeGridStructure(new NativeGridDefinition
            {
                Rows = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(false, 0),
                    new NativeGridItemDefinitionDefinition(false, 50),
                    new NativeGridItemDefinitionDefinition(true, 100),
                    new NativeGridItemDefinitionDefinition(false, 50)
                },
                Columns = new List<NativeGridItemDefinitionDefinition>
                {
                    new NativeGridItemDefinitionDefinition(false, 50),
                    new NativeGridItemDefinitionDefinition(true, 100),
                    new NativeGridItemDefinitionDefinition(false, 50)
                }
            });
            // The HTML settings page sits under everything, and the tables are offset from it by
            // the margins set in OnLayoutUpdated.
            Window.Browser.Layout.Row = 0;
            Window.Browser.Layout.RowSpan = 4;
            Window.Browser.Layout.Column = 0;
            Window.Browser.Layout.ColumnSpan = 3;

            // Metrics table in the bottom row, at the left. It stays hidden until
            // OnStrategyChanged finds a selected strategy.
            metricsTable = new Table(Window.CreateRenderingControl(a.ai.쓮()), Window.ClipboardManager);
            metricsTable.Initialize(new Metric(), null);
            metricsTable.AddToEnd = true;
            metricsTable.Layout.Visible = false;
            metricsTable.Layout.Row = 3;
            metricsTable.Layout.ColumnSpan = 1;
            metricsTable.UseSticking = true;
            metricsTable.HeaderContextMenuReady += ShowHeaderContextMenu;
            metricsTable.ContextMenuReady += ShowContextMenu;
            metricsTable.TableFilterMenuReady += ShowFilterMenu;
            metricsTable.OnSettingsContextMenuClick += OnMetricsTableSettingsClick;
            metricsTable.TableCellClicked += OnTableCellClicked;

            // Splitter between the metrics and logs tables in the bottom row.
            bottomSplitter = Window.CreateSplitterControl(NativeSplitterType.CellAndCell);
            bottomSplitter.Layout.Visible = false;
            bottomSplitter.Layout.Row = 3;
            bottomSplitter.Layout.Column = 1;
            bottomSplitter.Layout.Margin = new NativeThickness(0, 30, 0, 0);

            // Logs table in the bottom row, at the right. The 1000 row limit is a default that the
            // saved rows limit setting overrides.
            logsTable = new Table(Window.CreateRenderingControl(a.ai.쑾()), Window.ClipboardManager);
            logsTable.Initialize(new LogTableItem(), null);
            logsTable.RowsLimit = 1000;
            logsTable.Layout.Visible = false;
            logsTable.Layout.Row = 3;
            logsTable.Layout.Column = 2;
            logsTable.Layout.ColumnSpan = 2;
            logsTable.UseSticking = true;
            logsTable.HeaderContextMenuReady += ShowHeaderContextMenu;
            logsTable.ContextMenuReady += ShowContextMenu;
            logsTable.TableFilterMenuReady += ShowFilterMenu;
            logsTable.UseVisibleRowsForRowsLimit = false;
            logsTable.OnSettingsContextMenuClick += OnLogsTableSettingsClick;
            logsTable.TableCellClicked += OnTableCellClicked;

            // Splitter between the results table in row 1 and the bottom tables.
            resultsSplitter = Window.CreateSplitterControl(NativeSplitterType.RowAndRow);
            resultsSplitter.Layout.Visible = false;
            resultsSplitter.Layout.Row = 2;
            resultsSplitter.Layout.ColumnSpan = 3;
            resultsSplitter.Layout.Margin = new NativeThickness(338, 0, 3, 0);

            // Results table with single row selection. The selected row decides
            // CurrentBacktestResult through OnResultsSelectionChanged.
            resultsTable = new Table(Window.CreateRenderingControl(a.ai.쓎()), Window.ClipboardManager);
            resultsTable.Initialize(new OptimizationIterationItem(), null);
            resultsTable.Layout.Visible = false;
            resultsTable.Layout.Row = 1;
            resultsTable.Layout.ColumnSpan = 3;
            resultsTable.TableSelectionType = TableSelectionType.SingleRow;
            resultsTable.HeaderContextMenuReady += ShowHeaderContextMenu;
            resultsTable.ContextMenuReady += OnResultsContextMenuReady;
            resultsTable.TableFilterMenuReady += ShowFilterMenu;
            resultsTable.AfterEditItem += OnResultEdited;
            resultsTable.AfterButtonItem += OnResultButtonClicked;
            resultsTable.SelectionChanged += OnResultsSelectionChanged;
            resultsTable.OnSettingsContextMenuClick += OnResultsTableSettingsClick;
            resultsTable.TableCellClicked += OnTableCellClicked;
            // The menu items kept in fields are enabled or disabled each time the menu opens,
            // depending on whether a result is selected.
            resultsTable.ContextMenuItems.Add(createStrategyMenuItem = new NativeMenuItem
            {
                Text = loc._(a.ai.쓤(), default, a.ai.쒮()),
                Action = OnCreateStrategyClick
            });
            resultsTable.ContextMenuItems.Add(new NativeMenuSeparator());
            resultsTable.ContextMenuItems.Add(applyEnvironmentMenuItem = new NativeMenuItem
            {
                Text = loc._(a.ai.쒏(), default, a.ai.쒮()),
                Action = OnApplyEnvironmentClick
            });
            resultsTable.ContextMenuItems.Add(applyStrategySettingsMenuItem = new NativeMenuItem
            {
                Text = loc._(a.ai.쒥(), default, a.ai.쒮()),
                Action = OnApplyStrategySettingsClick
            });
            // This item has no action of its own. Its sub-items are filled from the selected
            // record's interaction in OnResultsContextMenuReady.
            resultsTable.ContextMenuItems.Add(visualizationMenuItem = new NativeMenuItem
            {
                Text = loc._(a.ai.쒀(), default, a.ai.쒮())
            });
            resultsTable.ContextMenuItems.Add(removeResultMenuItem = new NativeMenuItem
            {
                Text = loc._(a.ai.쒍(), default, a.ai.쒮()),
                Action = OnRemoveResultClick
            });
            resultsTable.ContextMenuItems.Add(new NativeMenuSeparator());
            resultsTable.ContextMenuItems.Add(new NativeMenuItem
            {
                Text = loc._(a.ai.쑽(), default, a.ai.쒮()),
                Action = OnRemoveAllResultsClick
            });

            // The styles start empty. OnThemeChanged gives them colours.
            activeVisualizationStyle = new TableItemStyle();
            inactiveVisualizationStyle = new TableItemStyle();

            // Watches script updates so that a running optimization of the selected strategy can
            // be stopped when its code changes.
            Core.Instance.Strategies.ScriptUpdated += OnScriptUpdated;
        }

        /// <inheritdoc/>
        public override void Populate(PluginParameters args = null)
        {
            // Fills every view from the models built in Initialize, then applies any parameters
            // passed in when the panel was opened.
            base.Populate(args);
            backtestingEnvironment.RefreshSymbols();
            selectStrategyButton.Populate();
            toggleSettingsButton.Populate();
            // A ScriptKey parameter must match a key exactly. A text parameter matches the first
            // strategy whose key text contains it, in the order of Strategies.All.
            if (args?.GetParam(a.ai.쓈()) is ScriptKey key)
            {
                strategyLookup.SelectedScriptInfo = Core.Instance.Strategies.All.FirstOrDefault(x => x.Key == key);
            }
            else if (args?.GetParam(a.ai.쓛()) is string keyText)
            {
                strategyLookup.SelectedScriptInfo = Core.Instance.Strategies.All.FirstOrDefault(x => x.Key.ToString().Contains(keyText));
            }
            strategyLookup.Populate();
            modeSwitcher.Populate();
            // Selects the mode restored by the Settings setter; if no item has that value, the
            // first mode is used.
            modeSwitcher.SelectedItem = modeSwitcher.Items.FirstOrDefault(x => (BacktestOptimizeMode)x.Value == currentMode) ?? modeSwitcher.Items.FirstOrDefault();
            statusLabel.Populate();
            statusLabel.Text = string.Empty;
            backtestControls.Populate();
            optimizationControls.Populate();
            environmentSettingsView.Populate();
            // Strategy settings passed as a parameter replace the current ones before the view
            // reads them.
            if (args?.GetParam(a.ai.쓸()) is IList<SettingItem> settings)
            {
                strategySettings.Settings = settings;
            }
            strategySettingsView.Populate();
            optimizationManagerSettingsView.Populate();
            optimizationValuesView.Populate();
            processingModeDropDown.Populate();
            // Keeps a playback mode restored from settings, and picks the first item only when
            // none is selected.
            processingModeDropDown.SelectedItem ??= processingModeDropDown.Items.FirstOrDefault();
            startBacktestButton.Populate();
            startConsoleBacktestButton.Populate();
            // Hidden here, and shown again below only if console start options come in with the
            // parameters.
            startConsoleBacktestButton.Visible = false;
            // The pattern matches any non-null value; the property setter then checks its type.
            if (args?.GetParam(a.ai.쒄()) is object value)
            {
                ExistedConsoleStartupOptions = value;
            }
        }

        /// <inheritdoc/>
        protected override void OnLayoutUpdated()
        {
            // Bottom margin is 50 while the backtest controls are visible (or not created yet) and
            // 3 otherwise. Left margin is 365 while the settings column is shown and 0 otherwise.
            base.OnLayoutUpdated();
            var bottomMargin = backtestControls?.Visible ?? true ? 50 : 3;
            var leftMargin = toggleSettingsButton?.Checked ?? true ? 365 : 0;
            // The null checks cover layout updates that happen before Initialize has created the
            // controls.
            if (metricsTable != null)
            {
                // With the settings column hidden in optimization mode this becomes (3, 0, 0, 3).
                metricsTable.Layout.Margin = new NativeThickness(leftMargin + 3, 0, 0, bottomMargin);
            }
            if (bottomSplitter != null)
            {
                bottomSplitter.Layout.Margin = new NativeThickness(0, 3, 0, bottomMargin);
            }
            if (logsTable != null)
            {
                logsTable.Layout.Margin = new NativeThickness(0, 0, 3, bottomMargin);
            }
            if (resultsTable != null)
            {
                // The results table keeps 30 pixels at the top on top of the non-client margin.
                resultsTable.Layout.Margin = NonClientMargin.Add(leftMargin, 30, 0, 0);
            }
            if (resultsSplitter != null)
            {
                resultsSplitter.Layout.Margin = new NativeThickness(leftMargin + 3, 0, 3, 0);
            }
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // Stops any log load still in progress before the tables it writes into are disposed.
            if (logsLoadingCancellation != null)
            {
                logsLoadingCancellation.Cancel();
                logsLoadingCancellation.Dispose();
            }
            Core.Instance.Strategies.ScriptUpdated -= OnScriptUpdated;
            // Handlers are detached and the pooled objects are handed back under the same strategy
            // key that was used to acquire them.
            if (optimizer != null)
            {
                optimizer.DataForTitleChanged -= OnOptimizerStatus;
                optimizer.StateChanged -= OnOptimizerStateChanged;
                optimizer.TableNeedClear -= OnOptimizerMessage;
                Optimizers.Release(currentStrategyInfo);
            }
            if (resultsManager != null)
            {
                resultsManager.OnResultAdded -= OnResultAdded;
                resultsManager.OnResultRemoved -= OnResultRemoved;
                ResultsManagers.Release(currentStrategyInfo);
            }
            resultsTable.HeaderContextMenuReady -= ShowHeaderContextMenu;
            resultsTable.ContextMenuReady -= OnResultsContextMenuReady;
            resultsTable.TableFilterMenuReady -= ShowFilterMenu;
            resultsTable.AfterEditItem -= OnResultEdited;
            resultsTable.AfterButtonItem -= OnResultButtonClicked;
            resultsTable.SelectionChanged -= OnResultsSelectionChanged;
            resultsTable.TableCellClicked -= OnTableCellClicked;
            resultsTable.Dispose();
            metricsTable.HeaderContextMenuReady -= ShowHeaderContextMenu;
            metricsTable.ContextMenuReady -= ShowContextMenu;
            metricsTable.TableFilterMenuReady -= ShowFilterMenu;
            metricsTable.TableCellClicked -= OnTableCellClicked;
            metricsTable.Dispose();
            logsTable.HeaderContextMenuReady -= ShowHeaderContextMenu;
            logsTable.ContextMenuReady -= ShowContextMenu;
            logsTable.TableFilterMenuReady -= ShowFilterMenu;
            logsTable.TableCellClicked -= OnTableCellClicked;
            logsTable.Dispose();
            optimizationControls.StartRequested -= StartOptimization;
            Window.ClosingNative -= OnWindowClosing;
            base.Dispose();
        }

        /// <inheritdoc/>
        public override void OnAsyncTimer()
        {
            // Runs on the plugin's timer. It ticks the tables and refreshes the metrics and
            // visualization styles.
            base.OnAsyncTimer();
            logsTable?.OnTickAsync();
            resultsTable?.OnTickAsync();
            // Metrics are cleared and rebuilt on every tick, so the values follow a backtest while
            // it runs.
            if (metricsTable != null)
            {
                metricsTable.ClearAll();
                FillMetrics();
                metricsTable.OnTickAsync();
            }
            try
            {
                var hasChanges = false;
                if (resultsTable != null)
                {
                    // Only rows whose record has an interaction are checked. Column 7 is the
                    // visualization button created in AddResultRow.
                    foreach (var tableRow in resultsTable.RowsArray)
                    {
                        if (tableRow.item.DataObject is BacktestRecord backtestResult && backtestResult.interaction != null)
                        {
                            var style = inactiveVisualizationStyle;
                            if (backtestResult.interaction.IsVisualizationActive)
                            {
                                style = activeVisualizationStyle;
                            }
                            // The styles are compared by reference, and the table is redrawn only
                            // if at least one row actually changed.
                            if (tableRow.cells[7].QuickTableEditingInfo.CustomGlyphButtonStyle != style)
                            {
                                tableRow.cells[7].QuickTableEditingInfo.CustomGlyphButtonStyle = style;
                                hasChanges = true;
                            }
                        }
                    }
                    if (hasChanges)
                    {
                        resultsTable.BGIsDirty();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged so that a failure in one tick does not stop later ticks.
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <inheritdoc/>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            // Collects the connection ids of every symbol item that has a symbol and removes
            // duplicates. Two symbols on one connection and one on another give two ids.
            var connections = new List<string>();
            foreach (var symbol in backtestingEnvironment.SymbolItems)
            {
                if (symbol.Symbol != null)
                {
                    connections.AddRange(symbol.Symbol.GetConnectionStateDependency().DependentConnectionsIds);
                }
            }
            return new ConnectionDependency
            {
                Behavior = ConnectionDependencyBehavior.Hard,
                DependentConnectionsIds = connections.Distinct().ToArray()
            };
        }

        /// <inheritdoc/>
        public override void Localize()
        {
            // Updates the HTML message content and the empty-table texts for the new language.
            base.Localize();
            environmentSettingsView.UpdateHtmlMessageContent();
            resultsTable.Localize();
            resultsTable.NoDataMessage = loc._(a.ai.쒓(), default, a.ai.쒮());
            resultsTable.NoDataComment = loc._(a.ai.쒦(), default, a.ai.쒮());
            metricsTable.Localize();
            metricsTable.NoDataMessage = loc._(a.ai.쓧(), default, a.ai.쒮());
            logsTable.Localize();
            logsTable.NoDataMessage = loc._(a.ai.쓗(), default, a.ai.쒮());
        }

        /// <inheritdoc/>
        public override IList<SettingItem> Settings
        {
            // The base settings plus hidden entries for mode, strategy key, each model and each
            // table layout, and one visible rows limit setting. The setter reads these back by the
            // same names.
            get
            {
                var settings = base.Settings;
                // The mode is stored as its integer value and cast back in the setter.
                settings.Add(new SettingItemInteger(a.ai.쒷(), (int)currentMode)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                if (currentStrategyInfo != null)
                {
                    // The key is stored as text, and the setter matches it with Contains against
                    // each strategy's key text.
                    settings.Add(new SettingItemString(a.ai.쓝(), currentStrategyInfo.Key.ToString())
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                settings.Add(new SettingItemGroup(a.ai.쒙(), backtestingEnvironment.Settings)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                if (strategySettings != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓍(), strategySettings.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                if (optimizer != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓞(), optimizationManagerSettings.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                if (optimizationValuesSettings != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓐(), optimizationValuesSettings.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                if (optimizationTargetSettings != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓄(), optimizationTargetSettings.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                // The one entry the user can see: a log row limit from 10 to 10,000,000 in steps
                // of 1.
                settings.Add(new SettingItemInteger(a.ai.쒲(), logsTable.RowsLimit)
                {
                    Text = loc._(a.ai.쒟(), default, a.ai.쒮()),
                    Increment = 1,
                    Minimum = 10,
                    Maximum = 10000000
                });
                // Needs a selected processing mode, which Populate guarantees by picking the first
                // item.
                settings.Add(new SettingItemInteger(a.ai.쒫(), (int)processingModeDropDown.SelectedItem.Value)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                if (logsTable != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓳(), logsTable.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                if (metricsTable != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쒑(), metricsTable.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                if (resultsTable != null)
                {
                    settings.Add(new SettingItemGroup(a.ai.쓌(), resultsTable.Settings)
                    {
                        VisibilityMode = VisibilityMode.Hidden
                    });
                }
                return settings;
            }
            set
            {
                try
                {
                    // A failure in the base settings is logged, and the panel's own entries are
                    // still read.
                    base.Settings = value;
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                var id = value.GetItemByName(a.ai.쒷()) as SettingItemInteger;
                if (id != null)
                {
                    // Only stored here. Populate selects the matching switcher item.
                    currentMode = (BacktestOptimizeMode)(int)id.Value;
                }
                // Restores the log row limit saved by the getter.
                var rowsLimit = value.GetItemByName(a.ai.쒲()) as SettingItemInteger;
                if (rowsLimit != null)
                {
                    logsTable.RowsLimit = (int)rowsLimit.Value;
                }
                try
                {
                    var script = value.GetItemByName(a.ai.쓝()) as SettingItemString;
                    if (script != null)
                    {
                        var scriptKey = script.Value as string;
                        if (!string.IsNullOrEmpty(scriptKey))
                        {
                            // Finds the first strategy whose key text contains the saved key.
                            strategyLookup.SelectedScriptInfo = Core.Instance.Strategies.All.FirstOrDefault(x => x.Key.ToString().Contains(scriptKey));
                        }
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (value.GetItemByName(a.ai.쒙()) is SettingItemGroup settings)
                    {
                        // The environment is restored before the strategy settings, because
                        // UpdateStrategy below builds the strategy's settings from this
                        // environment.
                        backtestingEnvironment.Settings = (List<SettingItem>)settings.Value;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    // Builds the settings list for the restored strategy and environment before
                    // the saved values are assigned to it.
                    strategySettings.UpdateStrategy(backtestingEnvironment, strategyLookup.SelectedScriptInfo);
                    if (value.GetItemByName(a.ai.쓍()) is SettingItemGroup settings)
                    {
                        strategySettings.Settings = (List<SettingItem>)settings.Value;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (value.GetItemByName(a.ai.쓞()) is SettingItemGroup settings)
                    {
                        optimizationManagerSettings.Settings = (List<SettingItem>)settings.Value;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (value.GetItemByName(a.ai.쓐()) is SettingItemGroup settings)
                    {
                        optimizationValuesSettings.Settings = (List<SettingItem>)settings.Value;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (value.GetItemByName(a.ai.쓄()) is SettingItemGroup settings)
                    {
                        optimizationTargetSettings.Settings = (List<SettingItem>)settings.Value;
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                var m = value.GetItemByName(a.ai.쒫()) as SettingItemInteger;
                if (m != null)
                {
                    // The saved integer is cast back to the playback mode. If no item matches, the
                    // selection becomes null.
                    processingModeDropDown.SelectedItem = processingModeDropDown.Items.FirstOrDefault(x => x.Value.CompareTo((BacktestPlaybackMode)(int)m.Value) == 0);
                }
                try
                {
                    if (logsTable != null)
                    {
                        // A table's layout is restored only when its saved group value is a
                        // settings list.
                        var restoredColumnsSettings = value.GetItemByName(a.ai.쓳())?.Value as IList<SettingItem>;
                        if (restoredColumnsSettings != null)
                        {
                            logsTable.Settings = restoredColumnsSettings;
                        }
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (metricsTable != null)
                    {
                        var restoredColumnsSettings = value.GetItemByName(a.ai.쒑())?.Value as IList<SettingItem>;
                        if (restoredColumnsSettings != null)
                        {
                            metricsTable.Settings = restoredColumnsSettings;
                        }
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
                try
                {
                    if (resultsTable != null)
                    {
                        var restoredColumnsSettings = value.GetItemByName(a.ai.쓌())?.Value as IList<SettingItem>;
                        if (restoredColumnsSettings != null)
                        {
                            resultsTable.Settings = restoredColumnsSettings;
                        }
                    }
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }

        /// <inheritdoc/>
        public override void OnThemeChanged()
        {
            // Log and button colours come from the selected theme. The log row background colours
            // use alpha 50 of 255, which is about 20 percent opacity.
            base.OnThemeChanged();

            LogsErrorForeColor = Application.Instance.Themes.SelectedTheme.DangerColor;
            LogsSystemForeColor = Application.Instance.Themes.SelectedTheme.InfoColor;
            LogsTradingForeColor = Application.Instance.Themes.SelectedTheme.SuccessColor;
            LogsTradingBackColor = Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.SuccessColor);
            LogsErrorBackColor = Color.FromArgb(50, Application.Instance.Themes.SelectedTheme.DangerColor);

            // The styles are null if the theme changes before Initialize has run.
            if (activeVisualizationStyle != null)
            {
                activeVisualizationStyle.FontDisabled = Application.Instance.Themes.SelectedTheme.SuccessColor;
                activeVisualizationStyle.FontHovered = Application.Instance.Themes.SelectedTheme.SuccessHoverColor;
                activeVisualizationStyle.FontNormal = Application.Instance.Themes.SelectedTheme.SuccessColor;
                activeVisualizationStyle.SelectedFontDisabled = Application.Instance.Themes.SelectedTheme.SuccessColor;
                activeVisualizationStyle.SelectedFontHovered = Application.Instance.Themes.SelectedTheme.SuccessHoverColor;
                activeVisualizationStyle.SelectedFontNormal = Application.Instance.Themes.SelectedTheme.SuccessColor;
            }
            if (inactiveVisualizationStyle != null)
            {
                inactiveVisualizationStyle.FontDisabled = Application.Instance.Themes.SelectedTheme.SecondaryTextColor;
                inactiveVisualizationStyle.FontHovered = Application.Instance.Themes.SelectedTheme.ActiveTextColor;
                inactiveVisualizationStyle.FontNormal = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
                inactiveVisualizationStyle.SelectedFontDisabled = Application.Instance.Themes.SelectedTheme.ContextMenuDisabledTextColor;
                inactiveVisualizationStyle.SelectedFontHovered = Application.Instance.Themes.SelectedTheme.ContextMenuTextColor;
                inactiveVisualizationStyle.SelectedFontNormal = Application.Instance.Themes.SelectedTheme.ContextMenuTextColor;
            }

            logsTable.OnThemeChanged();
        }

        /// <summary>
        /// Cancels the first close request while an optimization is in state 쒕쓛 or 쒕쓸, or while any
        /// backtest is still processing, and asks the user to confirm. If the user agrees, the
        /// callback sets closeConfirmed and closes the window again.
        /// </summary>
        private void OnWindowClosing(NativeCancelEventArgs e)
        {
            if (closeConfirmed)
            {
                return;
            }
            if (optimizer != null)
            {
                // These are the same two states in which OnOptimizerStateChanged locks the
                // optimization settings.
                if (optimizer.State == EnvironmentState.쒕쓛 || optimizer.State == EnvironmentState.쒕쓸)
                {
                    Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                    {
                        Message = loc._(a.ai.쓑(), default, a.ai.쒮()),
                        Buttons = MessageBoxButton.OkCancel,
                        Callback = OnStopOptimizationAndCloseConfirmed
                    }, ID);
                    e.Cancel = true;
                    return;
                }
            }
            // Checked only if the optimizer did not already trigger a prompt, so at most one
            // message box is shown per close attempt.
            if (resultsManager != null)
            {
                if (resultsManager.Results.Any(r => r.State == BacktestingState.Processing))
                {
                    Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                    {
                        Message = loc._(a.ai.쒐(), default, a.ai.쒮()),
                        Buttons = MessageBoxButton.OkCancel,
                        Callback = OnStopBacktestsAndCloseConfirmed
                    }, ID);
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Opens a strategy picker centred on this window. OnStrategySelected receives the choice.
        /// </summary>
        private void OnSelectStrategyClick(object sender, EventArgs e) => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.ai.쓷(),
            Parameters = new PluginParameters(a.ai.쓵(), new Action<StrategyInfo>(OnStrategySelected))
                .Add(a.ai.쒢(), NativeWindowDefaultPositionType.CenterParent)
        });

        /// <summary>
        /// Swaps the classes of the settings container and toggles a class on a second element,
        /// then recalculates margins on the window thread, since the left margin depends on
        /// Checked.
        /// </summary>
        private void OnToggleSettingsClick(object sender, EventArgs e)
        {
            Window.Browser.UpdateHtml(a.ai.쓡(), HtmlAction.ReplaceClasses, toggleSettingsButton.Checked ? a.ai.쓹() : a.ai.쓒());
            if (toggleSettingsButton.Checked)
            {
                Window.Browser.UpdateHtml(a.ai.쓪(), HtmlAction.RemoveClassFromElement, a.ai.쓘());
            }
            else
            {
                Window.Browser.UpdateHtml(a.ai.쓪(), HtmlAction.AddClassToElement, a.ai.쓘());
            }
            Window.Invoke(UpdateLayout);
        }

        /// <summary>
        /// Hides or shows the tables, moves the pooled store and runner from the previous strategy
        /// to the new one, and restores the new strategy's existing results and settings.
        /// </summary>
        private void OnStrategyChanged(ViewController viewController)
        {
            Window.Browser.UpdateHtml(a.ai.쓜(), HtmlAction.ReplaceClasses, strategyLookup.SelectedScriptInfo == null ? a.ai.쓹() : a.ai.쓒());
            var isStrategyChosen = strategyLookup.SelectedScriptInfo != null;
            resultsSplitter.Layout.Visible = bottomSplitter.Layout.Visible = isStrategyChosen;
            resultsTable.Layout.Visible = logsTable.Layout.Visible = metricsTable.Layout.Visible = isStrategyChosen;
            // Release must run before currentStrategyInfo is overwritten so that the old key is
            // used.
            if (resultsManager != null)
            {
                resultsManager.OnResultAdded -= OnResultAdded;
                resultsManager.OnResultRemoved -= OnResultRemoved;
                ResultsManagers.Release(currentStrategyInfo);
            }
            if (optimizer != null)
            {
                optimizer.DataForTitleChanged -= OnOptimizerStatus;
                optimizer.StateChanged -= OnOptimizerStateChanged;
                optimizer.TableNeedClear -= OnOptimizerMessage;
                Optimizers.Release(currentStrategyInfo);
            }
            // From here on the new strategy is the key for the pools.
            currentStrategyInfo = strategyLookup.SelectedScriptInfo;
            strategySettings.UpdateStrategy(backtestingEnvironment, strategyLookup.SelectedScriptInfo);
            strategySettingsView.Populate();
            resultsManager = ResultsManagers.Acquire(currentStrategyInfo);
            resultsManager.OnResultAdded += OnResultAdded;
            resultsManager.OnResultRemoved += OnResultRemoved;
            // Results already in the pooled store for this strategy, such as results from an
            // earlier panel, are added back as rows.
            resultsTable.ClearAll();
            foreach (var r in resultsManager.Results)
            {
                AddResultRow(r);
            }
            optimizer = Optimizers.Acquire(currentStrategyInfo);
            // The runner writes its results into the store that the results table is listening to.
            optimizer.resultsStore = resultsManager;
            optimizer.DataForTitleChanged += OnOptimizerStatus;
            optimizer.StateChanged += OnOptimizerStateChanged;
            optimizer.TableNeedClear += OnOptimizerMessage;
            optimizationTargetSettings.UpdateTargetList(strategyLookup.SelectedScriptInfo);
            optimizationValuesView.Populate();
            // If the runner has data from an interrupted optimization, the user is asked whether
            // to resume it.
            if (optimizer.HasDataToResumeOptimization)
            {
                Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                {
                    Buttons = MessageBoxButton.OkCancel,
                    Message = a.ai.쒻(),
                    Callback = OnResumeOptimizationConfirmed
                }, ID);
            }
            optimizationControls.OptimizationManager = optimizer;
        }

        /// <summary>
        /// The checks stop at the first failure, and that check's message is shown. The
        /// environment, the optimization values and then the target are checked in that order.
        /// </summary>
        private void StartOptimization()
        {
            string message;
            if (backtestingEnvironment.IsValidParameters(out message) && optimizationValuesSettings.IsValidParameters(out message) && optimizationTargetSettings.IsValidParameters(out message))
            {
                // Runs on a worker task so the window stays responsive. The runner gets a new
                // environment built from the current one.
                Task.Factory.StartNew(() => optimizer.RunBacktesting(new BacktestingEnvironment(backtestingEnvironment), strategyLookup.SelectedScriptInfo, strategySettings.Settings, optimizationManagerSettings, optimizationValuesSettings, optimizationTargetSettings));
            }
            else
            {
                Task.Factory.StartNew(() => Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                {
                    Buttons = MessageBoxButton.OK,
                    Message = message
                }, ID));
            }
        }

        private void OnResultAdded(BacktestRecord result) => AddResultRow(result);

        private void OnResultRemoved(BacktestRecord result)
        {
            // Removes the table rows whose data object is the removed record.
            resultsTable.RemoveTableItems<OptimizationIterationItem>(x => x.DataObject == result);
        }

        private void OnOptimizerStatus(string message)
        {
            statusLabel.Text = message;
        }

        /// <summary>
        /// Optimization settings are locked in states 쒕쓛 and 쒕쓸 and unlocked in every other state.
        /// </summary>
        private void OnOptimizerStateChanged(EnvironmentState state)
        {
            if (state == EnvironmentState.쒕쓛 || state == EnvironmentState.쒕쓸)
            {
                optimizationManagerSettingsView.Enabled = false;
                optimizationValuesView.Enabled = false;
            }
            else
            {
                optimizationManagerSettingsView.Enabled = true;
                optimizationValuesView.Enabled = true;
            }
        }

        /// <summary>
        /// The message text is passed through localization before it is shown.
        /// </summary>
        private void OnOptimizerMessage(string message) => Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
        {
            Buttons = MessageBoxButton.OK,
            Message = loc._(message, default, a.ai.쒮())
        }, ID);

        /// <summary>
        /// Shows the controls of the chosen mode and hides the others, then recalculates layout
        /// because the visibility of backtestControls changes the bottom margin.
        /// </summary>
        private void OnModeChanged(ViewController viewController)
        {
            if (modeSwitcher.SelectedItem?.Value is BacktestOptimizeMode mode)
            {
                currentMode = mode;
                switch (currentMode)
                {
                    case BacktestOptimizeMode.쒛쒔:
                        Window.Browser.UpdateHtml(a.ai.쒗(), HtmlAction.RemoveClassFromElement, a.ai.쒳());
                        startBacktestButton.Visible = true;
                        // Here the console button is shown only if console start options are
                        // present.
                        UpdateConsoleStartupState();
                        backtestControls.Visible = true;
                        Window.Browser.UpdateHtml(a.ai.쓡(), HtmlAction.AddClassToElement, a.ai.쒴());
                        optimizationControls.Visible = false;
                        optimizationManagerSettingsView.Visible = false;
                        optimizationValuesView.Visible = false;
                        Window.Browser.UpdateHtml(a.ai.쓡(), HtmlAction.RemoveClassFromElement, a.ai.쒸());
                        break;
                    // In optimization mode both start buttons and the backtest progress controls
                    // are hidden.
                    case BacktestOptimizeMode.쒛쒾:
                        Window.Browser.UpdateHtml(a.ai.쒗(), HtmlAction.AddClassToElement, a.ai.쒳());
                        startBacktestButton.Visible = false;
                        startConsoleBacktestButton.Visible = false;
                        backtestControls.Visible = false;
                        Window.Browser.UpdateHtml(a.ai.쓡(), HtmlAction.RemoveClassFromElement, a.ai.쒴());
                        optimizationControls.Visible = true;
                        optimizationManagerSettingsView.Visible = true;
                        optimizationValuesView.Visible = true;
                        Window.Browser.UpdateHtml(a.ai.쓡(), HtmlAction.AddClassToElement, a.ai.쒸());
                        break;
                }
                Window.Invoke(UpdateLayout);
            }
        }

        /// <summary>
        /// Live logs from the selected record get the same colouring as rows loaded in bulk.
        /// </summary>
        private void OnNewLog(LoggerEvent logEvent) => ApplyLogStyle(logEvent, logsTable.AddItem(new LogTableItem(logEvent)));

        /// <summary>
        /// The strategy settings depend on the environment's symbols, so they are rebuilt and the
        /// view is refilled.
        /// </summary>
        private void OnSymbolItemsChanged()
        {
            strategySettings.UpdateStrategy(backtestingEnvironment, strategyLookup.SelectedScriptInfo);
            strategySettingsView.Populate();
        }

        /// <summary>
        /// After the environment is validated, a record is created without console options, added
        /// to the store, selected by its id, and its visualization is started on a worker task.
        /// </summary>
        private void OnStartBacktestClick(object sender, EventArgs e)
        {
            if (backtestingEnvironment.IsValidParameters(out string message))
            {
                var result = new BacktestRecord(
                    strategyLookup.SelectedScriptInfo,
                    strategySettings.Settings,
                    new BacktestingEnvironment(backtestingEnvironment),
                    CreateProcessingMode(),
                    null);
                // Added before SelectRow, which looks up the row by the record's id.
                resultsManager.Add(result);
                resultsTable.SelectRow(result.Metadata.Id);
                Task.Factory.StartNew(() => result.interaction.StartVisualization());
            }
            else
            {
                // The fixed error text is shown with the validation message listed as an extra
                // line.
                Task.Factory.StartNew(() => Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                {
                    Buttons = MessageBoxButton.OK,
                    Message = a.ai.쓢쒖(),
                    AdditionalErrorStrings = new List<string> { message }
                }, ID));
            }
        }

        /// <summary>
        /// Same as OnStartBacktestClick, except that the record carries the console start options.
        /// </summary>
        private void OnStartConsoleBacktestClick(object sender, EventArgs e)
        {
            if (backtestingEnvironment.IsValidParameters(out string message))
            {
                var result = new BacktestRecord(
                    strategyLookup.SelectedScriptInfo,
                    strategySettings.Settings,
                    new BacktestingEnvironment(backtestingEnvironment),
                    CreateProcessingMode(),
                    consoleStartupOptions);
                resultsManager.Add(result);
                resultsTable.SelectRow(result.Metadata.Id);
                Task.Factory.StartNew(() => result.interaction.StartVisualization());
                // Clearing the options hides the console button, so each set of options is used by
                // only one run.
                ExistedConsoleStartupOptions = null;
            }
            else
            {
                Task.Factory.StartNew(() => Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                {
                    Buttons = MessageBoxButton.OK,
                    Message = a.ai.쓢쒖(),
                    AdditionalErrorStrings = new List<string> { message }
                }, ID));
            }
        }

        /// <summary>
        /// With no selection every item is disabled. Otherwise the visualization submenu is rebuilt
        /// from the selected record's interaction each time the menu opens.
        /// </summary>
        private void OnResultsContextMenuReady(NativeContextMenu e)
        {
            if (CurrentBacktestResult == null)
            {
                createStrategyMenuItem.Enabled = false;
                applyEnvironmentMenuItem.Enabled = false;
                applyStrategySettingsMenuItem.Enabled = false;
                visualizationMenuItem.Enabled = false;
                removeResultMenuItem.Enabled = false;
            }
            else
            {
                createStrategyMenuItem.Enabled = true;
                applyEnvironmentMenuItem.Enabled = true;
                applyStrategySettingsMenuItem.Enabled = true;
                visualizationMenuItem.Enabled = true;
                removeResultMenuItem.Enabled = true;
                visualizationMenuItem.Items = CurrentBacktestResult.interaction.CreateContextMenu().Items;
            }
            ShowContextMenu(e);
        }

        /// <summary>
        /// The record of the first selected row, or null when nothing is selected.
        /// </summary>
        private void OnResultsSelectionChanged(object sender, EventArgs e)
        {
            CurrentBacktestResult = resultsTable.SelectedItems.FirstOrDefault()?.DataObject as BacktestRecord;
        }

        /// <summary>
        /// Column 5 is the comment cell made editable in AddResultRow. The new text is stored in
        /// the record's metadata, saved, and the row is refreshed.
        /// </summary>
        private void OnResultEdited(object o, TableItem i, int j, object p2, int k)
        {
            if (j == 5)
            {
                var backtestResult = i.DataObject as BacktestRecord;
                if (backtestResult == null)
                {
                    return;
                }
                backtestResult.Metadata.Comment = p2.ToString();
                backtestResult.SaveMetadata();
                i.OnUpdate();
            }
        }

        /// <summary>
        /// Column 7 opens a plugin with the record's visualization menu, and column 8 asks whether
        /// to remove the record. Other columns are ignored.
        /// </summary>
        private void OnResultButtonClicked(TableItem i, int j)
        {
            var backtestResult = i?.DataObject as BacktestRecord;
            if (backtestResult == null)
            {
                return;
            }
            switch (j)
            {
                case 7:
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = a.ai.쒋(),
                        Parameters = new PluginParameters().Add(a.ai.쒆(), backtestResult.interaction.CreateContextMenu())
                    });
                    break;
                case 8:
                    ConfirmRemoveResult(backtestResult);
                    break;
            }
        }

        /// <summary>
        /// Reacts only when the updated script is the selected strategy. If the runner is in any
        /// state other than 쒕쓚, it is aborted on a worker task and the user is told. The lookup is
        /// then given the updated info.
        /// </summary>
        private void OnScriptUpdated(ScriptInfo info, ScriptInfoEventArgs args)
        {
            if (strategyLookup.SelectedScriptInfo == null)
            {
                return;
            }
            if (strategyLookup.SelectedScriptInfo.Key == info.Key)
            {
                if (optimizer.State != EnvironmentState.쒕쓚)
                {
                    Task.Factory.StartNew(StopOptimization);
                    Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
                    {
                        Buttons = MessageBoxButton.OK,
                        Message = loc._(a.ai.쒱(), default, a.ai.쒮())
                    }, ID);
                }
                strategyLookup.SelectedScriptInfo = info as StrategyInfo;
            }
        }

        /// <summary>
        /// Column 5 becomes a multi-line comment editor that applies on each input. Column 7
        /// becomes the visualization glyph button, starting with the inactive style until the timer
        /// sets it. Column 8 becomes the remove glyph button.
        /// </summary>
        private void AddResultRow(BacktestRecord result)
        {
            var row = resultsTable.AddItem(new OptimizationIterationItem(result));
            row.cells[5].ReadOnly = false;
            row.cells[5].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.MultiLineString,
                Settings = new SettingItemString(a.ai.쓩(), a.ai.쒅())
                {
                    ApplyOnEachInput = true
                }
            };
            row.cells[7].ReadOnly = false;
            row.cells[7].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.Button,
                OnlyImageForButton = true,
                ButtonGlyph = a.ai.쓭(),
                CustomGlyphButtonStyle = inactiveVisualizationStyle
            };
            row.cells[8].ReadOnly = false;
            row.cells[8].QuickTableEditingInfo = new TableEditingInfo
            {
                ControlType = ControlType.Button,
                OnlyImageForButton = true,
                ButtonGlyph = a.ai.쒖()
            };
        }

        /// <summary>
        /// Does nothing when no record is selected. The callers clear the table first.
        /// </summary>
        private void FillMetrics()
        {
            if (CurrentBacktestResult != null)
            {
                foreach (var metric in CurrentBacktestResult.Metrics)
                {
                    metricsTable.AddItem(new Metric(metric));
                }
            }
        }

        /// <summary>
        /// Removal runs on a worker task after the user presses OK. The row disappears through
        /// OnResultRemoved.
        /// </summary>
        private void ConfirmRemoveResult(BacktestRecord result)
        {
            Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
            {
                Buttons = MessageBoxButton.OkCancel,
                Message = loc._(a.ai.쓶(), default, a.ai.쒮()),
                Callback = answer =>
                {
                    if (answer == MessageBoxResult.Ok)
                    {
                        Task.Factory.StartNew(() => resultsManager.Remove(result));
                    }
                }
            }, ID);
        }

        /// <summary>
        /// 쒛쓅 gives interactive playback at maximum speed, 쒛쒃 interactive playback at the speed
        /// from CreateSpeedRequest(3), and 쒛쓬 non-interactive playback at unlimited speed. Any
        /// other value throws.
        /// </summary>
        private BacktestingIterationOptions CreateProcessingMode()
        {
            switch ((BacktestPlaybackMode)processingModeDropDown.SelectedItem.Value)
            {
                case BacktestPlaybackMode.쒛쓅:
                    return new BacktestingIterationOptions
                    {
                        IsInteractive = true,
                        Speed = new SetHistoryPlayerSpeedRequest
                        {
                            HistoryPlayerSpeed = HistoryPlayerSpeed.Maximum
                        }
                    };
                case BacktestPlaybackMode.쒛쒃:
                    return new BacktestingIterationOptions
                    {
                        IsInteractive = true,
                        Speed = BacktestProgressViewController.CreateSpeedRequest(3)
                    };
                case BacktestPlaybackMode.쒛쓬:
                    return new BacktestingIterationOptions
                    {
                        IsInteractive = false,
                        Speed = new SetHistoryPlayerSpeedRequest
                        {
                            HistoryPlayerSpeed = HistoryPlayerSpeed.Unlimited
                        }
                    };
                default:
                    throw new Exception(a.ai.쓂());
            }
        }

        /// <summary>
        /// Shows the console button and fills its message element when options are present.
        /// Otherwise it hides the button and empties the element.
        /// </summary>
        private void UpdateConsoleStartupState()
        {
            if (consoleStartupOptions == null)
            {
                startConsoleBacktestButton.Visible = false;
                Window.Browser.UpdateHtml(a.ai.쒽(), HtmlAction.InnerHtml, string.Empty);
                return;
            }
            startConsoleBacktestButton.Visible = true;
            Window.Browser.UpdateHtml(a.ai.쒽(), HtmlAction.InnerHtml, a.ai.쓨());
        }

        /// <summary>
        /// Trading logs get a coloured cell 1 and a tinted row, system logs only a coloured cell,
        /// and error logs both. Other levels keep the default look, and a null log or row is left
        /// alone.
        /// </summary>
        private void ApplyLogStyle(LoggerEvent log, TableRow row)
        {
            if (log == null)
            {
                return;
            }
            if (row == null)
            {
                return;
            }
            switch (log.Type)
            {
                case LoggingLevel.Trading:
                    row.cells[1].ForeColor = LogsTradingForeColor;
                    row.BackColor = LogsTradingBackColor;
                    break;
                case LoggingLevel.System:
                    row.cells[1].ForeColor = LogsSystemForeColor;
                    break;
                case LoggingLevel.Error:
                    row.cells[1].ForeColor = LogsErrorForeColor;
                    row.BackColor = LogsErrorBackColor;
                    break;
            }
        }

        /// <summary>
        /// The localized marker is used both as the window marker and as a parameter, next to the
        /// table itself.
        /// </summary>
        private static void OpenTableSettings(Table w, string marker) => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = a.ai.쒎(),
            Marker = marker,
            Parameters = new PluginParameters()
                .Add(a.ai.쓔(), marker)
                .Add(a.ai.쓓(), w)
        });

        /// <summary>
        /// Remembers the table that was clicked so that OnKeyDown can route keys to it.
        /// </summary>
        private void OnTableCellClicked(Table w, int delta, int offset) => focusedTable = w;

        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // The focused table handles the key before the base plugin does.
            focusedTable?.ProcessKeyDown(ev);
            base.OnKeyDown(ev);
        }

        private void OnMetricsTableSettingsClick()
        {
            OpenTableSettings(metricsTable, loc._(a.ai.쓫(), default, a.ai.쒮()));
        }

        private void OnLogsTableSettingsClick()
        {
            OpenTableSettings(logsTable, loc._(a.ai.쑼(), default, a.ai.쒮()));
        }

        private void OnResultsTableSettingsClick()
        {
            OpenTableSettings(resultsTable, loc._(a.ai.쒬(), default, a.ai.쒮()));
        }

        /// <summary>
        /// A new strategy instance is created on the thread pool and given the settings stored in
        /// the selected record.
        /// </summary>
        private void OnCreateStrategyClick(NativeMenuItem item)
        {
            if (currentBacktestResult != null)
            {
                Task.Run(() => Core.Instance.Strategies.CreateStrategy(currentBacktestResult.StrategyInfo).Settings = currentBacktestResult.StrategySettings);
            }
        }

        /// <summary>
        /// Copies the record's environment settings back into the editor and refills its view.
        /// </summary>
        private void OnApplyEnvironmentClick(NativeMenuItem item)
        {
            if (currentBacktestResult != null)
            {
                backtestingEnvironment.Settings = currentBacktestResult.EnvironmentSettings;
                environmentSettingsView.Populate();
            }
        }

        /// <summary>
        /// Copies the record's strategy settings back into the editor and refills its view.
        /// </summary>
        private void OnApplyStrategySettingsClick(NativeMenuItem item)
        {
            if (currentBacktestResult != null)
            {
                strategySettings.Settings = currentBacktestResult.StrategySettings;
                strategySettingsView.Populate();
            }
        }

        private void OnRemoveResultClick(NativeMenuItem item)
        {
            ConfirmRemoveResult(currentBacktestResult);
        }

        private void OnRemoveAllResultsClick(NativeMenuItem item)
        {
            // Removal of all results happens only after the user confirms.
            Application.Instance.Notifications.ShowMessageBox(new MessageBoxParameters
            {
                Buttons = MessageBoxButton.OkCancel,
                Message = loc._(a.ai.쒨(), default, a.ai.쒮()),
                Callback = OnRemoveAllResultsConfirmed
            }, ID);
        }

        private void OnRemoveAllResultsConfirmed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Ok)
            {
                Task.Factory.StartNew(RemoveAllResults);
            }
        }

        /// <summary>
        /// ToList takes a copy first, so removing records does not change the collection being
        /// walked.
        /// </summary>
        private void RemoveAllResults()
        {
            resultsManager.Results.ToList().ForEach(RemoveResult);
        }

        private void RemoveResult(BacktestRecord r) => resultsManager.Remove(r);

        /// <summary>
        /// The flag is set before Close so that OnWindowClosing lets this second request through.
        /// </summary>
        private void OnStopOptimizationAndCloseConfirmed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Ok)
            {
                closeConfirmed = true;
                Window.Close(PluginClosingContext.Action);
            }
        }

        private void OnStopBacktestsAndCloseConfirmed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Ok)
            {
                closeConfirmed = true;
                Window.Close(PluginClosingContext.Action);
            }
        }

        private void OnStrategySelected(StrategyInfo info)
        {
            strategyLookup.SelectedScriptInfo = info;
        }

        /// <summary>
        /// Runs on a worker task, and only after OK. If resuming throws, the runner is aborted and
        /// the exception is logged.
        /// </summary>
        private void OnResumeOptimizationConfirmed(MessageBoxResult result)
        {
            Task.Factory.StartNew(() =>
            {
                if (result == MessageBoxResult.Ok)
                {
                    try
                    {
                        optimizer.ResumeInterruptedBacktesting();
                    }
                    catch (Exception e)
                    {
                        optimizer.AbortBacktesting();
                        Core.Instance.Loggers.Log(e);
                    }
                }
            });
        }

        private void StopOptimization()
        {
            optimizer.AbortBacktesting();
        }
    }
}
