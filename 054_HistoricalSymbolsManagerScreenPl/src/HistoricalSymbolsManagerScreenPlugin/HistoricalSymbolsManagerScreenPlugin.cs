/*
 * Shows a tools screen that lists the stored historical symbols and, for the selected one, a table
 * with one row per stored aggregation spanning its earliest to latest stored time. The sidebar
 * items are rebuilt from Core.Instance.HistoricalSymbols whenever Core reports an added, updated
 * or removed symbol. Every selection change goes through the SelectedHistoricalSymbol setter,
 * which refreshes the detail view and starts a cancellable statistics load on a worker thread.
 * Buttons and menu items open other plugins whose callbacks start import or range tasks; these are
 * registered in HistoricalSymbolViewController.HistoryTasks and reload the statistics once they
 * complete or are cancelled. Initialize must run before Populate, Localize and Dispose, since it
 * creates the controllers they use.
 */
namespace HistoricalSymbolsManagerScreenPlugin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using App.Text;
    using SymbolViews;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.History.Storage;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    public sealed partial class HistoricalSymbolsManagerScreenPlugin : Plugin
    {
        #region Private fields

        /// <summary>
        /// The panel identifier
        /// </summary>
        private const string PanelId = "panel";

        /// <summary>
        /// The notfound identifier
        /// </summary>
        private const string NotFoundId = "notfound";

        /// <summary>
        /// The panel sidebar identifier
        /// </summary>
        private const string PanelSidebarId = "panel_sidebar";

        /// <summary>
        /// The panel body identifier
        /// </summary>
        private const string PanelBodyId = "panel_body";

        /// <summary>
        /// The no symbols yet identifier
        /// </summary>
        private const string NoSymbolsYetId = "noSymbolsYet";
        /// <summary>
        /// Actions menu holding the three import entries; it is shown at the mouse position read on
        /// each click of the actions button.
        /// </summary>
        private NativeContextMenu contextMenu;
        private ButtonViewController addButton;
        private ButtonViewController addIconButton;
        private ButtonViewController actionsButton;
        private ButtonViewController editButton;
        /// <summary>
        /// One item controller per historical symbol, in name order. PopulateSymbols and
        /// ClearSymbolViews rebuild it, and UpdatePanels uses whether it is empty to pick which
        /// panel is shown.
        /// </summary>
        private readonly List<HistoricalSymbolItemViewController> symbolViews;
        /// <summary>
        /// Backing field for SelectedHistoricalSymbol. Assign through the property so that the
        /// buttons, the detail view and the statistics are refreshed with it.
        /// </summary>
        private HistoricalSymbol selectedHistoricalSymbol;
        private HistoricalSymbolViewController symbolView;
        /// <summary>
        /// The table's rendering control. UpdatePanels hides it when there are no symbols.
        /// </summary>
        private IRenderingNativeControl tableControl;
        /// <summary>
        /// Lists the stored ranges of the selected symbol. Its instance is also the lock object
        /// that keeps a statistics load's clear and add steps apart from those of other loads.
        /// </summary>
        private Table table;

        private NativeMenuItem tableLoadMenuItem;
        private NativeMenuItem tableReloadMenuItem;
        private NativeMenuItem importFileMenuItem;
        private NativeMenuItem importSymbolMenuItem;
        private NativeMenuItem realtimeMenuItem;
        private NativeMenuItem tableDeleteMenuItem;

        /// <summary>
        /// Belongs to the newest statistics load. Each call to PopulateStatistics cancels the
        /// previous source and replaces it with a new one.
        /// </summary>
        private CancellationTokenSource statisticsCancellation;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the info.
        /// </summary>
        /// <returns>TradingPlatform.PresentationLayer.Plugins.PluginInfo.</returns>
        public static PluginInfo GetInfo()
        {
            // The window cannot be resized and its cache is cleared on close. A fresh instance
            // therefore goes through Initialize and Populate every time the screen is opened.
            return new PluginInfo()
            {
                Name = StringTable.PluginName(),
                Title = TradingPlatform.BusinessLayer.loc.key(StringTable.PluginTitle()),
                ShortName = StringTable.PluginShortName(),
                SortIndex = 60,
                Group = PluginGroup.Tools,
                HelpURL = StringTable.HelpUrl(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    ResizeMode = NativeResizeMode.FixedSingle,
                    CachingBehavior = CachingBehavior.ClearOnClose,
                    HeaderVisible = true
                },
                CustomProperties = new Dictionary<string, object>()
                {
                    { StringTable.CustomPropertyKey(), true }
                }
            };
        }

        /// <summary>
        /// Fixed size of the screen, since the window parameters forbid resizing.
        /// </summary>
        public override Size DefaultSize => new Size(720, 485);

        /// <summary>
        /// The field is assigned first because the enable check and the detail view read the
        /// property. Assigning null disables both buttons and leaves the statistics table
        /// untouched, because PopulateStatistics returns at once on null.
        /// </summary>
        private HistoricalSymbol SelectedHistoricalSymbol
        {
            get => selectedHistoricalSymbol;
            // This setter uses editButton, actionsButton and symbolView, so it must not run before
            // Initialize has created them.
            set
            {
                selectedHistoricalSymbol = value;
                editButton.Enabled = actionsButton.Enabled = SelectedHistoricalSymbol != null;
                symbolView.HistoricalSymbol = SelectedHistoricalSymbol;
                symbolView.Populate();
                PopulateStatistics();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoricalSymbolsManagerScreenPlugin"/> class.
        /// </summary>
        public HistoricalSymbolsManagerScreenPlugin() : base() => symbolViews = new List<HistoricalSymbolItemViewController>();

        #endregion

        #region Overrides

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Core is a process-wide instance, so these handlers stay attached after the window is
            // gone unless Dispose removes them. Each of them rebuilds the sidebar.
            Core.Instance.HistoricalSymbolAdded += Symbols_HistoricalSymbolAdded;
            Core.Instance.HistoricalSymbolUpdated += Symbols_HistoricalSymbolUpdated;
            Core.Instance.HistoricalSymbolRemoved += Symbols_HistoricalSymbolRemoved;

            importFileMenuItem = new NativeMenuItem()
            {
                Text = StringTable.ImportFromFileKey(),
                Action = MenuItemLoad_Action
            };

            importSymbolMenuItem = new NativeMenuItem()
            {
                Text = StringTable.ImportFromSymbolKey(),
                Action = MenuItemSearchSymbol_Action
            };

            realtimeMenuItem = new NativeMenuItem()
            {
                Text = StringTable.RealtimeImportKey(),
                Action = mihHistorySave_Action
            };

            // The position set here is only the initial value. MenuButton_Click moves the menu to
            // the current mouse position before each show.
            contextMenu = new NativeContextMenu()
            {
                MenuType = ContextMenuType.Menu,
                Position = Window.Mouse.Position,
                Items = new List<NativeMenuItem>()
                {
                    importFileMenuItem,
                    importSymbolMenuItem,
                    realtimeMenuItem,
                }
            };

            // The add button and the add icon button share one handler. Both open the symbol
            // lookup plugin without a preselected symbol.
            addButton = new ButtonViewController(Window.Browser, StringTable.AddButtonId());
            addButton.Initialize();
            addButton.Click += LinkButton_Click;

            addIconButton = new ButtonViewController(Window.Browser, StringTable.AddIconButtonId());
            addIconButton.Initialize();

            addIconButton.Click += LinkButton_Click;

            actionsButton = new ButtonViewController(Window.Browser, StringTable.ActionsButtonId());
            actionsButton.Initialize();
            actionsButton.Click += MenuButton_Click;

            // Despite the handler's name, this button opens the symbol lookup plugin with the
            // selected symbol passed in. It starts disabled until there is a selection.
            editButton = new ButtonViewController(Window.Browser, StringTable.EditButtonId());
            editButton.Initialize();
            editButton.Click += ButtonUpdateStatistics_Click;

            tableControl = Window.CreateRenderingControl(StringTable.TableControlId());

            table = new Table(tableControl, Window.ClipboardManager);
            // A HistoryDescriptionItem is passed as the row prototype, and every row added later
            // by PopulateStatistics is of that type. Filtering, sorting and the group and header
            // menus are switched off, so rows keep the order in which the aggregations were
            // scanned.
            table.Initialize(new HistoryDescriptionItem(), null);
            table.ContextMenuReady += ShowContextMenu;
            table.TableFilterMenuReady += ShowFilterMenu;
            table.DefaultExpandGroupRow = true;
            table.AllowFilter = false;
            table.AllowSorting = false;
            table.AllowGroupContextMenu = false;
            table.AllowHeaderContextMenu = false;

            tableLoadMenuItem = new NativeMenuItem()
            {
                Text = TradingPlatform.BusinessLayer.loc._(StringTable.LoadItemKey(), null, StringTable.LocalizationGroup()),
                Action = mihLoad_Action,
                ClickType = NativeMenuClickType.LeftClick
            };

            tableReloadMenuItem = new NativeMenuItem()
            {
                Text = TradingPlatform.BusinessLayer.loc._(StringTable.ReloadItemKey(), null, StringTable.LocalizationGroup()),
                Action = mihHistoryReload_Action,
                ClickType = NativeMenuClickType.LeftClick
            };

            tableDeleteMenuItem = new NativeMenuItem()
            {
                Text = StringTable.DeleteItemText(),
                Action = mihDelete_Action
            };

            // The table's default menu items are dropped, leaving exactly load, reload and delete.
            // ShowContextMenu enables or disables the first two each time the menu opens.
            table.ContextMenuItems.Clear();
            table.ContextMenuItems.Add(tableLoadMenuItem);
            table.ContextMenuItems.Add(tableReloadMenuItem);
            table.ContextMenuItems.Add(tableDeleteMenuItem);

            symbolView = new HistoricalSymbolViewController(Window.Browser, StringTable.SymbolViewId());
            symbolView.Initialize();
        }

        /// <summary>
        /// Populates the specified custom data.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public override void Populate(PluginParameters args = null)
        {
            // The selection is reset before the symbols are rebuilt. As a result, PopulateSymbols
            // sees no selection and, for every item it builds, sets Active.
            base.Populate(args);

            SelectedHistoricalSymbol = null;
            addButton.Populate();
            addIconButton.Populate();
            editButton.Populate();
            // The setter has already disabled this button, since the selection was just set to
            // null. Setting it again after editButton.Populate keeps it disabled in case Populate
            // changes that state.
            editButton.Enabled = false;

            // PopulateSymbols must run before UpdatePanels, which shows or hides the panels based
            // on whether symbolViews is empty.
            PopulateSymbols();
            PopulateStatistics();
            UpdatePanels();
        }

        /// <summary>
        /// Localizes this instance.
        /// </summary>
        public override void Localize()
        {
            base.Localize();

            actionsButton.Text = TradingPlatform.BusinessLayer.loc._(StringTable.ActionsButtonTextKey(), null, StringTable.LocalizationGroup());
            actionsButton.Tooltip = TradingPlatform.BusinessLayer.loc._(StringTable.ActionsButtonTooltipKey(), null, StringTable.LocalizationGroup());

            tableLoadMenuItem.Text = TradingPlatform.BusinessLayer.loc._(StringTable.LoadItemKey(), null, StringTable.LocalizationGroup());
            tableReloadMenuItem.Text = TradingPlatform.BusinessLayer.loc._(StringTable.ReloadItemKey(), null, StringTable.LocalizationGroup());
            addIconButton.Tooltip = TradingPlatform.BusinessLayer.loc._(StringTable.AddIconButtonTooltipKey(), null, StringTable.LocalizationGroup());
            editButton.Tooltip = TradingPlatform.BusinessLayer.loc._(StringTable.EditButtonTooltipKey(), null, StringTable.LocalizationGroup());
            importFileMenuItem.Text = TradingPlatform.BusinessLayer.loc._(StringTable.ImportFromFileKey(), null, StringTable.LocalizationGroup());
            importSymbolMenuItem.Text = TradingPlatform.BusinessLayer.loc._(StringTable.ImportFromSymbolKey(), null, StringTable.LocalizationGroup());

            // Static texts in the page are set by element id. The add button text is upper-cased
            // after it is translated, so the case change applies to every language.
            Window.Browser.UpdateHtml(StringTable.HeaderElementId(), HtmlAction.SetContent,
                TradingPlatform.BusinessLayer.loc._(StringTable.HeaderTextKey(), null, StringTable.LocalizationGroup()));
            Window.Browser.UpdateHtml(StringTable.DownloadElementId(), HtmlAction.SetContent,
                TradingPlatform.BusinessLayer.loc._(StringTable.DownloadTextKey(), null, StringTable.LocalizationGroup()));
            Window.Browser.UpdateHtml(StringTable.FindElementId(), HtmlAction.SetContent,
                TradingPlatform.BusinessLayer.loc._(StringTable.FindTextKey(), null, StringTable.LocalizationGroup()));

            addButton.Text = TradingPlatform.BusinessLayer.loc._(StringTable.AddButtonTextKey(), null, StringTable.LocalizationGroup()).ToUpper();

            Window.Browser.UpdateHtml(StringTable.HistoryElementId(), HtmlAction.SetContent,
                TradingPlatform.BusinessLayer.loc._(StringTable.HistoryTextKey(), null, StringTable.LocalizationGroup()));
            Window.Browser.UpdateHtml(StringTable.EmptyElementId(), HtmlAction.SetContent,
                TradingPlatform.BusinessLayer.loc._(StringTable.EmptyTextKey(), null, StringTable.LocalizationGroup()));

            // The table is localized with the plugin's folder name as its resource location.
            table?.Localize(PluginInfo.FolderName);
        }

        /// <summary>
        /// Cleans all the resources associated with the window.
        /// </summary>
        public override void Dispose()
        {
            Core.Instance.HistoricalSymbolAdded -= Symbols_HistoricalSymbolAdded;
            Core.Instance.HistoricalSymbolUpdated -= Symbols_HistoricalSymbolUpdated;
            Core.Instance.HistoricalSymbolRemoved -= Symbols_HistoricalSymbolRemoved;

            // Item controllers are detached from SymbolView_Selected and disposed before the other
            // controllers, so no selection callback can reach disposed buttons or views.
            ClearSymbolViews();

            // Each controller is null-checked because Dispose can be called on an instance whose
            // Initialize did not run or did not finish.
            if (addButton != null)
            {
                addButton.Click -= LinkButton_Click;
                addButton.Dispose();
            }

            if (addIconButton != null)
            {
                addIconButton.Click -= LinkButton_Click;
                addIconButton.Dispose();
            }

            if (actionsButton != null)
            {
                actionsButton.Click -= MenuButton_Click;
                actionsButton.Dispose();
            }

            if (editButton != null)
            {
                editButton.Click -= ButtonUpdateStatistics_Click;
                editButton.Dispose();
            }

            if (table != null)
            {
                table.ContextMenuReady -= ShowContextMenu;
                table.TableFilterMenuReady -= ShowFilterMenu;
                table.Dispose();
            }

            symbolView?.Dispose();

            base.Dispose();
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            // Hands the platform's periodic tick to the table so it can process its pending work.
            table?.OnTickAsync();
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (table != null)
            {
                // Keeps the table inside a fixed frame that is measured from the window's
                // non-client margin; it has to be reapplied on every layout change.
                table.Layout.Margin = NonClientMargin.Add(191, 49, 18, 190);
            }
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // Load needs exactly one selected row, while reload accepts one or more. For example,
            // with two rows selected, load is disabled and reload is enabled.
            tableLoadMenuItem.Enabled = table.SelectedItems.Count == 1;
            tableReloadMenuItem.Enabled = table.SelectedItems.Any();

            // The actions button also comes through here with its own menu, so the table items are
            // re-evaluated then as well, even though they are not part of that menu.
            base.ShowContextMenu(contextMenu);
        }

        #endregion

        #region Methods

        private void PopulateSymbols()
        {
            // The container's HTML is emptied before the controllers are disposed and rebuilt, so
            // no item markup from the previous list is left behind.
            Window.Browser.UpdateHtml(StringTable.SymbolsContainerId(), HtmlAction.SetContent, string.Empty);

            ClearSymbolViews();

            // Symbols are listed by name. Removing the selected symbol relies on this order when
            // it activates the last item.
            foreach (var symbol in Core.Instance.HistoricalSymbols.OrderBy(
                historicalSymbol => historicalSymbol.Name))
            {
                var view
                    = new HistoricalSymbolItemViewController(
                        Window.Browser, StringTable.SymbolItemTemplateId(), symbol);

                view.Initialize();
                view.Populate();

                // Each item reports its clicks to SymbolView_Selected. ClearSymbolViews removes
                // the same delegate before it disposes the item.
                view.AssignSelectAction(SymbolView_Selected);
                symbolViews.Add(view);

                // An item whose Id matches the selection is marked active. With no selection the
                // condition holds for every symbol, so with three symbols and nothing selected,
                // all three items get Active set.
                if (SelectedHistoricalSymbol == null
                    || SelectedHistoricalSymbol.Id == symbol.Id)
                {
                    view.Active = true;
                }
            }
        }

        private void PopulateStatistics()
        {
            if (SelectedHistoricalSymbol == null)
            {
                return;
            }

            // The selection is copied once, so the worker thread keeps scanning the same symbol
            // even if the user selects another one while it runs.
            var symbol = SelectedHistoricalSymbol;

            // Cancels any statistics load still running for the previous selection, so only the
            // newest request fills the table. An older task stops at its next token check; it
            // clears and fills the table only under the table's lock with its token unchanged, so it
            // cannot wipe or double the rows of a newer load.
            statisticsCancellation?.Cancel();
            statisticsCancellation = new CancellationTokenSource();

            var token = statisticsCancellation.Token;

            // This is a local function, so it captures symbol and token. Each started load
            // therefore works with its own pair, even after the fields are replaced.
            void GetStatisticsTask()
            {
                var symbolsDescriptions = new List<HistoryDescriptionItem>();

                try
                {
                    // This runs on a worker thread started below. The table is cleared first, unless a
                    // newer load has already replaced this one, so rows from the previous symbol
                    // disappear even if this load is cancelled before adding anything.
                    table.NoDataComment = StringTable.StatisticsLoading();

                    lock (table)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        table.ClearAll();
                    }

                    // The aggregations are collected into an array up front, so the loop below
                    // walks a fixed set even while storage changes.
                    var aggsArray = symbol.GetAllAvailableHistoryDescriptions().Select(description =>
                        description.Aggregation).ToArray();

                    foreach (var aggregation in aggsArray)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        // Only the range scope is requested, which returns the stored intervals
                        // for one aggregation of this symbol.
                        var intervals = symbol.GetInfo(
                            new HistoryDescription(
                                symbol.Id, aggregation),
                            HistoryStorageInfoScope.Range).StoredIntervals;

                        // Aggregations with no stored intervals get no row. This also keeps the
                        // MaxValue and MinValue start values from ever reaching the table.
                        if (intervals == null
                            || !intervals.Any())
                        {
                            continue;
                        }

                        // The start values are the extremes, so the first interval replaces both.
                        // For intervals 10 to 20 and 5 to 15, from becomes 5 and to becomes 20.
                        var from = DateTime.MaxValue;
                        var to = DateTime.MinValue;

                        foreach (var interval in intervals)
                        {
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }

                            if (interval.From < from)
                            {
                                from = interval.From;
                            }

                            if (interval.To > to)
                            {
                                to = interval.To;
                            }
                        }

                        // A row covers the earliest start through the latest end of that
                        // aggregation, so any gaps between the stored intervals do not appear in
                        // it.
                        symbolsDescriptions.Add(new HistoryDescriptionItem(
                            symbol, aggregation,
                            new Interval<DateTime>(from, to)));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are only logged. The finally block still swaps the loading text for
                    // the empty text, and the rows gathered so far are added below.
                    Core.Instance.Loggers.Log(ex);
                }
                finally
                {
                    table.NoDataComment = StringTable.StatisticsEmpty();
                }

                // Rows are added only after the whole scan, so the table never shows part of a
                // symbol's statistics. A cancelled load adds nothing. A load that threw still adds
                // the rows gathered before the exception.
                lock (table)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    foreach (var symbolsDescription in symbolsDescriptions)
                    {
                        table.AddItem(symbolsDescription);
                    }
                }
            }

            // The token is also passed to StartNew, so a load that is cancelled before it starts
            // does not run at all.
            Task.Factory.StartNew(GetStatisticsTask, token);
        }

        private void ClearSymbolViews()
        {
            // Each item is detached from the selection callback before it is disposed. The list is
            // emptied afterwards, so calling this twice does no harm.
            foreach (var viewController in symbolViews)
            {
                viewController.RemoveSelectAction(SymbolView_Selected);
                viewController.Dispose();
            }

            symbolViews.Clear();
        }

        private void Symbols_HistoricalSymbolAdded(HistoricalSymbol obj)
        {
            // The new symbol is selected before the list is rebuilt, so PopulateSymbols marks the
            // new item active by its Id, and its statistics start loading right away.
            SelectedHistoricalSymbol = obj;
            PopulateSymbols();
            UpdatePanels();
        }

        /// <summary>
        /// Only the sidebar is rebuilt here. The selection and the statistics table stay as they
        /// are.
        /// </summary>
        private void Symbols_HistoricalSymbolUpdated(HistoricalSymbol obj) => PopulateSymbols();

        private void Symbols_HistoricalSymbolRemoved(HistoricalSymbol obj)
        {
            // The removed symbol's task list is dropped from the shared dictionary before the
            // rebuild, so no item or view still finds tasks under that Id.
            HistoricalSymbolViewController.HistoryTasks.Remove(obj.Id);
            PopulateSymbols();
            // The panels are updated after the rebuild. When the last symbol is removed, the list
            // is empty and the empty panel is shown.
            UpdatePanels();

            // When the selected symbol is removed, the last item in the name-ordered list is marked
            // active, which makes its symbol the selection; with no item left, nothing is selected.
            if (SelectedHistoricalSymbol != null && SelectedHistoricalSymbol.Id == obj.Id)
            {
                var last = symbolViews.LastOrDefault();
                if (last != null)
                {
                    last.Active = true;
                }
                else
                {
                    SelectedHistoricalSymbol = null;
                }
            }
        }

        private void SymbolView_Selected(ViewController sender, HistoricalSymbol arg)
        {
            // The setter runs first, and then every other item is deactivated. The clicked item is
            // left as the only active one.
            SelectedHistoricalSymbol = arg;

            foreach (var controller in symbolViews)
            {
                if (controller != sender)
                {
                    controller.Active = false;
                }
            }
        }

        /// <summary>
        /// Opens the symbol lookup plugin marked with this screen's ID and with no parameters.
        /// </summary>
        private void LinkButton_Click(object sender, EventArgs e) =>
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.SymbolLookupPluginName(),
                    Marker = ID
                });

        private void ButtonUpdateStatistics_Click(object sender, EventArgs e)
        {
            // Without a selection there is nothing to pass to the lookup plugin, so the click does
            // nothing.
            if (SelectedHistoricalSymbol == null)
            {
                return;
            }

            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.SymbolLookupPluginName(),
                    Marker = ID,
                    Parameters = new PluginParameters()
                        .Add(StringTable.MainParameterKey(), SelectedHistoricalSymbol)
                });
        }

        private void MenuButton_Click(object sender, EventArgs e)
        {
            // The menu is moved to the current mouse position on each click, so it opens next to
            // the button instead of where the mouse was during Initialize.
            contextMenu.Position = Window.Mouse.Position;
            ShowContextMenu(contextMenu);
        }

        private void btnDownloadCSV_Click(object sender, EventArgs e)
        {
            // The selection is captured here, so the callback imports into this symbol even if the
            // user selects another one while the dialog is open.
            var symbol = SelectedHistoricalSymbol;

            if (symbol == null)
            {
                return;
            }

            // Opens the history download dialog with a default aggregation of one minute on last
            // prices, a field list, two flags set to true and a title. The dialog calls back with
            // the parameters that were chosen.
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.HistoryDownloadPluginName(),
                    Marker = ID,
                    Parameters = new PluginParameters()
                        .Add(StringTable.MainParameterKey(),
                            new HistoryRequestParameters()
                            {
                                Aggregation
                                    = new HistoryAggregationTime(Period.MIN1, HistoryType.Last)
                            })
                        .Add(StringTable.FieldsKey(), new string[]
                        {
                            StringTable.FirstField(),
                            StringTable.SecondField(),
                            StringTable.ThirdField(),
                            StringTable.FourthField(),
                            StringTable.FifthField()
                        })
                        .Add(StringTable.FirstFlagKey(), true)
                        .Add(StringTable.SecondFlagKey(), true)
                        .Add(StringTable.DialogTitleKey(), TradingPlatform.BusinessLayer.loc._(
                            StringTable.ImportFromSymbolTitleKey(), null, StringTable.LocalizationGroup()))
                        .Add(StringTable.CallbackKey(), new Action
                            <HistoryRequestParameters>(parameters =>
                            {
                                // parameters.Symbol is the source that the provider reads from.
                                // The captured historical symbol is where the data is written.
                                var task
                                    = new ImportHistoryTask(
                                        new HistoryDataSymbolProvider(parameters.Symbol, parameters), symbol)
                                    {
                                        Description = string.Concat(StringTable.ImportHistoryPrefix(), FormatDescription(parameters))
                                    };

                                // The task is registered before the handler is attached and Start
                                // is called. It is listed in the detail view at once, and a state
                                // change is not missed if the task finishes quickly.
                                AddHistoryProcessingTask(symbol, task);

                                task.TaskStateChanged += Provider_TaskStateChanged;
                                task.Start();
                            }))
                });
        }

        private void ButtonDeleteHistory_Click(object sender, EventArgs e)
        {
            // The selection is captured for the confirmation step. Unlike the import dialog, this
            // one is opened with that symbol already set and the second flag set to false.
            var symbol = SelectedHistoricalSymbol;

            if (symbol == null)
            {
                return;
            }

            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.HistoryDownloadPluginName(),
                    Marker = ID,
                    Parameters = new PluginParameters()
                        .Add(StringTable.MainParameterKey(),
                            new HistoryRequestParameters()
                            {
                                Aggregation
                                    = new HistoryAggregationTime(Period.MIN1, HistoryType.Last),
                                Symbol = symbol
                            })
                        .Add(StringTable.FieldsKey(), new string[]
                        {
                            StringTable.FirstField(),
                            StringTable.SecondField(),
                            StringTable.ThirdField(),
                            StringTable.FourthField(),
                            StringTable.FifthField()
                        })
                        .Add(StringTable.SecondFlagKey(), false)
                        .Add(StringTable.DialogTitleKey(), TradingPlatform.BusinessLayer.loc._(
                            StringTable.DeleteTitleKey(), null, StringTable.LocalizationGroup()))
                        .Add(StringTable.CallbackKey(), new Action
                            <HistoryRequestParameters>(parameters => HistoryRequestParameters_DownloadingStarted(symbol, parameters)))
                });
        }

        private void ImportFromFile_Click(object sender, EventArgs e)
        {
            var symbol = SelectedHistoricalSymbol;

            if (symbol == null)
            {
                return;
            }

            // The file dialog comes first. Only after a path is chosen does the import plugin
            // open, with the path, the captured symbol and a callback.
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenFile()
                {
                    Filter = StringTable.FileFilter(),
                    callBack = path =>
                    {
                        // A null or empty path is what the file dialog returns when the user
                        // cancels, so nothing is imported.
                        if (string.IsNullOrEmpty(path))
                        {
                            return;
                        }

                        TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                            new ApplicationCommandOpenPlugin()
                            {
                                Name = StringTable.ImportFilePluginName(),
                                Parameters = new PluginParameters(StringTable.MainParameterKey(), path)
                                    .Add(StringTable.HistoricalSymbolKey(), symbol)
                                    .Add(StringTable.CallbackKey(),
                                        new Action<IHistoryDataProvider, Period, HistoryType>(
                                            (dataProvider, period, direction) => ImportFromProvider(symbol, dataProvider, period, direction)))
                            });
                    },
                    extensions = new List<string>()
                    {
                        StringTable.FileExtension()
                    }
                });
        }

        private void btnDownloadBinary_Click(object sender, EventArgs e)
        {
            var symbol = SelectedHistoricalSymbol;

            if (symbol == null)
            {
                return;
            }

            // Opens the download dialog for tick data on last prices. Its default window runs from
            // five to ten minutes after the current UTC time, so it lies in the future.
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(
                new ApplicationCommandOpenPlugin()
                {
                    Name = StringTable.HistoryDownloadPluginName(),
                    Marker = ID,
                    Parameters = new PluginParameters()
                        .Add(StringTable.MainParameterKey(),
                            new HistoryRequestParameters()
                            {
                                Aggregation
                                    = new HistoryAggregationTick(HistoryType.Last),
                                FromTime = DateTime.UtcNow.AddMinutes(5d),
                                ToTime = DateTime.UtcNow.AddMinutes(10d)
                            })
                        .Add(StringTable.FieldsKey(), new string[]
                        {
                            StringTable.FirstField(),
                            StringTable.SecondField(),
                            StringTable.RealtimeThirdField(),
                            StringTable.RealtimeFourthField(),
                            StringTable.RealtimeFifthField()
                        })
                        .Add(StringTable.RealtimeFlagKey(), false)
                        .Add(StringTable.ValidationKey(), new Action
                            <HistoryRequestParameters>(parameters =>
                            {
                                // The validator rejects a window that starts or ends before the
                                // platform's current UTC time. At 12:00, the default 12:05 to
                                // 12:10 passes, while a start of 11:55 throws the start-time
                                // error.
                                if (parameters.FromTime < Core.Instance.TimeUtils.DateTimeUtcNow)
                                {
                                    throw new Exception(StringTable.StartTimeError());
                                }

                                if (parameters.ToTime < Core.Instance.TimeUtils.DateTimeUtcNow)
                                {
                                    throw new Exception(StringTable.EndTimeError());
                                }
                            }))
                        .Add(StringTable.DialogTitleKey(), TradingPlatform.BusinessLayer.loc._(
                            StringTable.RealtimeImportKey(), null, StringTable.LocalizationGroup()))
                        .Add(StringTable.CallbackKey(), new Action
                            <HistoryRequestParameters>(parameters =>
                            {
                                // The realtime provider gets only the dialog parameters, and the
                                // task writes into the captured symbol.
                                var task
                                    = new ImportHistoryTask(
                                        new HistoryDataSymbolProviderRealtime(parameters), symbol)
                                    {
                                        Description = string.Concat(StringTable.RealtimeImportPrefix(), FormatDescription(parameters))
                                    };

                                AddHistoryProcessingTask(symbol, task);

                                task.TaskStateChanged += Provider_TaskStateChanged;
                                task.Start();
                            }))
                });
        }

        /// <summary>
        /// Builds a task description from the symbol, its connection name, the aggregation, and
        /// both bounds converted to the selected time zone and formatted in the current UI culture.
        /// parameters.Symbol must not be null, because its Connection is read.
        /// </summary>
        private static string FormatDescription(HistoryRequestParameters parameters) =>
            $"{parameters.Symbol}" +
            $"{StringTable.OnText()}" +
            $"{parameters.Symbol.Connection.Name}" +
            $"{StringTable.ForText()}" +
            $"{parameters.Aggregation}" +
            $"{StringTable.FromText()}" +
            $"{parameters.FromTime.ToSelectedTimeZone().ToString(CultureInfo.CurrentUICulture)}" +
            $"{StringTable.RangeSeparator()}" +
            $"{parameters.ToTime.ToSelectedTimeZone().ToString(CultureInfo.CurrentUICulture)}";

        private void ImportFromProvider(
            HistoricalSymbol symbol,
            IHistoryDataProvider dataProvider,
            Period period,
            HistoryType direction)
        {
            // The symbol is the one selected when the file was picked, not the selection at the
            // moment the import starts.
            var task
                = new ImportHistoryTask(dataProvider, symbol)
                {
                    Description = StringTable.ImportingDescription()
                };

            AddHistoryProcessingTask(symbol, task);

            task.TaskStateChanged += ImportTask_TaskStateChanged;
            task.Start();
        }

        private void mihHistoryReload_Action(NativeMenuItem sender)
        {
            // The selected rows are read before the confirmation dialog opens. A Yes therefore
            // acts on the rows selected when the menu was used, even if the table has reloaded
            // since.
            var selectedItems = table.SelectedItems;

            if (!selectedItems.Any())
            {
                return;
            }

            // The task is built for the selected symbol, whose statistics are the rows now in the
            // table.
            var symbol = SelectedHistoricalSymbol;
            if (symbol == null)
            {
                return;
            }

            var messageBox
                = new MessageBoxParameters()
                {
                    Message = TradingPlatform.BusinessLayer.loc._(
                        StringTable.ReloadConfirmKey(), null, StringTable.LocalizationGroup()),
                    Buttons = MessageBoxButton.YesNo,
                    Callback = result =>
                    {
                        if (result != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // Each row becomes its own task with that row's aggregation and interval.
                        // The try block is inside the loop, so a row whose task fails to build is
                        // logged and the other rows still start.
                        foreach (HistoryDescriptionItem item in selectedItems)
                        {
                            try
                            {
                                var task
                                    = new HistoryRangeTask(
                                        symbol, item.Aggregation, item.Interval);

                                AddHistoryProcessingTask(symbol, task);

                                task.TaskStateChanged
                                    += Provider_TaskStateChanged;
                                task.Start();
                            }
                            catch (Exception ex)
                            {
                                Core.Instance.Loggers.Log(ex);
                            }
                        }
                    }
                };

            TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.ShowMessageBox(
                messageBox, StringTable.MessageBoxTitle());
        }

        private void AddHistoryProcessingTask(HistoricalSymbol symbol, IHistoryProcessingTask task)
        {
            // Task lists are created the first time a symbol gets a task and are stored in the
            // dictionary shared by all screens. Tasks are appended to the list and never checked
            // for duplicates.
            if (!HistoricalSymbolViewController.HistoryTasks.TryGetValue(symbol.Id, out var taskList))
            {
                taskList = new List<IHistoryProcessingTask>();
                HistoricalSymbolViewController.HistoryTasks[symbol.Id] = taskList;
            }

            taskList.Add(task);
            // The detail view is repopulated so it shows the task that was just added.
            symbolView.Populate();
        }

        private void UpdatePanels()
        {
            // The choice depends only on whether the sidebar has items. The symbols panel and the
            // table are shown together, or the empty panel and hint are shown instead.
            if (symbolViews.Any())
            {
                Window.Browser.UpdateHtml(StringTable.SymbolsPanelId(), HtmlAction.SetAction, StringTable.VisibleClass());
                Window.Browser.UpdateHtml(StringTable.EmptyPanelId(), HtmlAction.SetAction, StringTable.HiddenClass());
                Window.Browser.UpdateHtml(StringTable.EmptyHintId(), HtmlAction.SetAction, StringTable.HiddenClass());
                Window.Browser.UpdateHtml(StringTable.TableHeaderId(), HtmlAction.SetReadOnly,
                    StringTable.TableHeaderValue());
                tableControl.Visible = true;
            }
            else
            {
                Window.Browser.UpdateHtml(StringTable.SymbolsPanelId(), HtmlAction.SetAction, StringTable.HiddenClass());
                Window.Browser.UpdateHtml(StringTable.EmptyPanelId(), HtmlAction.SetAction, StringTable.VisibleClass());

                Window.Browser.UpdateHtml(StringTable.EmptyHintId(), HtmlAction.SetAction, StringTable.VisibleClass());
                Window.Browser.UpdateHtml(StringTable.TableHeaderId(), HtmlAction.SetEnabled,
                    StringTable.TableHeaderValue());
                tableControl.Visible = false;
            }
        }

        private void MenuItemLoad_Action(NativeMenuItem sender)
        {
            // Menu actions reuse the click handlers and pass a null sender, which none of the
            // handlers reads.
            ImportFromFile_Click(null, EventArgs.Empty);
        }

        private void MenuItemSearchSymbol_Action(NativeMenuItem sender)
        {
            btnDownloadCSV_Click(null, EventArgs.Empty);
        }

        private void mihHistorySave_Action(NativeMenuItem sender)
        {
            btnDownloadBinary_Click(null, EventArgs.Empty);
        }

        private void mihDelete_Action(NativeMenuItem sender)
        {
            ButtonDeleteHistory_Click(null, EventArgs.Empty);
        }

        private void HistoryRequestParameters_DownloadingStarted(
             HistoricalSymbol symbol,
             HistoryRequestParameters parameters)
        {
            // This runs after the range dialog is confirmed, for the symbol selected when it was
            // opened. The range is deleted only after a second confirmation from the user.
            var messageBox = new MessageBoxParameters()
            {
                Message = TradingPlatform.BusinessLayer.loc._(
                    StringTable.DeleteConfirmKey(), null, StringTable.LocalizationGroup()),
                Buttons = MessageBoxButton.YesNo,
                Callback = result =>
                {
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }

                    try
                    {
                        // The range runs from the dialog's from time to its to time, with the
                        // aggregation chosen in the dialog, for the symbol captured when the
                        // dialog was opened.
                        var task = new HistoryRangeTask(symbol, parameters.Aggregation,
                            new Interval<DateTime>(parameters.FromTime, parameters.ToTime));

                        AddHistoryProcessingTask(symbol, task);

                        task.TaskStateChanged += Provider_TaskStateChanged;
                        task.Start();
                    }
                    catch (Exception ex)
                    {
                        Core.Instance.Loggers.Log(ex);
                    }
                },
            };

            TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.ShowMessageBox(
                messageBox, StringTable.DeleteMessageBoxTitle());
        }

        private void Provider_TaskStateChanged(HistoryTaskStateEnum state)
        {
            // Statistics are reloaded only when a task completes or is cancelled, and other states
            // are ignored. The reload follows the current selection, which may not be the symbol
            // the task worked on.
            if (state == HistoryTaskStateEnum.Completed
                || state == HistoryTaskStateEnum.Cancelled)
            {
                PopulateStatistics();
            }
        }

        private void ImportTask_TaskStateChanged(HistoryTaskStateEnum state)
        {
            // Handles import tasks started from a file provider and reloads the statistics on the
            // same two states as Provider_TaskStateChanged.
            if (state == HistoryTaskStateEnum.Completed
                || state == HistoryTaskStateEnum.Cancelled)
            {
                PopulateStatistics();
            }
        }

        private void ConfigureOpenedPlugin(IPlugin plugin)
        {
            // A plugin that takes an account gets the selected symbol's default account, or null
            // when nothing is selected. A plugin that takes a symbol gets the selection itself.
            if (plugin is ICurrentAccount currentAccount)
            {
                currentAccount.CurrentAccount = SelectedHistoricalSymbol?.GetDefaultAccount(null);
            }

            if (plugin is ICurrentSymbol currentSymbol)
            {
                currentSymbol.CurrentSymbol = SelectedHistoricalSymbol;
            }
        }
        #endregion
    }
}
