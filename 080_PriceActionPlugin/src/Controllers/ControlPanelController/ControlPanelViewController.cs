using PriceActionPlugin.Controllers.PatternViewControler;
using PriceActionPlugin.Patterns;
using PriceActionPlugin.PivotZones;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using System;
using System.Drawing;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace PriceActionPlugin.Controllers.ControlPanelController
{
    /// <summary>
    /// Stores all elements of the Control plugin. There are methods for settings elements and changing settings.
    /// <seealso cref="TradingPlatform.PresentationLayer.Plugins.ViewControllers.ViewController" />
    /// </summary>

    class ControlPanelViewController : ViewController
    {
        private ButtonViewController RunButton;
        private ButtonViewController StopButton;
        private ButtonViewController AddInstrumentsButton;
        private ButtonViewController AddPatternButton;
        private ButtonViewController CollapseButton;
        private LabelViewController InstrumentCountLabel;
        private LabelViewController PatternCountLabel;
        private PriceActionOrderManager priceActionOrderManager;
        private Table table;
        private List<HistoryItemSymbol> symbols = new List<HistoryItemSymbol>();
        private List<PatternViewController> patterns = new List<PatternViewController>();
        private HistoryItemSymbol tempEditItem = null;

        /// <summary>
        /// Occurs when the search is started or stopped.
        /// </summary>
        public event Action<bool> IsWorkingChanged;

        private bool isCollapsed = false;

        /// <summary>
        /// Occurs when the collapsed state was changed.
        /// </summary>
        public event Action<bool> IsCollapsedChanged;

        /// <summary>
        /// Gets or sets a value indicating whether the input table is collapsed.
        /// </summary>
        /// <value><c>true</c> if collapsed; otherwise, <c>false</c>.</value>
        private bool IsCollapsed
        {
            get
            {
                return isCollapsed;
            }
            set
            {
                isCollapsed = value;
                // Listeners are notified before the HTML is updated, so they see the new value
                // while the page still shows the old state.
                IsCollapsedChanged(isCollapsed);
                // The input table is hidden when collapsed and shown otherwise; the two label
                // texts below are swapped so that exactly one of them is visible at a time.
                this.BindedObject.UpdateHtml(loc.IsCollapsed, isCollapsed
                    ? HtmlAction.Hide
                    : HtmlAction.Show, loc.InputTable);
                if (isCollapsed)
                {
                    this.BindedObject.UpdateHtml(loc.IsCollapsedId, HtmlAction.Hide, loc.IsCollapsedText);
                    this.BindedObject.UpdateHtml(loc.IsCollapsedId, HtmlAction.Show, loc.IsNotCollapsedText);
                }
                else
                {
                    this.BindedObject.UpdateHtml(loc.IsCollapsedId, HtmlAction.Show, loc.IsCollapsedText);
                    this.BindedObject.UpdateHtml(loc.IsCollapsedId, HtmlAction.Hide, loc.IsNotCollapsedText);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlPanelViewController"/> class.
        /// </summary>
        /// <param name="bindedObject">The binded object.</param>
        /// <param name="table">The table with found patterns.</param>
        public ControlPanelViewController(IHtmlBindable bindedObject, Table table) : base(bindedObject, string.Empty)
        {
            this.AddInstrumentsButton = new ButtonViewController(this.BindedObject, loc.AddInstruments);
            this.AddPatternButton = new ButtonViewController(this.BindedObject, loc.AddPattern);
            this.RunButton = new ButtonViewController(this.BindedObject, loc.Run);
            this.StopButton = new ButtonViewController(this.BindedObject, loc.Stop);
            this.InstrumentCountLabel = new LabelViewController(this.BindedObject, loc.Instruments);
            this.priceActionOrderManager = new PriceActionOrderManager(this.BindedObject);
            this.CollapseButton = new ButtonViewController(this.BindedObject, loc.Collapse);
            this.PatternCountLabel = new LabelViewController(this.BindedObject, loc.Patterns);
            this.table = table;
            table.AfterEditItem += SetCheckbox;
            table.MouseDown += Table_MouseDown;
            table.ContextMenuItems.Add(new NativeMenuItem()
            {
                Text = loc._(loc.CancelOrder, null, loc.Error),
                Action = OpenOrderMenu_Callback
            });
            // Empty handler so IsCollapsedChanged is never null; the IsCollapsed setter invokes it
            // directly without a null check.
            IsCollapsedChanged += (collapsed) => { };
        }

        /// <summary>
        /// Calls after <see cref="ViewController.Initialize" /> completed. For more information, see <see cref="ViewController.OnInitialize()" />.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.AddInstrumentsButton.Initialize();
            this.AddPatternButton.Initialize();
            this.RunButton.Initialize();
            this.StopButton.Initialize();
            this.InstrumentCountLabel.Initialize();
            this.InstrumentCountLabel.Text = loc.InstrumentsText;
            priceActionOrderManager.Initialize();
            this.CollapseButton.Initialize();
            this.PatternCountLabel.Initialize();
            this.PatternCountLabel.Text = string.Empty;
            updateControlsState();
            // Empty handler so IsWorkingChanged is never null; Run_Click and
            // PriceActionOrderManager_Stopped invoke it directly. It is attached in OnInitialize,
            // so raising it before initialization would throw.
            IsWorkingChanged += (isWorking) => { };
        }

        /// <summary>
        /// Calls after <see cref="ViewController.Populate" /> completed. For more information, see <see cref="ViewController.OnPopulate()" />.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.AddInstrumentsButton.Populate();
            this.AddPatternButton.Populate();
            this.RunButton.Populate();
            this.StopButton.Populate();
            this.InstrumentCountLabel.Populate();
            this.priceActionOrderManager.Populate();
            this.CollapseButton.Populate();
            this.PatternCountLabel.Populate();
        }

        /// <summary>
        /// Subscribes to all public events. For more information, see <see cref="TradingPlatform.BusinessLayer.SubscriptionViewStore.SubscribeEvents" />.
        /// </summary>
        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.AddInstrumentsButton.Click += AddInstruments_Click;
            this.AddPatternButton.Click += AddNewPattern;
            this.RunButton.Click += Run_Click;
            this.StopButton.Click += Stop_Click;
            priceActionOrderManager.PatternFound += PatternChangedCallback;
            priceActionOrderManager.Stopped += PriceActionOrderManager_Stopped;
            this.CollapseButton.Click += CollapseButton_Click;
            this.BindedObject.AddEventHandler(loc.CollapseMethodName, loc.CollapseId, OpenContextMenu, false, loc.CollapseJscript);
        }

        /// <summary>
        /// Removes all subscribers. For more information, see <see cref="ViewController.UnsubscribeEvents" />.
        /// </summary>
        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.AddInstrumentsButton.Click -= AddInstruments_Click;
            this.AddPatternButton.Click -= AddNewPattern;
            this.RunButton.Click -= Run_Click;
            this.StopButton.Click -= Stop_Click;
            priceActionOrderManager.PatternFound -= PatternChangedCallback;
            priceActionOrderManager.Stopped -= PriceActionOrderManager_Stopped;
            this.CollapseButton.Click -= CollapseButton_Click;
            this.BindedObject.RemoveEventHandler(loc.CollapseMethodName, loc.CollapseId, OpenContextMenu);
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public override void Dispose()
        {
            this.AddInstrumentsButton.Dispose();
            this.AddPatternButton.Dispose();
            this.RunButton.Dispose();
            this.StopButton.Dispose();
            this.InstrumentCountLabel.Dispose();
            this.priceActionOrderManager.Dispose();
            this.CollapseButton.Dispose();
            // Each instrument and pattern is unsubscribed before it is disposed, so a disposed
            // item no longer calls back into this controller.
            foreach (var item in this.symbols)
            {
                UnsubscribeSymbol(item);
                item.Dispose();
            }
            foreach (var item in this.patterns)
            {
                UnsubscribePattern(item);
                item.Dispose();
            }
            // Base disposal runs last, after every child this controller created has been
            // released.
            base.Dispose();
        }

        /// <summary>
        /// Opens the context menu with the commands for the instruments.
        /// </summary>
        /// <param name="methodName">javascript call function name.</param>
        /// <param name="e">object value passed with call method.</param>
        private void OpenContextMenu(string methodName, object e)
        {
            var menu = new NativeContextMenu()
            {
                MenuType = ContextMenuType.None,
                Items = new List<NativeMenuItem>
                {
                    new NativeMenuItem() {Text = loc.RemoveAllRows, Enabled = tempEditItem != null, Action = RemoveSelected_Callback},
                    new NativeMenuSeparator(),
                    new NativeMenuItem() {Text = loc.Setup, Action = RemoveAll_Callback}
                }
            };
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = loc.PriceActionContextMenu,
                Parameters = new PluginParameters(loc.Pattern, menu).Add(loc.Position, menu.Position)
            });
        }

        /// <summary>
        /// Opens the setup of the pattern and refreshes its view after the change.
        /// </summary>
        /// <param name="patternViewController">The pattern view controller.</param>
        /// <param name="bounds">The bounds of the pattern view.</param>
        private void PatternViewController_SettingsRequested(PatternViewController patternViewController, Rectangle bounds)
        {
            // Edits the existing pattern in place; the callback only repopulates its view, so the
            // duplicate check in AddPattern is not applied to edits.
            OpenNewPattern(patternViewController.pattern, (pattern) => patternViewController.Populate(), new Point(bounds.X, bounds.Y + bounds.Height));
        }

        /// <summary>
        /// Adds the new pattern.
        /// </summary>
        private void AddNewPattern(object sender, EventArgs e)
        {
            var bounds = this.AddPatternButton.Bounds;
            // A null pattern opens the setup for a new pattern; the result goes through AddPattern
            // and its duplicate check.
            OpenNewPattern(null, (arg1) => AddPattern(arg1), new Point(bounds.X, bounds.Y + bounds.Height));
        }

        /// <summary>
        /// Starts the search.
        /// <para>
        /// Removes all rows from table which have unchecked checkbox
        /// </para>
        /// </summary>
        private void Run_Click(object sender, EventArgs e)
        {
            // Iterates over a copy, because rows are removed from RowsArray inside the loop and
            // changing the list being enumerated would throw.
            foreach (var row in this.table.RowsArray.ToList())
            {
                // Column 0 holds the keep checkbox as a bool; the cast throws if that cell holds
                // anything else. Only unchecked rows are dropped, so kept matches survive a new
                // search.
                if (!(bool)row.cells[0].Value)
                {
                    this.table.RowsArray.Remove(row);
                    row.Dispose();
                }
            }
            // One full refresh after all removals, instead of one refresh per removed row.
            this.table.UpdateAllItems(false, null);
            // Passes snapshots of the current instruments and patterns, so adding or removing
            // items later does not change the running search's input lists.
            priceActionOrderManager.UpdateOrdersList(symbols.Select(x => x.instrument).ToList(), patterns.Select(x => x.pattern).ToList());
            // Must run after UpdateOrdersList, so IsWorking already reflects the started search
            // when the buttons are enabled or disabled.
            updateControlsState();
            updatePatternCount();
            // Raised last, after the controls already show the working state.
            IsWorkingChanged(true);
        }

        /// <summary>
        /// Asks whether the search should be stopped.
        /// </summary>
        private void Stop_Click(object sender, EventArgs e)
        {
            var messageBoxParameters = new MessageBoxParameters()
            {
                Message = loc._(loc.CancelOrders, null, loc.Error),
                Buttons = MessageBoxButton.YesNo,
                Callback = resolveDialogOfOrderedCancerRequest
            };
            // The search is cancelled only from the dialog callback, and only on Yes; closing the
            // dialog or choosing No leaves it running.
            Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
        }

        /// <summary>
        /// Opens the selection of the instruments.
        /// </summary>
        private void AddInstruments_Click(object sender, EventArgs e)
        {
            Point position;
            var bounds = this.AddInstrumentsButton.Bounds;
            position = new Point(bounds.X, bounds.Y + bounds.Height);
            var parameters = new PluginParameters()
                .Add(loc.Callback, new Action<IList<Symbol>>(AddInstruments_Click))
                .Add(loc.Position, position)
                .Add(loc.SelectionMode, SelectionMode.Multiple);
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = loc.HistorySymbolSelect,
                Parameters = parameters
            });
        }

        /// <summary>
        /// Adds the selected instruments.
        /// </summary>
        private void AddInstruments_Click(IList<Symbol> symbols)
        {
            // Each selected symbol becomes a new item even if the same symbol was added before;
            // duplicates are not filtered here.
            foreach (var symbol in symbols)
            {
                var instrument = new HistoryItemSymbol(this.BindedObject, symbol);
                instrument.Initialize();
                instrument.Populate();
                // Events are subscribed before the item is stored, so RemoveSymbol can unsubscribe
                // anything that appears in the list.
                AddSymbol(instrument);
                this.symbols.Add(instrument);
            }
            updateInstrumentsCount();
            updateControlsState();
        }

        /// <summary>
        /// Creates a new pattern view if the same pattern was not added yet.
        /// </summary>
        private void AddPattern(AbstractPattern abstractPattern)
        {
            // A duplicate pattern, meaning the same type with equal settings, is silently ignored:
            // no view is created and the callback has no other effect.
            if (IsPatternApproved(abstractPattern) == true)
            {
                var newPattern = new PatternViewController(this.BindedObject, abstractPattern);
                newPattern.Initialize();
                newPattern.Populate();
                AddPattern(newPattern);
                this.patterns.Add(newPattern);
                updateControlsState();
            }
        }

        /// <summary>
        /// Subscribes to pattern events.
        /// </summary>
        /// <param name="patternViewController">The pattern view controller.</param>
        private void AddPattern(PatternViewController patternViewController)
        {
            patternViewController.OnRemoveRequested += RemovePattern;
            patternViewController.OnSettingsRequested += PatternViewController_SettingsRequested;
        }

        /// <summary>
        /// Determines whether the specified <see cref="AbstractPattern"/> is approved.
        /// </summary>
        /// <param name="abstractPattern">The <see cref="AbstractPattern" />.</param>
        /// <returns><c>true</c> if the specified pattern approved; otherwise, <c>false</c>.</returns>
        private bool IsPatternApproved(AbstractPattern abstractPattern)
        {
            // With no patterns added yet, any pattern is accepted.
            if (this.patterns.Any() == false)
            {
                return true;
            }
            foreach (var patternV in this.patterns)
            {

                // The loop returns on the first existing pattern it checks. A differing type, or
                // any differing setting value, accepts the new pattern even if a later entry would
                // be an exact duplicate.
                if (abstractPattern.PatternType == patternV.pattern.PatternType)
                {
                    // Settings are compared by index, which assumes patterns of the same type have
                    // the same number of settings in the same order; the new pattern having fewer
                    // settings would throw.
                    for (int i = 0; i < patternV.pattern.Settings.Count; i++)
                        if (patternV.pattern.Settings[i].Value.Equals(abstractPattern.Settings[i].Value) == false)
                        {
                            return true;
                        }
                }
                else return true;
            }
            // Reached only when the first existing pattern has the same type and every setting
            // equal.
            return false;
        }

        /// <summary>
        /// Removes the pattern.
        /// </summary>
        /// <param name="patternViewController">The pattern view controller.</param>
        private void RemovePattern(PatternViewController patternViewController)
        {
            UnsubscribePattern(patternViewController);
            // The view is only unsubscribed and dropped from the list here; it is not disposed in
            // this method.
            this.patterns.Remove(patternViewController);
            updateControlsState();
        }

        /// <summary>
        /// Removes subscribtions from pattern events.
        /// </summary>
        /// <param name="patternViewController">The pattern view controller.</param>
        private void UnsubscribePattern(PatternViewController patternViewController)
        {
            patternViewController.OnRemoveRequested -= RemovePattern;
            patternViewController.OnSettingsRequested -= PatternViewController_SettingsRequested;
        }

        /// <summary>
        /// Changes state of the buttons and windows.
        /// </summary>
        private void updateControlsState()
        {
            // Run needs at least one pattern and one instrument; the tooltip explains this
            // whenever either list is empty.
            bool areTheyAny = this.patterns.Any() && this.symbols.Any();
            this.RunButton.Enabled = !this.priceActionOrderManager.IsWorking && areTheyAny;
            this.RunButton.Tooltip = areTheyAny ? string.Empty : loc._(loc.RunButtonTooltip, null, loc.Error);
            this.AddPatternButton.Enabled = !this.priceActionOrderManager.IsWorking;
            this.AddInstrumentsButton.Enabled = !this.priceActionOrderManager.IsWorking;
            this.StopButton.Enabled = this.priceActionOrderManager.IsWorking;
            foreach (var item in this.patterns)
            {
                // Pattern and instrument items are locked while a search runs, so the inputs
                // cannot change under it.
                item.Enabled = !this.priceActionOrderManager.IsWorking;
            }
            foreach (var item in this.symbols)
            {
                item.Enabled = !this.priceActionOrderManager.IsWorking;
            }
            // The row counter and the help text show the same state: Hide while working, Show
            // otherwise.
            this.BindedObject.UpdateHtml(loc.RowCounter, HtmlAction.Text, priceActionOrderManager.IsWorking
                ? loc.Hide
                : loc.Show);
            this.BindedObject.UpdateHtml(loc.Help, HtmlAction.Text, priceActionOrderManager.IsWorking
                ? loc.Hide
                : loc.Show);
        }

        /// <summary>
        /// Updates the pattern counter.
        /// </summary>
        private void updatePatternCount()
        {
            // Counts all table rows, including the kept rows left over from earlier searches.
            this.PatternCountLabel.Text = table.RowsArray.Count.ToString();
        }

        /// <summary>
        /// Updates the instruments counter.
        /// </summary>
        private void updateInstrumentsCount()
        {
            this.InstrumentCountLabel.Text = symbols.Count.ToString();
        }

        private void RemoveSelected_Callback(NativeMenuItem arg1)
        {
            // The menu item that calls this is enabled only when tempEditItem is set, and that
            // check happens when the menu opens. tempEditItem is not cleared here.
            tempEditItem.Remove();
            updateControlsState();
        }

        private void RemoveAll_Callback(NativeMenuItem arg1)
        {
            // Iterates over a copy, because Remove can raise OnRemoveRequested, and RemoveSymbol
            // then changes the symbols list.
            symbols.ToList().ForEach((item) => item.Remove());
            updateControlsState();
        }

        private void resolveDialogOfOrderedCancerRequest(MessageBoxResult arg1)
        {
            if (arg1 == MessageBoxResult.Yes)
            {
                priceActionOrderManager.CancelOrders();
            }
        }

        private void Table_MouseDown(object arg1, NativeMouseEventArgs arg2)
        {
            // Opens the trading panel only on a left double click when at least one row is
            // selected.
            if (arg2.Clicks >= 2
                && this.table.SelectedItems.Any()
                && arg2.Button == NativeMouseButtons.Left)
            {
                OpenOrderDocument();
            }
        }

        private void OpenOrderMenu_Callback(NativeMenuItem arg)
        {
            if (this.table.SelectedItems.Any())
                OpenOrderDocument();
        }

        private void OpenOrderDocument()
        {
            // Only the first selected row is used when several are selected. Callers check that a
            // row is selected before calling this.
            PatternResult pattern = this.table.GetSelectedItems<PatternResult>(null).First();
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Marker = loc.TradingMarker,
                Name = loc.PromtTradingPanel,
                Parameters = new PluginParameters()
                    .Add(loc.Pattern, pattern.period)
                    .Add(loc.Instrument, pattern.Instrument)
            });
        }

        #region Pattern inputs

        /// <summary>
        /// Opens a new pattern setup menu.
        /// </summary>
        /// <param name="arg">The <see cref="AbstractPattern"/>.</param>
        /// <param name="callback">Called with the configured pattern.</param>
        /// <param name="position">The position of the menu.</param>
        private void OpenNewPattern(AbstractPattern arg, Action<AbstractPattern> callback, Point position)
        {
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = loc.PatternSetup,
                Marker = loc.TradingMarker,
                Parameters = new PluginParameters()
                .Add(loc.Callback, callback)
                .Add(loc.Pattern, arg)
                .Add(loc.Position, position)
            });
        }

        #endregion Pattern inputs

        #region Symbol inputs

        /// <summary>
        /// Adds the symbol.
        /// </summary>
        /// <param name="historyItemSymbol">The history item symbol.</param>
        private void AddSymbol(HistoryItemSymbol historyItemSymbol)
        {
            historyItemSymbol.OnChecked += HistoryItemSymbol_Checked;
            historyItemSymbol.OnSelected += HistoryItemSymbol_Selected;
            historyItemSymbol.OnRemoveRequested += RemoveSymbol;
        }

        /// <summary>
        /// Removes subscribtions from symbol events.
        /// </summary>
        /// <param name="historyItemSymbol">The history item symbol.</param>
        private void UnsubscribeSymbol(HistoryItemSymbol historyItemSymbol)
        {
            historyItemSymbol.OnChecked -= HistoryItemSymbol_Checked;
            historyItemSymbol.OnSelected -= HistoryItemSymbol_Selected;
            historyItemSymbol.OnRemoveRequested -= RemoveSymbol;
        }

        /// <summary>
        /// Removes the symbol.
        /// </summary>
        /// <param name="historyItemSymbol">The history item symbol.</param>
        private void RemoveSymbol(HistoryItemSymbol historyItemSymbol)
        {
            UnsubscribeSymbol(historyItemSymbol);
            this.symbols.Remove(historyItemSymbol);
            updateControlsState();
            updateInstrumentsCount();
        }

        /// <summary>
        /// Mange the symbols menu item on select.
        /// </summary>
        /// <param name="historyItemSymbol">The history item symbol.</param>
        private void HistoryItemSymbol_Selected(HistoryItemSymbol historyItemSymbol)
        {
            // Remembers the last selected instrument so the context menu can act on it. Checking
            // an instrument clears it and disables that menu item.
            this.tempEditItem = historyItemSymbol;
        }

        /// <summary>
        /// Resets the symbols menu item on select.
        /// </summary>
        /// <param name="historyItemSymbol">The history item symbol.</param>
        private void HistoryItemSymbol_Checked(HistoryItemSymbol historyItemSymbol)
        {
            this.tempEditItem = null;
        }

        /// <summary>
        /// Sets the checkbox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="tableItem">The table item.</param>
        /// <param name="column">The column index.</param>
        /// <param name="value">The value.</param>
        /// <param name="count">The count.</param>
        private void SetCheckbox(object sender, TableItem tableItem, int column, object value, int count)
        {
            // Only edits in column 0, the checkbox, update Keep. Every edit redraws the row from
            // the item afterwards.
            if (column == 0)
            {
                ((QuaryTableRow)tableItem).Keep = (bool)value;
            }
            ((QuaryTableRow)tableItem).QuickTableRow.FillRowByItem(tableItem);
        }
        #endregion Symbol inputs

        private void CollapseButton_Click(object sender, EventArgs e)
        {
            // Goes through the property so the event and the HTML updates run; assigning the field
            // directly would skip them.
            IsCollapsed = !isCollapsed;
        }

        #region Pattern manage

        private void PatternChangedCallback(object sender, PatternResult e)
        {
            // New matches start unkept, so the next Run removes them unless the user checks them.
            table.AddItem(new QuaryTableRow(e) { Keep = false });

            // Re-applies checkbox editing to every row, not only the new one, so all column 0
            // cells stay editable after each added match.
            foreach (TableRow row in this.table.RowsArray)
            {
                TableCell cell = row.cells[0];
                cell.ReadOnly = false;
                cell.QuickTableEditingInfo = new TableEditingInfo()
                {
                    ControlType = ControlType.CheckBox
                };
            }
            updatePatternCount();
        }

        private void PriceActionOrderManager_Stopped(object sender, EventArgs e)
        {
            // Refreshes the controls first, so the buttons are re-enabled before listeners are
            // told that the search stopped.
            updateControlsState();
            IsWorkingChanged(false);
        }

        #endregion Pattern manage
    }
}
