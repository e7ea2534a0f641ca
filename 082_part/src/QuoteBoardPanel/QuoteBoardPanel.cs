/*
 * Shows a board of quote cells in a browser-backed plugin window. The view model's manager owns
 * the cells and its viewer turns them into views, which this class pushes into the page as script
 * through UpdateHtml. A local list of cell settings follows the manager through its added, removed
 * and updated events, and the Settings property saves and restores that list. FlushUpdates is
 * handed to the update frequency setter as its action, the setter is ticked from OnAsyncTimer, and
 * it is stopped and started around removals, clears and population. Initialize must run before
 * Populate, Settings or any handler, because all of them use the view model and controls it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using QBoardCellView = QuoteBoardPanel.Models.BoardCache;

namespace QuoteBoardPanel
{
    /// <summary>
    /// Sealed plugin class; all of the panel's state lives in the fields below, and the view model
    /// created in Initialize owns the cells themselves.
    /// </summary>
    public sealed class QuoteBoardPanel : Plugin
    {
        private const string SettingsKey = "QBoardCellSettingScreen";
        /// <summary>
        /// Passed to the update frequency setter when it is built; this is the only use of this
        /// constant in the class.
        /// </summary>
        private const int MaxUpdatesPerCell = 1;

        /// <summary>
        /// Holds the terminal settings that the value formatter is built with and that
        /// UpdateSettings refreshes; it is also handed to the binding manager.
        /// </summary>
        private QBoardPanelState _state;
        private QBoardPanelViewModel _viewModel;
        private UpdateFrequencySetter _updateFrequencySetter;

        private ButtonViewController _applyButton;
        private ButtonViewController _settingsButton;
        private ButtonViewController _helpButton;
        private DropDownViewController _instrumentDayRangeCtrl;
        private QBoardPeriod _panelPeriod;
        /// <summary>
        /// Settings form of the board's cells. OnCellAdded, OnCellRemoved and OnCellUpdated keep it
        /// in step with the manager, the Settings setter appends restored cells to it, and Populate
        /// re-creates cells from it when no symbol list is passed.
        /// </summary>
        private List<QBoardCellSetting> _settings;

        /// <summary>
        /// True only while Populate rebuilds the board, so removal events raised while the view
        /// model is cleared do not erase entries from _settings that the rebuild still reads.
        /// </summary>
        private bool _isInternalSetting;
        private bool _isToolbarShown = true;

        /// <summary>
        /// Static, so the value is shared by every instance of this panel: changing it in one panel
        /// changes close confirmation for all of them.
        /// </summary>
        private static bool ShowConfirmationOnClosePanel { get; set; }

        public override bool UseCloseConfirmation
        {
            get => ShowConfirmationOnClosePanel;
            set => ShowConfirmationOnClosePanel = value;
        }

        /// <summary>
        /// Describes the plugin to the host: a panel window without a full-screen button, with
        /// settings allowed and a custom property marking it as persistable.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = RuntimeInfo.PluginName,
                Title = loc.key(RuntimeInfo.Title),
                Group = PluginGroup.Indicators,
                ShortName = RuntimeInfo.ShortName,
                SortIndex = 35,
                AllowSettings = true,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    AllowFullScreenButton = false
                },
                CustomProperties = new Dictionary<string, object>
                {
                    { RuntimeInfo.Persistable, true }
                }
            };
        }

        /// <summary>
        /// Order matters here: the view model must exist before the title, the controls and the
        /// subscriptions that use it, and the range drop-down gets its items before its selection
        /// is set to the day period.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _panelPeriod = QBoardPeriod.Day;
            _settings = new List<QBoardCellSetting>();

            // FlushUpdates becomes the setter's action; Start is called later by Populate,
            // RemoveCell and OnCellSettingApplied, not here.
            _updateFrequencySetter = new UpdateFrequencySetter(MaxUpdatesPerCell);
            _updateFrequencySetter.SetUpdateAction(FlushUpdates);
            _state = new QBoardPanelState(new QBoardLoggerVm());

            _viewModel = new QBoardPanelViewModel(
                new QBoardDataProvider(),
                new QBoardValueFormatter(_state.TerminalSettings),
                new QBoardBindingManager(_state, new Font(RuntimeInfo.FontName, 12f), new Font(RuntimeInfo.FontName, 10f))
            );
            _viewModel.Init();

            CustomPluginTitle = new GraphTitleVM(_viewModel.QManager);

            // Browser events are routed to the two context-menu builders; the second handler
            // expects its event data to carry a cell ID.
            Window.Browser.AddEventHandler(RuntimeInfo.WndActivated, RuntimeInfo.JsLoadedOrViewPortChanged, ShowPanelContextMenu, true, RuntimeInfo.IsImmutable);
            Window.Browser.AddEventHandler(RuntimeInfo.WndActivated, RuntimeInfo.WindowResized, ShowCellContextMenu, true, RuntimeInfo.IsImmutable);
            Window.Browser.UpdateHtml(RuntimeInfo.TableDescription, HtmlAction.Show, RuntimeInfo.Hide);

            _applyButton = new ButtonViewController(Window.Browser, RuntimeInfo.ApplyButton);
            _applyButton.Initialize();
            _applyButton.Click += OnAddSymbolClick;

            _helpButton = new ButtonViewController(Window.Browser, RuntimeInfo.HelpButton);
            _helpButton.Initialize();
            _helpButton.Click += OnAddSymbolClick;

            _settingsButton = new ButtonViewController(Window.Browser, RuntimeInfo.SettingsButton);
            _settingsButton.Initialize();
            _settingsButton.Click += OnClearClick;

            _instrumentDayRangeCtrl = new DropDownViewController(Window.Browser, RuntimeInfo.InstrumentDayRange);
            _instrumentDayRangeCtrl.Initialize();
            _instrumentDayRangeCtrl.ValueChanged += OnRangeChanged;
            // Each menu period becomes a combo item whose value is the period object itself, which
            // OnRangeChanged casts back to QBoardPeriod.
            _instrumentDayRangeCtrl.Items = QBoardPeriod.PeriodsForMenu().Select(x => new ComboItem(x.Name, x))
                                                               .ToList();
            _instrumentDayRangeCtrl.SelectedItem = new ComboItem(_panelPeriod.Name, _panelPeriod);

            // Viewer callbacks update the page, and manager callbacks keep _settings in step.
            // Dispose detaches each one with a new delegate for the same method, which still
            // matches because delegate equality compares target and method.
            _viewModel.QViewer.Subscribe(new Action<QBoardCellView>(OnCellViewAdded));
            _viewModel.QViewer.Subscribe(new Action<Guid>(OnCellViewChanged));
            _viewModel.QViewer.Subscribe(new Action<QBoardCellView, QBoardCellStateChange>(OnCellStateChanged));
            _viewModel.QManager.SubscribeAdded(OnCellAdded);
            _viewModel.QManager.SubscribeRemoved(OnCellRemoved);
            _viewModel.QManager.SubscribeUpdated(OnCellUpdated);
        }

        /// <summary>
        /// Replaces the stored entry with a fresh snapshot of the cell, matched by ID; an update
        /// for a cell that has no entry in _settings is ignored and not added.
        /// </summary>
        private void OnCellUpdated(QBoardCell cell)
        {
            QBoardCellSetting updated = QBoardCellSetting.Create(cell);
            QBoardCellSetting qbcellsetting = _settings.Find((QBoardCellSetting x) => x.ID == updated.ID);
            if (qbcellsetting == null)
            {
                return;
            }
            // IndexOf matches by reference, so the slot replaced is exactly the entry that Find
            // returned.
            int index = _settings.IndexOf(qbcellsetting);
            _settings[index] = updated;
        }

        /// <summary>
        /// Drops every entry with the cell's ID, unless Populate is rebuilding the board.
        /// </summary>
        private void OnCellRemoved(QBoardCell cell)
        {
            if (_isInternalSetting)
            {
                return;
            }
            _settings.RemoveAll((QBoardCellSetting x) => x.ID == cell.Id);
        }

        /// <summary>
        /// Adds a snapshot of the new cell unless an equivalent entry is already listed, so cells
        /// that Populate re-creates from _settings are not appended twice.
        /// </summary>
        private void OnCellAdded(QBoardCell cell)
        {
            QBoardCellSetting added = QBoardCellSetting.Create(cell);
            if (HasSameCell(added))
            {
                return;
            }
            _settings.Add(added);
        }

        /// <summary>
        /// Two settings count as the same cell when their symbols and ranges compare equal and both
        /// symbols carry the same connection ID; the setting IDs are not compared. For example, two
        /// settings for one symbol on the day range with different Guids count as duplicates.
        /// </summary>
        private bool HasSameCell(QBoardCellSetting setting)
        {
            return _settings.Any((QBoardCellSetting x) => x.Symbol.CompareTo(setting.Symbol) == 0
                                                          && x.Range.CompareTo(setting.Range) == 0
                                                          && x.Symbol.ConnectionId == setting.Symbol?.ConnectionId);
        }

        /// <summary>
        /// Builds the panel-level menu and asks the host to open it; the last two items are
        /// disabled while the manager holds no cells.
        /// </summary>
        private void ShowPanelContextMenu(string name, object data)
        {
            NativeContextMenu nativeContextMenu = new NativeContextMenu(new NativeMenuItem[0])
            {
                Items = new List<NativeMenuItem>
                {
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxSettings, null, RuntimeInfo.SettingsMenuKey),
                        Action = new NativeMenuItemHandler(OnAddSymbolMenuItem)
                    },
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxDisplayOptions, null, RuntimeInfo.SettingsMenuKey),
                        Action = new NativeMenuItemHandler(OnToggleToolbarMenuItem)
                    },
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxApply, null, RuntimeInfo.SettingsMenuKey),
                        Enabled = !_viewModel.QManager.IsEmpty(),
                        Action = new NativeMenuItemHandler(OnClearMenuItem)
                    },
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxPanelSettings, null, RuntimeInfo.SettingsMenuKey),
                        Enabled = !_viewModel.QManager.IsEmpty(),
                        Action = new NativeMenuItemHandler(OnPanelSettingsMenuItem)
                    }
                }
            };

            // The menu is opened through a plugin command that passes the menu under the settings
            // key together with its own position.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = RuntimeInfo.CmdOpenPlugin,
                Parameters = new PluginParameters(RuntimeInfo.SettingsKey, nativeContextMenu).Add(RuntimeInfo.Position, nativeContextMenu.Position)
            });
        }

        /// <summary>
        /// Sends script built from the cell ID to the page, with the fixed prefix and suffix
        /// wrapped around the ID.
        /// </summary>
        private void OnCellViewChanged(Guid cellId)
        {
            Window.Browser.UpdateHtml(string.Empty, HtmlAction.Show, RuntimeInfo.HtmlPrefix + cellId + RuntimeInfo.JsInvokeClose);
        }

        /// <summary>
        /// Unknown IDs are ignored. The setter is stopped before the removal and started again
        /// afterwards, even when the board is left empty and the placeholder has been shown.
        /// </summary>
        private void RemoveCell(Guid cellId)
        {
            if (_viewModel.QManager.GetCell(cellId) == null)
            {
                return;
            }
            _updateFrequencySetter.Stop();
            _viewModel.QManager.Remove(cellId);
            if (_viewModel.QManager.IsEmpty())
            {
                ShowEmptyState();
            }

            _updateFrequencySetter.Start();
        }

        /// <summary>
        /// Opens the settings dialog on a snapshot of the current cell; the edited copy comes back
        /// through OnCellSettingApplied.
        /// </summary>
        private void EditCell(Guid cellId)
        {
            QBoardCell cell = _viewModel.QManager.GetCell(cellId);
            if (cell == null)
            {
                return;
            }

            QBoardCellSetting obj = QBoardCellSetting.Create(cell);
            OpenCellSettings(obj);
        }

        /// <summary>
        /// The event data must be an ExpandoObject that carries the cell ID as a string. Other
        /// data, or text that does not parse as a Guid, opens no menu.
        /// </summary>
        private void ShowCellContextMenu(string name, object data)
        {
            if (!(data is ExpandoObject expando))
            {
                return;
            }

            object rawId = ((IDictionary<string, object>)expando)[RuntimeInfo.CellId];
            if (!Guid.TryParse((string)rawId, out Guid cellId))
            {
                return;
            }

            // The item lambdas capture cellId, so each menu acts on the cell it was opened for
            // even if the board changes before an item is clicked.
            NativeContextMenu nativeContextMenu = new NativeContextMenu(new NativeMenuItem[0])
            {
                Items = new List<NativeMenuItem>
                {
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxEdit, null, RuntimeInfo.SettingsMenuKey),
                        Action = new NativeMenuItemHandler(item => EditCell(cellId))
                    },
                    new NativeMenuItem
                    {
                        Text = loc._(RuntimeInfo.CtxRemove, null, RuntimeInfo.SettingsMenuKey),
                        Action = new NativeMenuItemHandler(item => RemoveCell(cellId))
                    }
                }
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = RuntimeInfo.CmdOpenPlugin,
                Parameters = new PluginParameters(RuntimeInfo.SettingsKey, nativeContextMenu).Add(RuntimeInfo.Position, nativeContextMenu.Position)
            });
        }

        /// <summary>
        /// An Added change inserts the serialized view into the page, and an Updated change resends
        /// the view together with a flag that tells whether any of the cell's series holds a
        /// number. For other changes the flag is computed and nothing is sent.
        /// </summary>
        private void OnCellStateChanged(QBoardCellView view, QBoardCellStateChange change)
        {
            if (change == QBoardCellStateChange.Added)
            {
                Window.Browser.UpdateHtml(string.Empty, HtmlAction.Show, RuntimeInfo.HtmlWndUpdateOpen + JsonConvert.SerializeObject(view) + RuntimeInfo.JsSymbolWrapper);
            }
            // False when every value is NaN or the cell has no series; for example, values NaN and
            // 1.5 give true.
            bool hasValues = _viewModel.QManager.GetCell(view.ID).Values.Any((QBoardDataSeries x) => !double.IsNaN(x.Value));
            if (change != QBoardCellStateChange.Updated)
            {
                return;
            }
            Window.Browser.UpdateHtml(string.Empty, HtmlAction.Show,
                RuntimeInfo.HtmlLivePrefix + JsonConvert.SerializeObject(view) + RuntimeInfo.JsSymbolSeparator + JsonConvert.SerializeObject(hasValues) + RuntimeInfo.JsSymbolWrapper);
        }

        /// <summary>
        /// Runs as the update frequency setter's action; all of the processing happens inside the
        /// manager.
        /// </summary>
        private void FlushUpdates()
        {
            _viewModel.QManager.ProcessUpdates();
        }

        /// <summary>
        /// A new view also hides the empty-state placeholder and re-enables the settings button
        /// before the view is sent to the page.
        /// </summary>
        private void OnCellViewAdded(QBoardCellView view)
        {
            HideEmptyState();
            Window.Browser.UpdateHtml(RuntimeInfo.TableDescription, HtmlAction.Show, RuntimeInfo.HtmlWndUpdateRemoveyLoadingList + JsonConvert.SerializeObject(view) + RuntimeInfo.JsSymbolWrapper);
        }

        /// <summary>
        /// Only asks for confirmation; OnClearConfirmed clears the board when the answer is Yes.
        /// </summary>
        private void OnClearClick(object sender, EventArgs e)
        {
            NotificatorExtensions.ShowConfirmation(Application.Instance.Notifications, loc._(RuntimeInfo.MsgChangeConnection, null, RuntimeInfo.SettingsMenuKey), new MessageBoxCallback(OnClearConfirmed), null);
        }

        /// <summary>
        /// Applies the chosen period to each cell setting the manager returns and re-adds each one
        /// through AddCell. That call skips a setting when a cell with a different ID already shows
        /// the same symbol, range and connection, so a setting whose own cell already matches still
        /// passes.
        /// </summary>
        private void OnRangeChanged(ViewController sender)
        {
            _panelPeriod = (QBoardPeriod)_instrumentDayRangeCtrl.SelectedItem.Value;
            foreach (QBoardCellSetting setting in _viewModel.QManager.GetSettings())
            {
                setting.Range = _panelPeriod;
                AddCell(setting);
            }
        }

        /// <summary>
        /// Assigning the current value does nothing; a change adds or removes the toolbar CSS class
        /// in the page.
        /// </summary>
        private bool IsToolbarShown
        {
            get => _isToolbarShown;
            set
            {
                if (_isToolbarShown == value)
                {
                    return;
                }
                _isToolbarShown = value;
                if (value)
                {
                    Window.Browser.UpdateHtml(RuntimeInfo.Toolbar, HtmlAction.AddClass, RuntimeInfo.ToolbarClass);
                    return;
                }
                Window.Browser.UpdateHtml(RuntimeInfo.Toolbar, HtmlAction.RemoveClass, RuntimeInfo.ToolbarClass);
            }
        }

        /// <summary>
        /// Appends a hidden group with one sub-group per cell, then the panel options; the hidden
        /// period item lets the setter restore the drop-down selection.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                List<SettingItem> list = new List<SettingItem>();
                foreach (QBoardCellSetting qBoardCellSetting in _settings)
                {
                    List<SettingItem> cellItems = new List<SettingItem>
                    {
                        new SettingItemSymbol(RuntimeInfo.Symbol, qBoardCellSetting.Symbol),
                        new SettingItemColor(RuntimeInfo.TextColor, qBoardCellSetting.TextColor),
                        new SettingItemPeriod(RuntimeInfo.InstrumentDayRange, qBoardCellSetting.Range.ValueType),
                        new SettingItemString(RuntimeInfo.PanelSettings, qBoardCellSetting.Style.Name)
                    };
                    // Every cell sub-group uses the same name, so the setter tells cells apart by
                    // their position in the list and not by key.
                    list.Add(new SettingItemGroup(RuntimeInfo.PriceLadder, cellItems));
                }
                settings.Add(new SettingItemGroup(RuntimeInfo.CellSettings, list)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                settings.Add(new SettingItemBoolean(RuntimeInfo.UseCloseConfirmation, UseCloseConfirmation, 300)
                {
                    Text = loc._(RuntimeInfo.CtxRefresh, null, RuntimeInfo.SettingsMenuKey)
                });
                settings.Add(new SettingItemBoolean(RuntimeInfo.IsArrowVisible, IsToolbarShown, 200)
                {
                    Text = loc._(RuntimeInfo.IsArrowVisibleUI, null, RuntimeInfo.SettingsMenuKey)
                });
                // The manager's bar quantity, bounded from 1 to 5 in steps of 1.
                settings.Add(new SettingItemInteger(RuntimeInfo.MaxUpdatesPerCell, _viewModel.QManager.QuantityOfBars, 400)
                {
                    Text = loc._(RuntimeInfo.MaxUpdatesPerCellUI, null, RuntimeInfo.SettingsMenuKey),
                    Minimum = 1,
                    Maximum = 5,
                    Increment = 1
                });
                // Both font items share this one separator group, so they are grouped together.
                SettingItemSeparatorGroup obj = new SettingItemSeparatorGroup(RuntimeInfo.TableDescription, 0);
                settings.Add(new SettingItemFont(RuntimeInfo.WindowPalette, _viewModel.QViewer.HeaderFont)
                {
                    Text = loc._(RuntimeInfo.ReqExitBtnUI, null, RuntimeInfo.SettingsMenuKey),
                    SeparatorGroup = obj
                });
                settings.Add(new SettingItemFont(RuntimeInfo.Font, _viewModel.QViewer.Font)
                {
                    Text = loc._(RuntimeInfo.Font, null, RuntimeInfo.SettingsMenuKey),
                    SeparatorGroup = obj
                });
                settings.Add(QBoardCellSettingBuilder.Build());
                settings.Add(new SettingItemPeriod(RuntimeInfo.PanelPeriod, _panelPeriod.ValueType)
                {
                    VisibilityMode = VisibilityMode.Hidden
                });
                return settings;
            }
            // Each known key is read only if present, so a partial list leaves other values
            // untouched; the full list is passed to the base class last.
            set
            {
                SettingsHolder settingsHolder = new SettingsHolder(value);
                QBoardCellSettingBuilder.Apply(settingsHolder);
                // Close confirmation changes only on user input, so loading a layout does not
                // overwrite the static value that all panels share.
                if (settingsHolder.TryGetValue(RuntimeInfo.UseCloseConfirmation, out var settingItem) && settingItem.ValueChangingReason == SettingItemValueChangingReason.UserInput)
                {
                    UseCloseConfirmation = (bool)settingItem.Value;
                }
                if (settingsHolder.TryGetValue(RuntimeInfo.IsArrowVisible, out settingItem))
                {
                    IsToolbarShown = (bool)settingItem.Value;
                }
                if (settingsHolder.TryGetValue(RuntimeInfo.Font, out settingItem))
                {
                    // The as cast gives null when the value is not a Font, and that null is then
                    // assigned to the viewer.
                    _viewModel.QViewer.Font = settingItem.Value as Font;
                }
                if (settingsHolder.TryGetValue(RuntimeInfo.WindowPalette, out settingItem))
                {
                    _viewModel.QViewer.HeaderFont = settingItem.Value as Font;
                }
                if (settingsHolder.TryGetValue(RuntimeInfo.MaxUpdatesPerCell, out settingItem))
                {
                    _viewModel.QManager.QuantityOfBars = (int)settingItem.Value;
                }
                // Each restored cell gets a fresh Guid, and a cell already in _settings with the
                // same symbol, range and connection is not appended again.
                if (settingsHolder.TryGetValue(RuntimeInfo.CellSettings, out var cellsItem) && cellsItem.Value is List<SettingItem> list)
                {
                    foreach (SettingItem item in list)
                    {
                        // Restored cells are typed Internal; an item whose value is not a nested
                        // list is skipped without creating a cell.
                        QBoardCellSetting qBoardCellSetting = new QBoardCellSetting(Guid.NewGuid(), QBoardCellType.Internal);
                        if (item.Value is List<SettingItem> settings)
                        {
                            Dictionary<string, SettingItem> dictionary = new SettingsHolder(settings);
                            if (dictionary.TryGetValue(RuntimeInfo.Symbol, out var symbolItem))
                            {
                                qBoardCellSetting.Symbol = symbolItem.Value as Symbol;
                            }
                            if (dictionary.TryGetValue(RuntimeInfo.TextColor, out var textColorItem))
                            {
                                qBoardCellSetting.TextColor = (Color)textColorItem.Value;
                            }
                            if (dictionary.TryGetValue(RuntimeInfo.InstrumentDayRange, out var rangeItem))
                            {
                                // An unrecognised period keeps the new setting's default range.
                                qBoardCellSetting.Range = QBoardPeriod.FromPeriod((Period)rangeItem.Value) ?? qBoardCellSetting.Range;
                            }
                            if (dictionary.TryGetValue(RuntimeInfo.PanelSettings, out var styleItem))
                            {
                                // A style name that cannot be created keeps the default style.
                                qBoardCellSetting.Style = QBoardCellStyle.Create(styleItem.Value.ToString()) ?? qBoardCellSetting.Style;
                            }
                            if (!HasSameCell(qBoardCellSetting))
                            {
                                _settings.Add(qBoardCellSetting);
                            }
                        }
                    }
                }
                if (settingsHolder.TryGetValue(RuntimeInfo.PanelPeriod, out settingItem))
                {
                    // An unrecognised period falls back to the day range, and the drop-down is
                    // moved to match it.
                    _panelPeriod = QBoardPeriod.FromPeriod((Period)settingItem.Value) ?? QBoardPeriod.Day;
                    _instrumentDayRangeCtrl.SelectedItem = new ComboItem(_panelPeriod.Name, _panelPeriod);
                }
                base.Settings = value;
            }
        }

        /// <summary>
        /// Returns the same items as Settings except the per-cell group, so a layout keeps the
        /// panel options but not the cell list.
        /// </summary>
        public override IList<SettingItem> SettingsToLayout
        {
            get
            {
                Dictionary<string, SettingItem> dictionary = new SettingsHolder(Settings);
                _ = dictionary.Remove(RuntimeInfo.CellSettings);
                return dictionary.Values.ToList();
            }
        }

        /// <summary>
        /// Stops the update setter first, then detaches the button and subscription handlers before
        /// the base class disposes the window.
        /// </summary>
        public override void Dispose()
        {
            _updateFrequencySetter.Stop();
            _settingsButton.Click -= OnClearClick;
            _settingsButton.Dispose();
            _applyButton.Click -= OnAddSymbolClick;
            _applyButton.Dispose();
            _helpButton.Click -= OnAddSymbolClick;
            _helpButton.Dispose();
            _viewModel.QViewer.Unsubscribe(new Action<QBoardCellView>(OnCellViewAdded));
            _viewModel.QViewer.Unsubscribe(new Action<Guid>(OnCellViewChanged));
            _viewModel.QViewer.Unsubscribe(new Action<QBoardCellView, QBoardCellStateChange>(OnCellStateChanged));
            _viewModel.QManager.UnsubscribeAdded(OnCellAdded);
            _viewModel.QManager.UnsubscribeRemoved(OnCellRemoved);
            _viewModel.QManager.UnsubscribeUpdated(OnCellUpdated);
            base.Dispose();
        }

        /// <summary>
        /// Twice the host unit size in each direction; a 100 by 80 unit, for example, gives 200 by
        /// 160.
        /// </summary>
        public override Size DefaultSize => new Size(base.UnitSize.Width * 2, base.UnitSize.Height * 2);

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();
            // Each async timer tick is forwarded to the update frequency setter.
            _updateFrequencySetter.Tick();
        }
        /// <summary>
        /// Rebuilds the board from scratch. A symbol list in args creates one new cell per symbol;
        /// without one, cells are re-created from _settings. The flag set around the rebuild keeps
        /// removal events from trimming _settings, and updates start only if at least one cell
        /// exists.
        /// </summary>
        public override void Populate(PluginParameters args = null)
        {
            _isInternalSetting = true;
            base.Populate(args);
            _viewModel.Clear();
            ShowEmptyState();
            IEnumerable<Symbol> enumerable = args?.GetParam(RuntimeInfo.SettingsKey) as IEnumerable<Symbol>;
            if (enumerable != null)
            {
                foreach (Symbol symbol in enumerable)
                {
                    // Cells from args go through AddCell, which sends Internal settings to
                    // AddExternalCell.
                    AddCell(new QBoardCellSetting(Guid.NewGuid(), QBoardCellType.Internal)
                    {
                        Symbol = symbol
                    });
                }
            }
            else
            {
                foreach (QBoardCellSetting setting in _settings)
                {
                    QBoardCell cell = _viewModel.QManager.Find(setting.Symbol, setting.Range);
                    // Skips a setting when a cell with a different ID already holds its symbol,
                    // range and connection.
                    if (cell != null && cell.Id != setting.ID && cell.State.Symbol.ConnectionId == setting.Symbol.ConnectionId)
                    {
                        continue;
                    }
                    // The stored symbol is resolved again through Core. Only a symbol that does
                    // not resolve to the Fake state gets a cell, and it goes straight to the view
                    // model's AddCell whatever its type.
                    setting.Symbol = Core.Instance.GetSymbol(setting.Symbol.CreateInfo());
                    if (setting.Symbol.State != BusinessObjectState.Fake)
                    {
                        _viewModel.AddCell(setting);
                    }
                }
            }
            _isInternalSetting = false;
            if (_viewModel.QManager.IsEmpty())
            {
                return;
            }
            _updateFrequencySetter.Start();
        }

        /// <summary>
        /// Disables the settings button and shows the empty placeholder; HideEmptyState reverses
        /// the button and class changes.
        /// </summary>
        private void ShowEmptyState()
        {
            _settingsButton.Enabled = false;
            Window.Browser.UpdateHtml(RuntimeInfo.TableDescription, HtmlAction.Show, RuntimeInfo.EmptyTableScript);
            Window.Browser.UpdateHtml(RuntimeInfo.EmptyState, HtmlAction.RemoveClass, RuntimeInfo.EmptyStateClass);
        }

        private void HideEmptyState()
        {
            _settingsButton.Enabled = true;
            Window.Browser.UpdateHtml(RuntimeInfo.EmptyState, HtmlAction.AddClass, RuntimeInfo.EmptyStateClass);
        }

        /// <summary>
        /// Opens the symbol picker centred on the panel; the chosen list comes back to
        /// OnSymbolsSelected.
        /// </summary>
        private void OnAddSymbolClick(object sender, EventArgs e)
        {
            PluginParameters parameters = new PluginParameters()
                                          .Add(RuntimeInfo.Callback, new Action<IList<Symbol>>(OnSymbolsSelected))
                                          .Add(RuntimeInfo.WindowPosition, NativeWindowDefaultPositionType.CenterOfParent);
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = RuntimeInfo.CmdOpenSymbolSelection,
                Parameters = parameters
            });
        }

        /// <summary>
        /// Runs through the window's dispatcher, which matters because OnSymbolsSelected calls this
        /// from a worker task. The setting passed as jjm goes to the dialog, and its result returns
        /// through OnCellSettingApplied.
        /// </summary>
        private void OpenCellSettings(QBoardCellSetting jjm)
        {
            ((INativeDispatcher)base.Window).InvokeAsync((Func<bool>)delegate
             {
                 PluginParameters parameters = new PluginParameters()
                                               .Add(RuntimeInfo.Callback, new Action<QBoardCellSetting>(OnCellSettingApplied))
                                               .Add(RuntimeInfo.QBoardCellSettingPanel, jjm);
                 Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                 {
                     Name = RuntimeInfo.CmdOpenCellSetting,
                     Parameters = parameters
                 });
                 return true;
             });
        }

        /// <summary>
        /// A null setting is ignored. Otherwise the cell is added and updates are started, even if
        /// AddCell skipped it as a duplicate.
        /// </summary>
        private void OnCellSettingApplied(QBoardCellSetting setting)
        {
            if (setting == null)
            {
                return;
            }
            AddCell(setting);
            _updateFrequencySetter.Start();
        }

        /// <summary>
        /// A setting is dropped when the manager already has a cell with another ID and the same
        /// symbol, range and connection. A match with the same ID passes, so an edited cell can be
        /// re-applied; for example, moving cell A to a range that cell B already shows on the same
        /// connection is refused. Default settings go to AddCell and all others to AddExternalCell.
        /// </summary>
        private void AddCell(QBoardCellSetting setting)
        {
            QBoardCell cell = _viewModel.QManager.Find(setting.Symbol, setting.Range);
            if (cell != null && cell.Id != setting.ID && cell.State.Symbol.ConnectionId == setting.Symbol.ConnectionId)
            {
                return;
            }
            if (setting.Type == QBoardCellType.Default)
            {
                _viewModel.AddCell(setting);
                return;
            }
            _viewModel.AddExternalCell(setting);
        }

        /// <summary>
        /// Refreshes the terminal settings that the value formatter was built with.
        /// </summary>
        public override void UpdateSettings()
        {
            base.UpdateSettings();

            _state.TerminalSettings.Update();
        }

        /// <summary>
        /// Re-applies localized text to the three buttons, the range drop-down and both help
        /// blocks, then has the viewer localize itself.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            _settingsButton.Text = loc._(RuntimeInfo.Settings, null, RuntimeInfo.SettingsMenuKey);
            _settingsButton.Tooltip = loc._(RuntimeInfo.SettingsStyle, null, RuntimeInfo.SettingsMenuKey);

            _applyButton.Text = loc._(RuntimeInfo.CtxSettings, null, RuntimeInfo.SettingsMenuKey);
            _applyButton.Tooltip = loc._(RuntimeInfo.AddSymbol, null, RuntimeInfo.SettingsMenuKey);

            _helpButton.Text = loc._(RuntimeInfo.CtxSettings, null, RuntimeInfo.SettingsMenuKey);
            _helpButton.Tooltip = loc._(RuntimeInfo.AddSymbol, null, RuntimeInfo.SettingsMenuKey);

            _instrumentDayRangeCtrl.Localize(base.PluginInfo.FolderName);

            Window.Browser.UpdateHtml(RuntimeInfo.HelpTitle, HtmlAction.AddText, loc._(RuntimeInfo.Help, null, RuntimeInfo.SettingsMenuKey));
            Window.Browser.UpdateHtml(RuntimeInfo.QboardHelp, HtmlAction.AddText, loc._(RuntimeInfo.Help2, null, RuntimeInfo.SettingsMenuKey));
            _viewModel.QViewer.Localize();
        }

        /// <summary>
        /// Collects the connection IDs of each stored cell's symbol without duplicates and requires
        /// all of them to be connected; a symbol with no dependency adds nothing.
        /// </summary>
        public override ConnectionDependency GetConnectionStateDependency()
        {
            List<string> list = new List<string>();
            foreach (QBoardCellSetting setting in _settings)
            {
                list.AddRange(setting.Symbol.GetConnectionStateDependency()?.DependentConnectionsIds ?? Array.Empty<string>());
            }
            return new ConnectionDependency
            {
                Behavior = ConnectionDependencyBehavior.AllDependentConnectionsMustBeConnected,
                DependentConnectionsIds = list.Distinct().ToArray()
            };
        }

        /// <summary>
        /// The menu items reuse the button handlers and pass a null sender and null args, which
        /// those handlers never read.
        /// </summary>
        private void OnAddSymbolMenuItem(NativeMenuItem item)
        {
            OnAddSymbolClick(null, null);
        }

        private void OnToggleToolbarMenuItem(NativeMenuItem item)
        {
            IsToolbarShown = !IsToolbarShown;
        }

        private void OnClearMenuItem(NativeMenuItem item)
        {
            OnClearClick(null, null);
        }

        private void OnPanelSettingsMenuItem(NativeMenuItem item)
        {
            ShowPanelSettings(RuntimeInfo.PanelSettingsPage, null);
        }

        /// <summary>
        /// Only Yes clears the board: the setter is stopped, the view model emptied and the
        /// placeholder shown. Updates start again with a later Populate, removal or applied cell
        /// setting.
        /// </summary>
        private void OnClearConfirmed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.Yes)
            {
                _updateFrequencySetter.Stop();
                _viewModel.Clear();
                ShowEmptyState();
            }
        }

        /// <summary>
        /// Only the first chosen symbol is used; a null or empty list does nothing.
        /// </summary>
        private void OnSymbolsSelected(IList<Symbol> symbols)
        {
            Symbol selected = symbols?.FirstOrDefault();
            if (selected == null)
            {
                return;
            }
            // The symbol is fetched from Core by ID and connection on a worker task, with
            // NonFixedListDownload.Download, and a new Internal setting for it is then opened in
            // the cell settings dialog.
            Task.Factory.StartNew(() =>
            {
                Symbol symbol = Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = selected.Id }, selected.ConnectionId, NonFixedListDownload.Download);
                OpenCellSettings(new QBoardCellSetting(Guid.NewGuid(), QBoardCellType.Internal)
                {
                    Symbol = symbol
                });
            });
        }
    }
}
