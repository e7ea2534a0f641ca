/*
 * Shows per-price-level volume statistics for one symbol over a chosen time range in a sortable
 * table. The toolbar holds the symbol selector and the date range button, and changes to either
 * end in UpdatePriceLevels. UpdatePriceLevels drops any running calculation and starts a new
 * volume analysis profile request. Rows are added or refreshed from the task's item updates while
 * it runs. When the task reports Finished, the table is rebuilt from the full price level result.
 * The filtered volume and date range persist through Settings, and a restored filtered volume
 * restarts the calculation once the panel is initialized.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Plugins.PluginParameters;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Plugins.Services.SymbolsMapping;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using PropertyTable = PriceStatisticTable;

namespace PriceStatisticPanel
{
    /// <summary>
    /// Panel that shows the price statistics panel.
    /// </summary>
    public class PriceStatisticPanel : TablePlugin, ISymbolsMappingDependency, ILinkable
    {
        /// <summary>
        /// Created in InitializeToolBarComponent and returned as TopToolBar; OnLayoutUpdated gives
        /// it a fixed 30 px height.
        /// </summary>
        private ToolBarRenderer toolBarRenderer;
        private ToolBarRendererSymbolItem symbolItem;
        private ToolBarRendererButtonItem dateRangeButtonItem;
        private NativeMenuItem changeSymbolMenuItem;
        private NativeMenuItem selectNextExpirationMenuItem;

        /// <summary>
        /// Time window of the calculation. Initialize sets it to the last hour, and the date picker
        /// callback or restored settings replace it. Its To bound is made exclusive in
        /// UpdatePriceLevels.
        /// </summary>
        private DateTimeRange dateTimeRange;

        /// <summary>
        /// Volume filter passed unchanged into each calculation request. The setting that edits it
        /// has a minimum of 0.
        /// </summary>
        private double filteredVolume;
        /// <summary>
        /// The single live calculation. UpdatePriceLevels and Dispose abort and dispose it before
        /// it is replaced or dropped, so events from an old task stop reaching the table.
        /// </summary>
        private IVolumeAnalysisCalculationTask currentTask;

        /// <summary>
        /// Read from application settings in UpdateSettings. It only chooses the increment of the
        /// filtered volume setting: lot step or notional value step.
        /// </summary>
        private bool displayQuantityInLots;
        /// <summary>
        /// Read in UpdateSettings and passed to FormatQuantity when the total row is formatted.
        /// </summary>
        private bool addMinusSymbolOnNegativeNumbers;

        protected override ToolBarRenderer TopToolBar => toolBarRenderer;


        /// <inheritdoc cref="IPluginInfoProvider.GetInfo"/>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = LocalizedStrings.PluginName(),
                Title = loc.key(LocalizedStrings.PanelTitle()),
                Group = PluginGroup.Views,
                ShortName = LocalizedStrings.PanelShortTitle(),
                SortIndex = 30,
                HelpURL = LocalizedStrings.HelpUrl(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Panel)
                {
                    BrowserUsageType = BrowserUsageType.Unmanaged,
                    AllowDrop = true
                },
                CustomProperties = new Dictionary<string, object>
                {
                    [LocalizedStrings.IsTableViewPluginKey()] = true
                }
            };
        }

        /// <inheritdoc cref="IPluginInfoProvider.DefaultSize"/>
        public override Size DefaultSize => new Size(UnitSize.Width, UnitSize.Height * 2);

        public override Symbol CurrentSymbol
        {
            // The null-conditional covers calls made before the toolbar exists. The setter has no
            // such guard and needs Initialize to have run.
            get => symbolItem?.CurrentSymbol;
            set => symbolItem.CurrentSymbol = value;
        }

        /// <summary>
        /// Returns a new empty item on every access.
        /// </summary>
        protected override TableItem AssociatedTableItem => new PropertyTable.PriceStatisticTableItem();

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                // Hidden from the user, so the range is stored and restored with the panel but is
                // not shown in the settings form.
                settings.Add(new SettingItemRangeSelector(LocalizedStrings.DateRangeSettingName(), dateTimeRange)
                {
                    VisibilityMode = VisibilityMode.HiddenFromUser
                });

                // Stays 1 when there is no symbol. With a symbol whose lot step is 0.01 and lots
                // enabled, the increment is 0.01 and DecimalPlaces comes out as 2.
                var step = 1d;

                if (CurrentSymbol != null)
                {
                    step = displayQuantityInLots
                        ? CurrentSymbol.LotStep
                        : CurrentSymbol.NotionalValueStep;
                }

                // NotifyOnlyAfterConfirm means the setter below runs only once the user confirms
                // the new value, not on each keystroke.
                settings.Add(new SettingItemDouble(LocalizedStrings.FilteredVolumeSettingName(),
                    filteredVolume, sortIndex: -10)
                {
                    Text = loc._(LocalizedStrings.FilteredVolumeText(), null, LocalizedStrings.ResourceManager()),
                    Increment = step,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)step),
                    Minimum = 0,
                    ValueChangingBehavior = SettingItemValueChangingBehavior.NotifyOnlyAfterConfirm
                });

                return settings;
            }
            set
            {
                // Runs the base settings first, then applies this panel's two values from the same
                // list.
                base.Settings = value;

                var settings = new SettingsHolder(value);

                // Only marks that the setting was present, not that its value differs. Any
                // settings list that contains it triggers a recalculation after initialization.
                var minVolumeChanged = false;

                if (settings.TryGetValue(LocalizedStrings.FilteredVolumeSettingName(), out var volumeItem))
                {
                    minVolumeChanged = true;
                    filteredVolume = (double)volumeItem.Value;
                }

                // A value of any type other than DateTimeRange is ignored and the current range is
                // kept.
                if (settings.TryGetValue(LocalizedStrings.DateRangeSettingName(), out var rangeItem)
                    && rangeItem.Value is DateTimeRange range)
                {
                    dateTimeRange = range;
                }

                // Settings restored before initialization only store the values. Populate later
                // starts the calculation with them.
                if (minVolumeChanged && PluginState >= PluginState.Initialized)
                {
                    UpdatePriceLevels();
                }
            }
        }

        /// <inheritdoc cref="Plugin.Initialize"/>
        public override void Initialize()
        {
            base.Initialize();

            // Default window is the last hour in server time. It must exist before
            // UpdateToolbarButtonText formats it below.
            dateTimeRange = new DateTimeRange();
            dateTimeRange.SetRange(Period.HOUR1, DateTimeRangeType.ServerToServer);

            AllowDataExport = true;
            AlertsAllowed = true;

            // Sorts descending on column 4, which UpdateHeadersForColumns labels total volume, and
            // shows a total row.
            table.Asc = false;
            table.SortIndex = 4;
            table.ShowTotal = true;
            table.AutoSort = true;
            table.UpdateForceUpdateColumns();

            // Supplies quantity formatting for the total row; see OnFormatTotalValue.
            table.TableFormatTotal += OnFormatTotalValue;

            CustomPluginTitle = new SymbolInPluginTitle(this);
            
            table.NoDataGlyph = LocalizedStrings.NoDataGlyph();

            // Menu items are created before the toolbar. Their actions reach symbolItem through a
            // null-conditional, so the order is tolerated.
            InitializeNativeMenuItems();
            InitializeToolBarComponent();
            UpdateToolbarButtonText();

            // The linking service must be registered here because LinkingState and
            // LinkingStateChanged look it up on each use.
            RegisterService<SymbolsMappingPluginService>();
            RegisterService<LinkingPluginService>();
        }

        /// <inheritdoc cref="Plugin.Populate(PluginParameters)"/>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);

            table.ClearAll();

            // With no saved or linked symbol, the first symbol known to Core is used; if there are
            // none, the panel stays empty.
            if (CurrentSymbol == null)
            {
                symbolItem.CurrentSymbol = Core.Instance.Symbols.FirstOrDefault();
            }

            // Starts the calculation explicitly and refreshes the range text.
            UpdatePriceLevels();
            UpdateToolbarButtonText();
        }

        private void InitializeToolBarComponent()
        {
            // The toolbar gets its own rendering control from the window. It is positioned over
            // the table by OnLayoutUpdated.
            toolBarRenderer = new ToolBarRenderer(Window.CreateRenderingControl(LocalizedStrings.ToolBarName()));

            toolBarRenderer.Initialize();

            toolBarRenderer.Padding = new NativeThickness(5, 5, 0, 0);

            // The symbol lookup includes historical symbols and every SymbolType value, with fast
            // filtration.
            toolBarRenderer.AddItem(symbolItem = new ToolBarRendererSymbolItem()
            {
                Padding = 5,
                AddHistoricaSymbols = true,
                Filtration = new SymbolLookupViewControllerFiltration
                {
                    FiltrationType = SymbolLookupViewControllerFiltrationType.Fast,
                    SymbolTypelist = Enum.GetValues(typeof(SymbolType)).Cast<SymbolType>().ToList()
                }
            });

            // Button text is filled in by UpdateToolbarButtonText. A click opens the date picker
            // positioned next to this button.
            toolBarRenderer.AddItem(dateRangeButtonItem = new ToolBarRendererButtonItem
            {
                Width = 95,
                Height = 20,
                TextCorrectionY = -2,
                Padding = 5,
                ContentType = ToolBarRendererButtonItemContentType.ImageText,
                FontBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor)
            });

            // The symbol handlers are removed again in Dispose.
            symbolItem.ValueChanged += SymbolItemOnValueChanged;
            symbolItem.OnDoDragDrop += SymbolController_OnDoDragDrop;
            dateRangeButtonItem.OnMouseClick += OnDateRangeButtonMouseClick;
        }

        private void InitializeNativeMenuItems()
        {
            if (table == null)
            {
                return;
            }

            // Opens the same symbol lookup as the toolbar selector.
            changeSymbolMenuItem = new NativeMenuItem
            {
                Action = menu => symbolItem?.ShowLookup()
            };

            table.ContextMenuItems.Add(changeSymbolMenuItem);

            // The rollover submenu is rebuilt each time it is opened, from the symbols Core offers
            // for rollover of the current symbol. The current symbol's own entry is disabled, and
            // choosing another entry calls Rollover with a one-entry map from current to chosen. A
            // null symbol list yields no submenu items.
            selectNextExpirationMenuItem = new NativeMenuItem
            {
                ItemsInitizalizationFunc = () =>
                {
                    var symbols = Core.Instance.GetSymbolsForRollover(CurrentSymbol);

                    return symbols?
                        .Select(x =>
                        {
                            var rolloverItem = new NativeMenuItem
                            {
                                Text = $"{x.Name}{LocalizedStrings.RolloverNameSeparator()}{x.ExpirationDate.ToString(LocalizedStrings.ExpirationDateFormat())}{LocalizedStrings.RolloverTextEnd()}",
                                Enabled = !x.Equals(CurrentSymbol),
                                Action = menu => Rollover(new RolloverParameters
                                {
                                    SymbolsMap = new Dictionary<Symbol, Symbol>
                                    { [CurrentSymbol] = x }
                                }, CancellationToken.None)
                            };
                            return rolloverItem;
                        })
                        .ToList();
                }
            };

            table.ContextMenuItems.Add(selectNextExpirationMenuItem);
        }

        /// <summary>
        /// Restarts the calculation. Handlers are removed before aborting so late events from the
        /// old task cannot add rows to the cleared table.
        /// </summary>
        private void UpdatePriceLevels()
        {
            table.ClearAll();

            if (currentTask != null)
            {
                currentTask.Result.ItemUpdated -= OnNewItemResult;
                currentTask.Progress.StateChanged -= VolumeAnalysisOnStateChanged;
                currentTask.Progress.ProgressChanged -= OnProgressChanged;

                currentTask.Progress.AbortLoading();
                currentTask.Dispose();
                currentTask = null;
            }

            // No request is made for a missing or not fully loaded symbol. The table stays cleared
            // and currentTask stays null.
            if (CurrentSymbol == null
                || CurrentSymbol.State != BusinessObjectState.Fully)
            {
                return;
            }

            // One tick is taken off To so the end is exclusive: a 10:00–11:00 range requests data
            // up to 10:59:59.9999999.
            currentTask = Core.Instance.VolumeAnalysis.CalculateProfile(new VolumeAnalysisCalculationRequest
            {
                Symbol = CurrentSymbol,
                From = dateTimeRange.From,
                To = dateTimeRange.To.AddTicks(-1),
                FilteredVolume = filteredVolume,
                DeltaCalculationType = CurrentSymbol.GetDeltaCalculationTypeForVolumeAnalysis(),
                CalculatePriceLevels = true
            });

            // Shows the loading message immediately, before the first progress event arrives.
            SetNoDataMessage();

            currentTask.Progress.StateChanged += VolumeAnalysisOnStateChanged;
            currentTask.Progress.ProgressChanged += OnProgressChanged;
            currentTask.Result.ItemUpdated += OnNewItemResult;
        }

        /// <summary>
        /// Reloads statistics when symbol is changed.
        /// </summary>
        private void SymbolItemOnValueChanged()
        {
            // Publishes the new symbol to linked panels before recalculating.
            this.PublishLinking(LinkingScope.Symbol, CurrentSymbol);

            UpdatePriceLevels();
            // Localize refreshes the column headers, which depend on the symbol's volume type, and
            // the no-data message.
            Localize();
        }

        private void OnDateRangeButtonMouseClick(ToolBarRendererBaseItem baseItem)
        {
            // The button's top-left corner in screen coordinates. The picker opens 8 px to its
            // left and 9 px below it.
            var screenCoords = dateRangeButtonItem.parentToolbar
                .PointToScreen(
                    dateRangeButtonItem.ClientRectangle.X,
                    dateRangeButtonItem.ClientRectangle.Y);

            // Opens the date picker plugin with the current range, nine preset ranges and
            // OnDateRangeChanged as the callback.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = LocalizedStrings.DatePickerPluginName(),
                Parameters = new PluginParameters()
                    .Add(LocalizedStrings.WindowLocationParameter(), new Point(screenCoords.X - 8, screenCoords.Y + 9))
                    .Add(LocalizedStrings.DatePickerParametersKey(), new DatePickerParams()
                    {
                        Callback = OnDateRangeChanged,
                        Format = DatePickerPluginFormat.Full,
                        RangeSelector = dateTimeRange,
                        Ranges = new Dictionary<string, DateTimeRange>
                        {
                            [LocalizedStrings.RangeFifteenMinutes()] = new DateTimeRange(Period.MIN15, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeHalfHour()] = new DateTimeRange(Period.MIN30, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeHour1()] = new DateTimeRange(Period.HOUR1, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeHour3()] = new DateTimeRange(Period.HOUR3, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeHour6()] = new DateTimeRange(Period.HOUR6, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeHour12()] = new DateTimeRange(Period.HOUR12, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeDay1()] = new DateTimeRange(Period.DAY1, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeWeek1()] = new DateTimeRange(Period.WEEK1, DateTimeRangeType.ServerToServer),
                            [LocalizedStrings.RangeMonth1()] = new DateTimeRange(Period.MONTH1, DateTimeRangeType.ServerToServer),
                        }
                    })
            });
        }

        /// <summary>
        /// Incremental update while the task runs. A row matched by UniqueId is refreshed in place;
        /// otherwise a new table item is added. The temporary row built here is used only for its
        /// id when a match exists.
        /// </summary>
        private void OnNewItemResult(object sender, VolumeAnalysisDataEventArgs ev)
        {
            if (ev.Item == null || table == null)
            {
                return;
            }

            var tableRow = new PropertyTable.PriceStatisticItem(ev.Price, ev.Item);

            var oldRow = table.FindRow(tableRow.UniqueId);

            if (oldRow != null)
            {
                oldRow.item.OnUpdate();
            }
            else
            {
                table.AddItem(new PropertyTable.PriceStatisticTableItem(tableRow, CurrentSymbol));
            }
        }

        /// <summary>
        /// Takes the range chosen in the picker, recalculates and updates the button text.
        /// </summary>
        private void OnDateRangeChanged(DatePickerParams parameters)
        {
            dateTimeRange = parameters.RangeSelector;

            UpdatePriceLevels();
            UpdateToolbarButtonText();
        }

        private void OnProgressChanged(object sender, VolumeAnalysisTaskEventArgs ev)
        {
            SetNoDataMessage();
        }

        /// <summary>
        /// On Finished, the incremental rows are replaced by the complete result. Group state is
        /// saved and drawing is suspended while the table is cleared and refilled from PriceLevels.
        /// It is then regrouped, drawn again and resorted. Other states are ignored here.
        /// </summary>
        private void VolumeAnalysisOnStateChanged(object sender, VolumeAnalysisTaskEventArgs ev)
        {
            if (ev.CalculationState == VolumeAnalysisCalculationState.Finished)
            {
                table.SaveGroupsState();
                table.SuspendDrawing = true;

                table.ClearAll();

                foreach (var priceLevel in currentTask.Result.PriceLevels)
                {
                    table.AddItem(new PropertyTable.PriceStatisticTableItem(
                        new PropertyTable.PriceStatisticItem(priceLevel.Key, priceLevel.Value), CurrentSymbol));
                }

                table.Regroup();
                table.SuspendDrawing = false;
                table.Resort();

                SetNoDataMessage();
            }
        }

        protected override void OnLayoutUpdated()
        {
            base.OnLayoutUpdated();

            if (table != null)
            {
                // The table is pushed down by the toolbar's 30 px only while the toolbar is shown.
                var topToolbarHeight = ShowToolBar ? 30 : 0;
                table.Layout.Margin = NonClientMargin.AddTop(topToolbarHeight);
            }

            if (toolBarRenderer != null)
            {
                toolBarRenderer.Layout.Margin = NonClientMargin;
                toolBarRenderer.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                toolBarRenderer.Layout.Height = 30;
            }
        }

        protected override void ShowContextMenu(NativeContextMenu contextMenu)
        {
            // The rollover submenu is shown only for symbols that allow rollover, and is hidden
            // when there is no symbol.
            selectNextExpirationMenuItem.Visible = CurrentSymbol?.IsAllowedForRollover() ?? false;

            base.ShowContextMenu(contextMenu);
        }

        /// <inheritdoc cref="Plugin.UpdateSettings"/>
        public override void UpdateSettings()
        {
            base.UpdateSettings();

            // Both values are cast to bool and throw if the setting is missing or of another type.
            displayQuantityInLots = (bool) Application.Instance.Settings.GetSettingValue(LocalizedStrings.DisplayQuantityInLotsSettingName());
            addMinusSymbolOnNegativeNumbers = (bool) Application.Instance.Settings.GetSettingValue(LocalizedStrings.AddMinusSymbolSettingName());

            UpdateToolbarButtonText();
        }

        /// <summary>
        /// Priority order: a loading message while a task is unfinished, with the percent appended
        /// once it is above 0, for example at 40; otherwise a message when there is no symbol;
        /// otherwise a no-data message when the table has no real rows. If none of these holds, the
        /// message stays empty.
        /// </summary>
        private void SetNoDataMessage()
        {
            table.NoDataMessage = string.Empty;

            if (currentTask != null && currentTask.Progress.State != VolumeAnalysisCalculationState.Finished)
            {
                table.NoDataMessage = string.Format(LocalizedStrings.LoadingMessageFormat(),
                    loc._(LocalizedStrings.LoadingText(), null, LocalizedStrings.ResourceManager()),
                    CurrentSymbol?.Name);

                if (currentTask.Progress.ProgressPercent > 0)
                {
                    table.NoDataMessage += string.Format(LocalizedStrings.ProgressPercentFormat(), currentTask.Progress.ProgressPercent);
                }
            }
            else if (CurrentSymbol == null)
            {
                table.NoDataMessage = loc._(LocalizedStrings.NoSymbolText(), null, LocalizedStrings.ResourceManager());
            }
            else if (table.RealRowsCount == 0)
            {
                table.NoDataMessage = string.Format(LocalizedStrings.NoDataMessageFormat(),
                    loc._(LocalizedStrings.NoDataText(), null, LocalizedStrings.ResourceManager()),
                    CurrentSymbol.Name);
            }
        }

        private void UpdateToolbarButtonText()
        {
            // Any exception from formatting or drawing is swallowed and leaves the button text as
            // it was. This matters when it runs before the toolbar or range exist.
            try
            {
                // Both bounds are shown in the user's selected time zone, not server time.
                var from = dateTimeRange.From.ToSelectedTimeZone();
                var to = dateTimeRange.To.ToSelectedTimeZone();

                dateRangeButtonItem.Text = Core.Instance.TimeUtils.GetFormatedDateShortTime(from)
                    + LocalizedStrings.DateRangeSeparator()
                    + Core.Instance.TimeUtils.GetFormatedDateShortTime(to);

                // Marks the toolbar background for redraw so the new text appears.
                toolBarRenderer.BGisDirty();
            }
            catch
            {
            }
        }

        /// <inheritdoc cref="Plugin.Localize"/>
        public override void Localize()
        {
            base.Localize();

            // Refreshes the no-data message, the menu texts and the column headers in the current
            // language.
            SetNoDataMessage();

            changeSymbolMenuItem.Text = loc._(LocalizedStrings.ChangeSymbolText(), null, LocalizedStrings.ResourceManager());
            selectNextExpirationMenuItem.Text = loc._(LocalizedStrings.SelectNextExpirationText(), null, LocalizedStrings.ResourceManager());

            UpdateHeadersForColumns();
        }

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            // Aborts and disposes the running task. The null-conditional on Progress covers a task
            // without a progress object.
            if (currentTask != null)
            {
                currentTask.Progress?.AbortLoading();
                currentTask.Dispose();
                currentTask = null;
            }

            if (symbolItem != null)
            {
                symbolItem.ValueChanged -= SymbolItemOnValueChanged;
                symbolItem.OnDoDragDrop -= SymbolController_OnDoDragDrop;
            }

            base.Dispose();
        }

        /// <summary>
        /// Invokes when the volume is formatted.
        /// </summary>
        private string OnFormatTotalValue(double value, int columnId, TableGroupRow groupRow)
        {
            // These column ids are formatted as symbol quantities in the total row. For every
            // other column the method returns null.
            if (columnId == 4
                || columnId == 5
                || columnId == 7
                || columnId == 9
                || columnId == 11
                || columnId == 12
                || columnId == 13
                || columnId == 14
                || columnId == 16
                || columnId == 18
                || columnId == 20)
            {
                // Null when there is no symbol.
                return CurrentSymbol?.FormatQuantity(value, true, addMinusSymbolOnNegativeNumbers);
            }

            return null;
        }

        /// <summary>
        /// Column headers 4–10 use the volume wording when there is no symbol or the symbol has
        /// real volume, and the tick wording otherwise.
        /// </summary>
        private void UpdateHeadersForColumns()
        {
            if (CurrentSymbol == null
                || CurrentSymbol.VolumeType == SymbolVolumeType.Real)
            {
                table.columns[4].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalVolume(), null, LocalizedStrings.ResourceManager());

                table.columns[5].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalBuyVolume(), null, LocalizedStrings.ResourceManager());

                table.columns[6].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalSellVolume(), null, LocalizedStrings.ResourceManager());

                table.columns[7].HeaderText =
                    loc._(LocalizedStrings.HeaderDeltaVolume(), null, LocalizedStrings.ResourceManager());

                table.columns[8].HeaderText =
                    loc._(LocalizedStrings.HeaderDepthVolume(), null, LocalizedStrings.ResourceManager());

                table.columns[9].HeaderText =
                    loc._(LocalizedStrings.HeaderBuySellRatio(), null, LocalizedStrings.ResourceManager());

                table.columns[10].HeaderText =
                    loc._(LocalizedStrings.HeaderPercTotalVolume(), null, LocalizedStrings.ResourceManager());
            }
            else
            {
                table.columns[4].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalVolumeTick(), null, LocalizedStrings.ResourceManager());

                table.columns[5].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalBuyVolumeTick(), null, LocalizedStrings.ResourceManager());

                table.columns[6].HeaderText =
                    loc._(LocalizedStrings.HeaderTotalSellVolumeTick(), null, LocalizedStrings.ResourceManager());

                table.columns[7].HeaderText =
                    loc._(LocalizedStrings.HeaderDeltaVolumeTick(), null, LocalizedStrings.ResourceManager());

                table.columns[8].HeaderText =
                    loc._(LocalizedStrings.HeaderDepthVolumeTick(), null, LocalizedStrings.ResourceManager());

                table.columns[9].HeaderText =
                    loc._(LocalizedStrings.HeaderBuySellRatioTick(), null, LocalizedStrings.ResourceManager());

                table.columns[10].HeaderText =
                    loc._(LocalizedStrings.HeaderPercTotalVolumeTick(), null, LocalizedStrings.ResourceManager());
            }

            table?.UpdateHeaderContextMenu();
        }

        /// <summary>
        /// The first dropped object that implements ICurrentSymbol and has a symbol wins. Setting
        /// CurrentSymbol goes through the toolbar selector.
        /// </summary>
        public override void OnDragDrop(NativeDragEventArgs ev)
        {
            var data = ev.Data as object[];

            if (data == null)
            {
                return;
            }

            foreach (var obj in data)
            {
                if (obj is ICurrentSymbol link
                    && link.CurrentSymbol != null)
                {
                    CurrentSymbol = link.CurrentSymbol;
                    return;
                }
            }
        }

        /// <summary>
        /// Starts a drag from the symbol selector with its payload, so the symbol can be dropped on
        /// other panels.
        /// </summary>
        protected virtual void SymbolController_OnDoDragDrop(object[] obj)
        {
            DoDragDrop(obj);
        }

        /// <summary>
        /// Adds ICurrentSymbol to the accepted drop types so that OnDragDrop receives such objects.
        /// </summary>
        protected override List<Type> DragDropSupportedTypes
        {
            get
            {
                var list = base.DragDropSupportedTypes;
                list.Add(typeof(ICurrentSymbol));
                return list;
            }
        }

        protected override void Table_OnDoDragDrop(object[] obj)
        {
            // prevents setting of current symbol
        }

        /// <summary>
        /// The passed symbols are ignored. The whole panel is repopulated, which restarts the
        /// calculation for the current symbol.
        /// </summary>
        public void UpdateSymbols(params Symbol[] symbols)
        {
            Populate();
        }

        /// <summary>
        /// Reads the state from the linking service registered in Initialize; it is looked up on
        /// every access.
        /// </summary>
        public LinkingState LinkingState => GetService<LinkingPluginService>().LinkingState;

        /// <summary>
        /// Subscriptions are forwarded to the linking service, so handlers attach to it and not to
        /// this panel.
        /// </summary>
        public event EventHandler<LinkingEntityEventArgs> LinkingStateChanged
        {
            add => GetService<LinkingPluginService>().LinkingStateChanged += value;
            remove => GetService<LinkingPluginService>().LinkingStateChanged -= value;
        }
    }
}
