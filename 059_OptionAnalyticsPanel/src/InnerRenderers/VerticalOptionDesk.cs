/*
 * Displays an option desk made of a toolbar, which holds a series selector between two labels,
 * above a table in which each row pairs the call and the put of one strike. AddStrikes fills the
 * table. UpdateAtm, UpdatePositions and UpdateHighlights then restyle or refill existing rows from
 * live data, and OnTick passes the tick on to the table. Typing a quantity into a call or put
 * quantity cell becomes a simulated limit order, which is built on a background task and handed to
 * the shared processor. Initialize creates the table and toolbar, so most members need it to have
 * run first. The Settings property saves and restores colours, highlight switches, the strikes
 * count and the table's own settings under fixed item names.
 */
using OptionAnalyticsPanel;
using global::OptionAnalyticsPanel.Business;
using OptionAnalyticsPanel.Renderers;
using OptionAnalyticsPanel.Items;
using OptionAnalyticsPanel.Layout;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;

namespace OptionAnalyticsPanel.InnerRenderers
{
    /// <summary>
    /// Owns two rendering controls, a table and a toolbar, and presents them as one renderer. Most
    /// of its public surface either forwards to the table or re-raises table events (context menus,
    /// edits, drag and drop, selection) as this class's own events.
    /// </summary>
    internal class VerticalOptionDesk : 
    global::OptionAnalyticsPanel.InnerRenderers.GroupRenderer, 
    global::OptionAnalyticsPanel.Business.IOptionAnalyticsData,
    IDisposable,
    TradingPlatform.PresentationLayer.Plugins.ILocalizable,
    TradingPlatform.BusinessLayer.ICustomizable
    {
        /// <summary>
        /// Used both as the toolbar's fixed layout height and as the amount added to the table
        /// height in Size, so changing it moves both together.
        /// </summary>
        public const int ToolbarHeight = 27;

        private OptionDeskVerticalTable table;
        private ToolBarRenderer toolbar;
        private ToolBarRendererLabelItem rightLabel;
        private ToolBarRendererLabelItem leftLabel;
        private ToolBarSerieSelectorButtonItem serieSelector;
        private readonly global::OptionAnalyticsPanel.Business.OptionAnalyticsProcessor processor;
        /// <summary>
        /// These two flags record whether the previous UpdateHighlights pass painted highlights. A
        /// pass made after a highlight is switched off therefore clears the cells once, and after
        /// that it skips the work.
        /// </summary>
        private bool maxVolumeHighlighted;
        private bool maxOIHighlighted;
        private bool _highlightMaxVolume;
        private Color _maxVolumeBackground;
        private Color _maxVolumeForeground;
        private bool _highlightMaxOI;
        private Color _maxOIBackground;
        private Color _maxOIForeground;

        /// <summary>
        /// Replaced by the theme's accent hover colour in OnThemeChanged, so this initial value
        /// holds only until the first theme change.
        /// </summary>
        public Color AtmColor = Color.FromArgb(7, 130, 160);
        /// <summary>
        /// Public field that is also the backing store of Series, so assigning it directly skips
        /// the selection reset done by the Series setter.
        /// </summary>
        public IList<OptionSerie> SeriesList = new List<OptionSerie>();
        /// <summary>
        /// Starts at int.MaxValue so that the first LimitStrikesCount call always takes its
        /// argument. For example, LimitStrikesCount(20) gives 20, and a later LimitStrikesCount(50)
        /// keeps 20.
        /// </summary>
        private int strikesCount = int.MaxValue;
        private List<OptionSerie> selectedSeries = new List<OptionSerie>();
        /// <summary>
        /// When false, the StrikesCount and SelectedSeries setters still refresh the selector text
        /// but do not raise their change events.
        /// </summary>
        private bool notifyChanges = true;
        /// <summary>
        /// The State setter does not run for this initial value, so the table's no-data texts stay
        /// unset until State is assigned.
        /// </summary>
        private global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState state = global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState.NoData;

        /// <summary>
        /// PricingModel, IVCalculationPrice and InterestRatePercent store nothing here. They read
        /// and write the table directly, so they need Initialize to have created it.
        /// </summary>
        public PriceModel PricingModel
        {
            get => table.PricingModel;
            set
            {
                table.PricingModel = value;
            }
        }

        public OptionPriceType IVCalculationPrice
        {
            get => table.IVCalculationPrice;
            set
            {
                table.IVCalculationPrice = value;
            }
        }

        public double InterestRatePercent
        {
            get => table.InterestRatePercent;
            set
            {
                table.InterestRatePercent = value;
            }
        }

        public event Action<NativeContextMenu> CellContextMenuReady;

        public event Action SettingsMenuClicked;

        /// <summary>
        /// Propagates visibility to both child layouts, because the table and toolbar are separate
        /// rendering controls that would otherwise stay visible on their own.
        /// </summary>
        public override bool Visible
        {
            get => base.Visible;
            set
            {
                base.Visible = value;
                table.Layout.Visible = value;
                toolbar.Layout.Visible = value;
            }
        }

        /// <summary>
        /// Series has no separate backing field: it reads and writes the public SeriesList field.
        /// </summary>
        public IList<OptionSerie> Series
        {
            get => SeriesList;
            set
            {
                // Replacing the list also resets the selection to just the first series, or to an
                // empty list for null or empty input. For example, [A, B, C] selects [A]. That
                // assignment raises SelectedSeriesChanged. Any exception from these steps is
                // swallowed, so the remaining steps are silently skipped.
                try
                {
                    SeriesList = value;
                    SelectedSeries = value == null || !value.Any() ? new List<OptionSerie>() : new List<OptionSerie>() { value.First() };
                    serieSelector?.UpdateTextButton();
                    toolbar.BGisDirty();
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes the field, refreshes the selector's button text, then raises StrikesCountChanged
        /// unless notifyChanges is false. LimitStrikesCount writes the field directly and bypasses
        /// all of this.
        /// </summary>
        public int StrikesCount
        {
            get => strikesCount;
            set
            {
                strikesCount = value;
                serieSelector?.UpdateTextButton();

                if (!notifyChanges)
                    return;

                StrikesCountChanged?.Invoke();
            }
        }
        /// <summary>
        /// The list is stored by reference, not copied, and the selector text is refreshed before
        /// listeners are told.
        /// </summary>
        public List<OptionSerie> SelectedSeries
        {
            get => selectedSeries;
            set
            {
                selectedSeries = value;
                serieSelector?.UpdateTextButton();

                if (!notifyChanges)
                    return;

                SelectedSeriesChanged?.Invoke();
            }
        }
        public event Action SelectedSeriesChanged;
        public event Action StrikesCountChanged;
        public event Action<Symbol> SymbolSelected;

        /// <summary>
        /// Every handled state makes the selector visible and sets the table's no-data message and
        /// comment. Normal clears both texts. NoData and NoSelectedData share the same message and
        /// differ only in the comment. A value outside these four cases leaves the texts unchanged,
        /// but the selector is still refreshed and the table repainted.
        /// </summary>
        public global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState State
        {
            get => state;
            set
            {
                state = value;
                switch (state)
                {
                    case global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState.Normal:
                        serieSelector.Visible = true;
                        table.NoDataMessage = string.Empty;
                        table.NoDataComment = string.Empty;
                        break;
                    case global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState.Loading:
                        serieSelector.Visible = true;
                        table.NoDataMessage = a.ax.쓴쑽();
                        table.NoDataComment = a.ax.쓴쓈();
                        break;
                    case global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState.NoData:
                        serieSelector.Visible = true;
                        table.NoDataMessage = a.ax.쓴쓛();
                        table.NoDataComment = a.ax.쓴쓸();
                        break;
                    case global::OptionAnalyticsPanel.InnerRenderers.OptionDeskState.NoSelectedData:
                        serieSelector.Visible = true;
                        table.NoDataMessage = a.ax.쓴쓛();
                        table.NoDataComment = a.ax.쓴쒄();
                        break;
                }
                serieSelector?.UpdateTextButton();
                table.BGIsDirty();
            }
        }

        /// <summary>
        /// Reports the table size with the toolbar height added. For example, a 400 x 300 table
        /// gives 400 x 327.
        /// </summary>
        public override Size Size => new Size(table.Bounds.Width, table.Bounds.Height + ToolbarHeight);

        public event TradingPlatform.PresentationLayer.Renderers.Table.Table.EditItemHandler ItemEdited;

        public event Action<object[]> DragDropStarted;
        public event Action<NativeContextMenu> HeaderContextMenuReady;

        /// <summary>
        /// Only stores the shared processor. Both controls are built later in Initialize.
        /// </summary>
        public VerticalOptionDesk(INativeWindow native, global::OptionAnalyticsPanel.Business.OptionAnalyticsProcessor shared)
    : base(native)
        {
            processor = shared;
        }

        /// <summary>
        /// Creates and initializes the table before hooking its events, then builds the toolbar.
        /// The toolbar items are added in the order left label, selector, right label. Every table
        /// handler attached here is detached in Dispose, so a new subscription needs a matching
        /// removal there.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            table = new OptionDeskVerticalTable(Window.CreateRenderingControl(a.ax.쓀쓗()), Window.ClipboardManager);
            table.Initialize();
            table.OnDoDragDrop += OnTableDoDragDrop;
            table.ContextMenuReady += OnTableContextMenuReady;
            table.HeaderContextMenuReady += OnTableHeaderContextMenuReady;
            table.OnSettingsContextMenuClick += OnSettingsContextMenuClick;
            table.AfterEditItem += OnAfterEditItem;
            table.FormatGroup += FormatGroupName;
            table.GroupIndex = 63;
            table.SelectionChanged += OnTableSelectionChanged;
            table.RTDFormulaCreated += OnRtdFormulaCreated;

            toolbar = new ToolBarRenderer(Window.CreateRenderingControl(a.ax.쒇쑿()));
            toolbar.Initialize();
            toolbar.Padding = new NativeThickness(5, 3, 0, 0);

            toolbar.AddItem(leftLabel = new ToolBarRendererLabelItem()
            {
                UseFixedWidth = true,
                Height = 18,
                ForeColor = Color.FromArgb(133, 150, 167),
                Text = TradingPlatform.BusinessLayer.loc._(a.ax.쒋(), null, a.ax.쒇쒠()).ToUpper(),
            });
            toolbar.AddItem(serieSelector = new ToolBarSerieSelectorButtonItem(this)
            {
                Width = 195,
                Height = 20,
                TextCorrectionY = -2,
                FontBrush = new SolidBrush(Color.FromArgb(186, 199, 215)),
                FontBrushDisabled = new SolidBrush(Color.FromArgb(83, 92, 101)),
                ContentType = ToolBarRendererButtonItemContentType.TextWithImage,
                Text = TradingPlatform.BusinessLayer.loc._(a.ax.쓴쒏(), null, a.ax.쒇쒠()),
                Padding = 5,
            });

            // Only column 31 keeps sorting enabled, even though sorting is switched on for the
            // table as a whole.
            table.NoDataGlyph = a.ax.쓴쓄();
            table.AllowSorting = true;

            for (int i = 0; i < table.columns.Count; i++)
            {
                table.columns[i].UseSorting = i == 31;
            }

            toolbar.AddItem(rightLabel = new ToolBarRendererLabelItem()
            {
                UseFixedWidth = true,
                Height = 18,
                ForeColor = Color.FromArgb(133, 150, 167),
                Text = TradingPlatform.BusinessLayer.loc._(a.ax.쓩(), null, a.ax.쒇쒠()).ToUpper()
            });
        }

        /// <summary>
        /// The generated formula text goes straight to the window's clipboard. Nothing else is done
        /// with it.
        /// </summary>
        private void OnRtdFormulaCreated(string str)
        {
            Window.ClipboardManager.SetTextToClipboard(str);
        }

        /// <summary>
        /// Raises SymbolSelected only when the last mouse-down position resolves to a call or put
        /// symbol, as decided by GetMouseDownSymbol. Otherwise the selection change is ignored.
        /// </summary>
        private void OnTableSelectionChanged(object sender, EventArgs e)
        {
            Symbol symbol = GetMouseDownSymbol();
            if (symbol != null)
                SymbolSelected?.Invoke(symbol);
        }

        /// <summary>
        /// The toolbar and table are placed in the same grid row, column and column span. The
        /// toolbar is pinned to the top with a fixed height and its own margin, while the table
        /// also takes the row span and the main margin. The null checks let this run before
        /// Initialize without effect.
        /// </summary>
        public void ApplyLayout(PanelPosition rendering)
        {
            if (toolbar != null)
            {
                toolbar.Layout.VerticalAlignment = NativeVerticalAlignment.Top;
                toolbar.Layout.Height = ToolbarHeight;
                toolbar.Layout.Row = rendering.Row;
                toolbar.Layout.Column = rendering.Column;
                toolbar.Layout.ColumnSpan = rendering.ColumnSpan;
                toolbar.Layout.Margin = rendering.ToolbarMargin;
            }

            if (table != null)
            {
                table.Layout.Column = rendering.Column;
                table.Layout.ColumnSpan = rendering.ColumnSpan;
                table.Layout.Row = rendering.Row;
                table.Layout.RowSpan = rendering.RowSpan;
                table.Layout.Margin = rendering.Margin;
            }
        }

        /// <summary>
        /// The selector tooltip is localized here rather than in Initialize, so it exists only
        /// after the first Localize call.
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            table?.Localize();
            if (serieSelector != null)
                serieSelector.Tooltip = TradingPlatform.BusinessLayer.loc._(a.ax.쓴쒀(), null, a.ax.쒇쒠());
        }

        /// <summary>
        /// Each call builds a fresh list on top of the base settings. The item names used here are
        /// the same ones the setter looks up, which is what makes a save and restore round trip
        /// work. The table's own settings travel as a hidden nested group, and the strikes count as
        /// a hidden integer.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                // Read before anything is added, so the nested group holds only the table's own
                // items, not the ones this getter appends.
                var del = table.Settings;

                settings.Add(new SettingItemColor(a.ax.쒇쒯(), table.InTheMoneyColor)
                    { Text = TradingPlatform.BusinessLayer.loc._(a.ax.쒇쒒(), null, a.ax.쒇쒠()) });
                settings.Add(new SettingItemColor(a.ax.쒇쓕(), table.OutOfMoneyColor)
                    { Text = TradingPlatform.BusinessLayer.loc._(a.ax.쒇쒞(), null, a.ax.쒇쒠()) });
                // Each pair-colour item carries foreground as the first colour and background as
                // the second, plus a checkbox holding the on/off switch. The setter unpacks them
                // in the same order.
                settings.Add(new SettingItemPairColor(a.ax.쒇쓋(),
                    new PairColor(MaxVolumeForeground, MaxVolumeBackground, TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒵(), null, a.ax.쒇쒠()), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쓢(), null, a.ax.쒇쒠())))
                    { Text = TradingPlatform.BusinessLayer.loc._(a.ax.쑻쓀(), null, a.ax.쒇쒠()), WithCheckBox = true, Checked = HighlightMaxVolume });
                settings.Add(new SettingItemPairColor(a.ax.쑻쓴(),
                    new PairColor(MaxOIForeground, MaxOIBackground, TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒵(), null, a.ax.쒇쒠()), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쓢(), null, a.ax.쒇쒠())))
                    { Text = TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒇(), null, a.ax.쒇쒠()), WithCheckBox = true, Checked = HighlightMaxOI });
                settings.Add(new SettingItemGroup(a.ax.쑻쑻(), del) { VisibilityMode = VisibilityMode.Hidden});
                settings.Add(new SettingItemInteger(a.ax.쑻쒁(), StrikesCount) { VisibilityMode = VisibilityMode.Hidden});

                return settings;
            }
            // Each entry is looked up by name and type-checked, so a missing or differently typed
            // item is skipped and the current value stays. The nested table list is applied first,
            // and the whole top-level list is handed to the table last.
            set
            {
                base.Settings = value;

                if (value.GetItemByName(a.ax.쑻쑻()) is SettingItemGroup tableGroup && tableGroup.Value is List<SettingItem> tableSettings)
                {
                    table.Settings = tableSettings;
                }

                if (value.GetItemByName(a.ax.쒇쒯()) is SettingItemColor inTheMoneyItem)
                {
                    table.InTheMoneyColor = (Color) inTheMoneyItem.Value;
                }

                if (value.GetItemByName(a.ax.쒇쓋()) is SettingItemPairColor maxVolumeItem)
                {
                    // Color1 is the foreground and Color2 the background, matching how the getter
                    // built the pair.
                    var p = (PairColor) maxVolumeItem.Value;
                    MaxVolumeForeground = p.Color1;
                    MaxVolumeBackground = p.Color2;
                    HighlightMaxVolume = maxVolumeItem.Checked;
                }

                if (value.GetItemByName(a.ax.쑻쓴()) is SettingItemPairColor maxOIItem)
                {
                    var p = (PairColor) maxOIItem.Value;
                    MaxOIForeground = p.Color1;
                    MaxOIBackground = p.Color2;
                    HighlightMaxOI = maxOIItem.Checked;
                }

                if (value.GetItemByName(a.ax.쒇쓕()) is SettingItemColor outOfMoneyItem)
                {
                    table.OutOfMoneyColor = (Color) outOfMoneyItem.Value;
                }

                // Goes through the property rather than the field, so restoring settings also
                // raises StrikesCountChanged.
                if (value.GetItemByName(a.ax.쑻쒁()) is SettingItemInteger strikesCountItem)
                {
                    StrikesCount = (int) strikesCountItem.Value;
                }

                // The table receives the full top-level list after its nested group, so anything
                // it reads from this list is applied last.
                table.Settings = value;
            }
        }

        /// <summary>
        /// Detaches every handler that Initialize attached before disposing the table, then
        /// disposes the toolbar. The null checks cover a desk that was never initialized.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            if (table != null)
            {
                table.OnDoDragDrop -= OnTableDoDragDrop;
                table.AfterEditItem -= OnAfterEditItem;
                table.FormatGroup -= FormatGroupName;
                table.SelectionChanged -= OnTableSelectionChanged;
                table.ContextMenuReady -= OnTableContextMenuReady;
                table.HeaderContextMenuReady -= OnTableHeaderContextMenuReady;
                table.OnSettingsContextMenuClick -= OnSettingsContextMenuClick;
                table.RTDFormulaCreated -= OnRtdFormulaCreated;
                table.Dispose();
            }

            toolbar?.Dispose();
        }

        private void OnTableHeaderContextMenuReady(NativeContextMenu obj)
        {
            HeaderContextMenuReady?.Invoke(obj);
        }

        /// <summary>
        /// When the mouse-down cell resolves to a symbol, six open-plugin items and a separator are
        /// inserted at the top, ahead of the table's own items. CellContextMenuReady is raised
        /// either way, so listeners can still add items to a menu that has no symbol.
        /// </summary>
        private void OnTableContextMenuReady(NativeContextMenu obj)
        {
            var sym = GetMouseDownSymbol();
            if (sym != null)
            {
                obj.Items.InsertRange(0, new List<NativeMenuItem>()
                {
                    CreateOpenPluginMenuItem(a.ax.쓴쓗(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쓺(), null, a.ax.쒇쒠()), sym),
                    CreateOpenPluginMenuItem(a.ax.쑻쓠(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒤(), null, a.ax.쒇쒠()), sym),
                    CreateOpenPluginMenuItem(a.ax.쑻쓖(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쓯(), null, a.ax.쒇쒠()), sym),
                    CreateOpenPluginMenuItem(a.ax.쓴쒷(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒉(), null, a.ax.쒇쒠()), sym),
                    CreateOpenPluginMenuItem(a.ax.쓴쓝(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒊(), null, a.ax.쒇쒠()), sym),
                    CreateOpenPluginMenuItem(a.ax.쑻쓏(), TradingPlatform.BusinessLayer.loc._(a.ax.쑻쒹(), null, a.ax.쒇쒠()), sym),
                    new NativeMenuSeparator(),
                });
            }
            CellContextMenuReady?.Invoke(obj);
        }

        /// <summary>
        /// Listeners are notified first, through InvokeSafely. Then a plugin-open command is sent
        /// that carries the table itself as a parameter.
        /// </summary>
        private void OnSettingsContextMenuClick()
        {
            SettingsMenuClicked?.InvokeSafely();
            TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = a.ax.쑻쒜(),
                Marker = a.ax.쑻쒌(),
                Parameters = new PluginParameters()
                    .Add(a.ax.쓴쓨(), a.ax.쑻쒌())
                    .Add(a.ax.쑻쒿(), table)
            });
        }

        /// <summary>
        /// Resolves a symbol only for a plain data cell. The mouse-down must be in the cell zone,
        /// not on a grouped row, not on column 31, with a row index inside RowsArray, and on a row
        /// holding an OptionDeskVerticalItem. GetSymbol then chooses call or put from the
        /// mouse-down column.
        /// </summary>
        private Symbol GetMouseDownSymbol()
        {
            var info = table.LastMouseDownInfo;
            return
                info != null
                    && !info.GroupedRow
                    && info.Zone == TableZone.Cell
                    && info.ColumnIndex != 31 
                    && info.RowIndex != -1
                    && table.RowsArray.Count > info.RowIndex
                    && table.RowsArray[info.RowIndex].item is OptionDeskVerticalItem
                ? GetSymbol(table.LastMouseDownInfo.ColumnIndex, table.LastMouseDownInfo.RowIndex) : null;
        }

        /// <summary>
        /// The order is built and sent on a background task, while ItemEdited is raised at once on
        /// the calling thread without waiting for it. For example, typing -2 into column 8 gives a
        /// quantity of -2, a side chosen from that sign, and the call's Bid as the price, or its
        /// Ask if the side is Buy.
        /// </summary>
        private void OnAfterEditItem(object obj, TableItem item, int column_index, object value, int action)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (item is OptionDeskVerticalItem)
                {
                    var item_casted = (OptionDeskVerticalItem) item;
                    var new_order_parameters = new PaperModifyRequest();
                    // The typed quantity is signed. Zero sends nothing, and the sign is passed to
                    // Converter.GetSideByQuantity to pick the side.
                    new_order_parameters.Quantity = Convert.ToDouble(value);
                    if (new_order_parameters.Quantity == 0)
                        return;

                    // Column 8 maps to the row's call and column 54 to its put, matching the two
                    // cells AddStrikes makes editable.
                    Symbol symbol = null;
                    switch (column_index)
                    {
                        case 8:
                            symbol = item_casted.CallSymbol;
                            break;
                        case 54:
                            symbol = item_casted.PutSymbol;
                            break;
                    }

                    // The order symbol is fetched again from Core using the row symbol's info,
                    // rather than reusing the row's instance.
                    new_order_parameters.Symbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(symbol.CreateInfo());
                    new_order_parameters.Side = Converter.GetSideByQuantity(new_order_parameters.Quantity);

                    // Takes the first allowed order type whose behaviour is Limit. If none exists,
                    // OrderTypeId is null.
                    new_order_parameters.OrderTypeId = new_order_parameters.Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(x => x.Behavior == OrderTypeBehavior.Limit)?.Id;

                    // The price follows the side: a buy uses the option's Ask and a sell its Bid.
                    switch (column_index)
                    {
                        case 8:
                            new_order_parameters.Price = new_order_parameters.Side == Side.Buy ? item_casted.CallSymbol.Ask : item_casted.CallSymbol.Bid;
                            break;
                        case 54:
                            new_order_parameters.Price = new_order_parameters.Side == Side.Buy ? item_casted.PutSymbol.Ask : item_casted.PutSymbol.Bid;
                            break;
                    }

                    // Always uses the simulation method. Nothing is sent when no processor was
                    // supplied.
                    processor?.ProcessRequestManageProcess(new_order_parameters, OA_PaperSendOrderToAPIMethods.Simulation);
                }
            });
            ItemEdited?.Invoke(obj, item, column_index, value, action);
        }

        /// <summary>
        /// Each dragged row item gets its CurrentSymbol set from the cell at the last mouse-down
        /// position before DragDropStarted is raised.
        /// </summary>
        private void OnTableDoDragDrop(object[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] is OptionDeskVerticalItem rowItem)
                    rowItem.CurrentSymbol = GetSymbol(table.LastMouseDownInfo.ColumnIndex, table.LastMouseDownInfo.RowIndex);
            }

            DragDropStarted?.Invoke(items);
        }

        /// <summary>
        /// Group captions are whatever Converter.GetDisplayUniqueId returns for the group value.
        /// </summary>
        private string FormatGroupName(string column)
        {
            return Converter.GetDisplayUniqueId(column);
        }

        /// <summary>
        /// Reset and ClearAll both end in table.ClearAll. No desk state such as series, strikes
        /// count or highlight flags is reset.
        /// </summary>
        public void Reset()
        {
            ClearAll();
        }

        public void ClearAll()
        {
            table.ClearAll();
        }

        /// <summary>
        /// Each label gets half of the width left after the selector plus five pixels. That uses
        /// the selector width from before this call. For example, width 500 and selector 195 give
        /// (500 - 200) / 2 = 150 for each label. Above 300 pixels the labels show and the selector
        /// returns to 195. Otherwise the labels hide and the selector takes width minus 10, such as
        /// 240 for 250, but only if that is at least MinCorrectWidth.
        /// </summary>
        public void UpdateToolbarLayout()
        {
            if (toolbar == null)
                return;

            var width = toolbar.Layout.Width;
            var width2 = serieSelector.Width + 5;
            rightLabel.FixedWidth = leftLabel.FixedWidth = (int) (width - width2) / 2;

            if (width > 300)
            {
                rightLabel.Visible = leftLabel.Visible = true;
                serieSelector.Width = 195;
            }
            else
            {
                rightLabel.Visible = leftLabel.Visible = false;
                int width3 = (int) width - 10;

                if (serieSelector.MinCorrectWidth <= width3)
                    serieSelector.Width = width3;
            }

            toolbar.BGisDirty();
        }

        /// <summary>
        /// Builds one row per distinct strike. If a strike has several puts or several calls, the
        /// last one wins, and other option types are ignored. Rows are added one by one, then the
        /// table is resorted and fully expanded once at the end.
        /// </summary>
        public void AddStrikes(IList<Symbol> symbols, OptionSerie serie, Symbol symbolUndSymbol)
        {
            foreach (var strike in symbols.GroupBy(x => x.StrikePrice))
            {
                Symbol putSymbol = null;
                Symbol callSymbol = null;

                foreach (var option in strike)
                {
                    if (option.OptionType == TradingPlatform.BusinessLayer.OptionType.Put)
                        putSymbol = option;
                    else if (option.OptionType == TradingPlatform.BusinessLayer.OptionType.Call)
                        callSymbol = option;
                }

                var deskItem = new OptionDeskVerticalItem()
                {
                    StrikePrice = strike.Key,
                    ExpirationDate = serie.ExpirationDate,
                    Underlier = symbolUndSymbol,
                    PutSymbol = putSymbol,
                    CallSymbol = callSymbol,
                };

                var row = table.AddItem(deskItem);

                // Cells 8 and 54 are unlocked even when that side has no option, but the numeric
                // editor is attached only when the symbol exists.
                row.cells[8].ReadOnly = false;
                if (callSymbol != null)
                {
                    // The editor steps by the option's MinLot and shows as many decimals as MinLot
                    // has. For example, a MinLot of 0.01 gives an increment of 0.01 with two
                    // decimal places.
                    row.cells[8].QuickTableEditingInfo = new TableEditingInfo()
                    {
                        ControlType = ControlType.Numeric,
                        Settings = new SettingItemDouble(a.ax.쒹(), 0)
                        {
                            Increment = callSymbol.MinLot,
                            DecimalPlaces = CoreMath.GetValuePrecision((decimal) callSymbol.MinLot),
                            UseTradingNumeric = true
                        }
                    };
                }
                row.cells[54].ReadOnly = false;
                if (putSymbol != null)
                {
                    row.cells[54].QuickTableEditingInfo = new TableEditingInfo()
                    {
                        ControlType = ControlType.Numeric,
                        Settings = new SettingItemDouble(a.ax.쒹(), 0)
                        {
                            Increment = putSymbol.MinLot,
                            DecimalPlaces = CoreMath.GetValuePrecision((decimal) putSymbol.MinLot),
                            UseTradingNumeric = true
                        }
                    };
                }

                // Each row subscribes to quotes as soon as it is built and is flagged as updated,
                // so its cells take data from the first refresh on.
                deskItem.UpdateQuotesSubscription();
                deskItem.IsUpdated = true;
            }

            table.Resort();
            table.ExpandAll();
        }

        /// <summary>
        /// Updates the row that holds this symbol as its call or put. Put symbols set PutOIPrev and
        /// every other type sets CallOIPrev. If no row holds the symbol, the value is dropped.
        /// </summary>
        public void SetPreviousOpenInterest(Symbol symbol, double previousOpenInterest)
        {
            var item = FindRowItem(symbol);
            if (item != null)
            {
                if (symbol.OptionType == TradingPlatform.BusinessLayer.OptionType.Put)
                    item.PutOIPrev = previousOpenInterest;
                else
                    item.CallOIPrev = previousOpenInterest;
            }
        }

        /// <summary>
        /// Linear scan that returns the first row whose call or put is the same as the given
        /// symbol. Exceptions are logged and produce null.
        /// </summary>
        private OptionDeskVerticalItem FindRowItem(Symbol symb)
        {
            try
            {
                for (int i = 0; i < table.RowsArray.Count; i++)
                {
                    if (table.RowsArray[i].item is OptionDeskVerticalItem)
                    {
                        var rowItem = (OptionDeskVerticalItem) table.RowsArray[i].item;
                        if (rowItem.CallSymbol == symb || rowItem.PutSymbol == symb)
                            return rowItem;
                    }
                }
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }

            return null;
        }

        public void OnTick()
        {
            if (table != null)
            {
                table.OnTickAsync();
            }
        }

        /// <summary>
        /// Overwrites both highlight colour pairs and the ATM colour with theme colours. This
        /// replaces values restored from Settings, and the new colours show on the next
        /// UpdateHighlights or UpdateAtm pass.
        /// </summary>
        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            MaxVolumeBackground = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.BuyColor;
            MaxVolumeForeground = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            MaxOIBackground = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.BuyColor;
            MaxOIForeground = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            AtmColor = TradingPlatform.PresentationLayer.Plugins.Application.Instance.Themes.SelectedTheme.AccentHoverColor;
        }

        /// <summary>
        /// Walks the rows in table order. The call marker ends on the last row whose call strike is
        /// at or below the price, and the put marker on the first row whose put strike is above it.
        /// Both marked rows get AtmColor in column 31 and every other row has it cleared. For
        /// example, rows 90, 100, 110 with a price of 105 mark 100 for the call and 110 for the
        /// put.
        /// </summary>
        public void UpdateAtm(double underlierPrice)
        {
            try
            {
                if (table == null)
                    return;

                var callATM = -1;
                var putATM = -1;

                for (var index = 0; index < table.RowsArray.Count; index++)
                {
                    var item = table.RowsArray[index].item as OptionDeskVerticalItem;
                    if (item != null)
                    {
                        var verticalItemType = global::OptionAnalyticsPanel.OptionDeskVerticalItemType.None;
                        if (item.CallSymbol != null && item.CallSymbol.StrikePrice <= underlierPrice)
                        {
                            verticalItemType = global::OptionAnalyticsPanel.OptionDeskVerticalItemType.CallStrikeLessATM;
                            callATM = index;
                        }

                        // When both conditions hold for one row, the put type overwrites the call
                        // type in ItemType.
                        if (item.PutSymbol != null && item.PutSymbol.StrikePrice > underlierPrice)
                        {
                            verticalItemType = global::OptionAnalyticsPanel.OptionDeskVerticalItemType.PutStrikeMoreATM;
                            if (putATM == -1)
                                putATM = index;
                        }

                        table.RowsArray[index].cells[31].BackColor = Color.Empty;
                        item.ItemType = verticalItemType;
                    }
                }

                if (callATM != -1)
                    table.RowsArray[callATM].cells[31].BackColor = AtmColor;

                if (putATM != -1)
                    table.RowsArray[putATM].cells[31].BackColor = AtmColor;
            }
            catch
            {
            }

            table.BGIsDirty();
        }

        /// <summary>
        /// Sums position quantities per symbol across positions on the same connection as the given
        /// symbol. For example, +3 and -1 on one option give 2. Rows with no matching position get
        /// NaN, and a null argument gives NaN for every row.
        /// </summary>
        public void UpdatePositions(Symbol obj)
        {
            try
            {
                var dictionary = new Dictionary<Symbol, double>();
                if (obj != null)
                {
                    foreach (var position in TradingPlatform.BusinessLayer.Core.Instance.Positions.Where(x => x.ConnectionId == obj.ConnectionId).ToList())
                    {
                        if (dictionary.ContainsKey(position.Symbol))
                            dictionary[position.Symbol] += position.Quantity;
                        else
                            dictionary[position.Symbol] = position.Quantity;
                    }
                }

                for (var index = 0; index < table.RowsArray.Count; index++)
                {
                    if (table.RowsArray[index].item is OptionDeskVerticalItem item)
                    {
                        if (item.CallSymbol != null && dictionary.TryGetValue(item.CallSymbol, out var num))
                            item.CallRealPosQnt = num;
                        else
                            item.CallRealPosQnt = double.NaN;
                        if (item.PutSymbol != null && dictionary.TryGetValue(item.PutSymbol, out var num_2))
                            item.PutRealPosQnt = num_2;
                        else
                            item.PutRealPosQnt = double.NaN;
                    }
                }
                table.BGIsDirty();
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Returns early only when both highlights are off and neither was painted last time.
        /// Otherwise the first pass gathers per-expiration maxima of call and put volume and open
        /// interest, each starting from 0. The second pass paints every cell that equals its
        /// maximum, so ties all light up; for example, call volumes 5, 12, 12 highlight both 12s.
        /// When all values are 0, every cell with that option matches.
        /// </summary>
        public void UpdateHighlights()
        {
            try
            {
                if (!HighlightMaxVolume && !HighlightMaxOI && !maxOIHighlighted && !maxVolumeHighlighted)
                    return;

                var valuesMaxVolC = new Dictionary<DateTime, double>();
                var valuesMaxVolP = new Dictionary<DateTime, double>();
                var valuesMaxOIC = new Dictionary<DateTime, double>();
                var valuesMaxOIP = new Dictionary<DateTime, double>();
                for (var index = 0; index < table.RowsArray.Count; index++)
                {
                    var item = table.RowsArray[index].item as OptionDeskVerticalItem;
                    if (item != null)
                    {
                        // Maxima are gathered only when at least one highlight is on. The clearing
                        // branches below never read the dictionaries, so skipping this loop is
                        // safe for them.
                        if (HighlightMaxVolume || HighlightMaxOI)
                        {
                            if (item.CallSymbol != null)
                            {
                                if (!valuesMaxVolC.TryGetValue(item.ExpirationDate, out var valMaxVolC))
                                    valuesMaxVolC[item.ExpirationDate] = valMaxVolC = 0;
                                valuesMaxVolC[item.ExpirationDate] = Math.Max(valMaxVolC, item.CallSymbol.Volume);

                                if (!valuesMaxOIC.TryGetValue(item.ExpirationDate, out var valMaxOIC))
                                    valuesMaxOIC[item.ExpirationDate] = valMaxOIC = 0;
                                valuesMaxOIC[item.ExpirationDate] = Math.Max(valMaxOIC, item.CallSymbol.OpenInterest);
                            }

                            if (item.PutSymbol != null)
                            {
                                if (!valuesMaxVolP.TryGetValue(item.ExpirationDate, out var valMaxVolP))
                                    valuesMaxVolP[item.ExpirationDate] = valMaxVolP = 0;
                                valuesMaxVolP[item.ExpirationDate] = Math.Max(valMaxVolP, item.PutSymbol.Volume);

                                if (!valuesMaxOIP.TryGetValue(item.ExpirationDate, out var valMaxOIP))
                                    valuesMaxOIP[item.ExpirationDate] = valMaxOIP = 0;
                                valuesMaxOIP[item.ExpirationDate] = Math.Max(valMaxOIP, item.PutSymbol.OpenInterest);
                            }
                        }
                    }
                }

                for (var index = 0; index < table.RowsArray.Count; index++)
                {
                    var item = table.RowsArray[index].item as OptionDeskVerticalItem;
                    if (item != null)
                    {
                        if (HighlightMaxVolume)
                        {
                            // The null check comes before the dictionary read, so an expiration
                            // with no call or no put never has its missing key looked up.
                            HighlightCell(item.QuickTableRow, item.CallSymbol != null && item.CallSymbol.Volume == valuesMaxVolC[item.ExpirationDate], 15, MaxVolumeBackground, MaxVolumeForeground);
                            HighlightCell(item.QuickTableRow, item.PutSymbol != null && item.PutSymbol.Volume == valuesMaxVolP[item.ExpirationDate], 47, MaxVolumeBackground, MaxVolumeForeground);
                        }
                        else if (maxVolumeHighlighted)
                        {
                            HighlightCell(item.QuickTableRow, false, 15, Color.Empty, Color.Empty);
                            HighlightCell(item.QuickTableRow, false, 47, Color.Empty, Color.Empty);
                        }

                        if (HighlightMaxOI)
                        {
                            HighlightCell(item.QuickTableRow, item.CallSymbol != null && item.CallSymbol.OpenInterest == valuesMaxOIC[item.ExpirationDate], 27, MaxOIBackground, MaxOIForeground);
                            HighlightCell(item.QuickTableRow, item.PutSymbol != null && item.PutSymbol.OpenInterest == valuesMaxOIP[item.ExpirationDate], 35, MaxOIBackground, MaxOIForeground);
                        }
                        else if (maxOIHighlighted)
                        {
                            HighlightCell(item.QuickTableRow, false, 27, Color.Empty, Color.Empty);
                            HighlightCell(item.QuickTableRow, false, 35, Color.Empty, Color.Empty);
                        }
                    }
                }

                // Records what this pass painted, so the next call knows whether clearing is still
                // needed.
                maxVolumeHighlighted = HighlightMaxVolume;
                maxOIHighlighted = HighlightMaxOI;
                table.BGIsDirty();
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Writes a colour only when it differs from the current one. A false flag resets both
        /// colours to empty instead of using back and fore.
        /// </summary>
        private void HighlightCell(TableRow row, bool b, int i, Color back, Color fore)
        {
            if (b)
            {
                if (row.cells[i].BackColor != back)
                    row.cells[i].BackColor = back;
                if (row.cells[i].ForeColor != fore)
                    row.cells[i].ForeColor = fore;
            }
            else
            {
                if (row.cells[i].BackColor != Color.Empty)
                    row.cells[i].BackColor = Color.Empty;
                if (row.cells[i].ForeColor != Color.Empty)
                    row.cells[i].ForeColor = Color.Empty;
            }
        }

        /// <summary>
        /// These six properties only store values. Changes show up only when UpdateHighlights next
        /// runs.
        /// </summary>
        public bool HighlightMaxVolume
        {
            get => _highlightMaxVolume;
            set => _highlightMaxVolume = value;
        }

        public Color MaxVolumeBackground
        {
            get => _maxVolumeBackground;
            set => _maxVolumeBackground = value;
        }

        public Color MaxVolumeForeground
        {
            get => _maxVolumeForeground;
            set => _maxVolumeForeground = value;
        }

        public bool HighlightMaxOI
        {
            get => _highlightMaxOI;
            set => _highlightMaxOI = value;
        }

        public Color MaxOIBackground
        {
            get => _maxOIBackground;
            set => _maxOIBackground = value;
        }

        public Color MaxOIForeground
        {
            get => _maxOIForeground;
            set => _maxOIForeground = value;
        }

        public IList<NativeMenuItem> ContextMenuItems => table.ContextMenuItems;

        public System.Drawing.Font DefaultFont => table.Font;

        /// <summary>
        /// Negative counts are ignored, and the stored count can only go down. The field is written
        /// directly, so no selector refresh or StrikesCountChanged event follows.
        /// </summary>
        public void LimitStrikesCount(int count)
        {
            if (count < 0) return;
            strikesCount = Math.Min(strikesCount, count);
        }

        /// <summary>
        /// Clicking sends a plugin-open command. Its callback, for plugins that implement
        /// ICurrentSymbol, fetches the symbol again from Core on a background task and assigns it.
        /// Other plugins open without a symbol.
        /// </summary>
        private NativeMenuItem CreateOpenPluginMenuItem(string pluginName, string text, Symbol eq)
        {
            return new NativeMenuItem()
            {
                Text = text,
                Action = menuItem =>
                {
                    TradingPlatform.PresentationLayer.Plugins.Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
                    {
                        Name = pluginName,
                        CommandCallback = (Action<IPlugin>) (plugin =>
                        {
                            if (!(plugin is ICurrentSymbol))
                                return;
                            var currentSymbol = (ICurrentSymbol) plugin;

                            Task.Factory.StartNew((Action) (() =>
                            {
                                var symbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(eq.CreateInfo());
                                currentSymbol.CurrentSymbol = symbol;
                            }));
                        })
                    });
                }
            };
        }

        /// <summary>
        /// Checks only the upper row bound and the row item type. The call or put choice comes from
        /// the column of LastMouseDownInfo: below 31 gives the call, above 31 the put, and 31
        /// itself gives null.
        /// </summary>
        private Symbol GetSymbol(int columnIndex, int rowIndex)
        {
            if (table.RowsArray.Count <= rowIndex)
                return null;
            if (!(table.RowsArray[rowIndex].item is OptionDeskVerticalItem))
                return null;
            var rowItem = (OptionDeskVerticalItem) table.RowsArray[rowIndex].item;
            
            if (table.LastMouseDownInfo.ColumnIndex > 31)
                return rowItem.PutSymbol;
            if (table.LastMouseDownInfo.ColumnIndex < 31)
                return rowItem.CallSymbol;
            return null;
        }
    }
}
