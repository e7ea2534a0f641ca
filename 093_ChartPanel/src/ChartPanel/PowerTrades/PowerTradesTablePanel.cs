/*
 * Hosts a table plugin that lists power-trades areas as rows, with a market-depth table fed by a
 * MarketDepthDataProvider. Both sit in a three-row window grid with a splitter in the middle row.
 * Plugin events push areas in, clear the table, select rows by time and toggle visibility, and
 * selecting a row raises an event carrying that area's left time. The view mode of
 * PowerTradesSettings and the plugin's visibility flag decide which table is shown, and visibility
 * updates end in OnLayoutUpdated placing the controls. Per-symbol calculation settings live in a
 * static cache shared by all instances: they are saved when the symbol changes and restored when a
 * cached symbol is selected.
 */
namespace ChartPanel.PowerTrades
{

using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;
using TradingPlatform.PresentationLayer.Renderers.Table;
using System.Collections.Generic;
using System.Drawing;
using a;
using PowerTradesRowTableItem = global::ChartPanel.Internal.PowerTradesTableItem;
using PowerTradesDomTableItem = global::ChartPanel.Internal.MarketDepthTableItem;
using PowerTradesClosedTradesValue = global::ChartPanel.Internal.PowerTradesTableSettings;
using PowerTradesPriceValue = global::ChartPanel.Internal.MarketDepthTableSettings;

public partial class PowerTradesTablePanel : TablePlugin, IEmbeddedChartPlugin, IPowerTradesTableContainer
{
    /// <summary>
    /// The field is static, so every panel instance reads and writes the same per-symbol settings.
    /// It is keyed by Symbol, so lookups depend on Symbol's equality and hashing.
    /// </summary>
    static private Dictionary<Symbol, IList<SettingItem>> settingsForSymbolCache = new Dictionary<Symbol, IList<SettingItem>>();
    private TradingPlatform.BusinessLayer.TimeZone timeZone;
    
    /// <summary>
    /// ReinitializeGrid falls back to this scale when no value is passed or the stored value fails
    /// the IsNanOrDefault check. With 1, the first grid row gets exactly the 100-unit base height.
    /// </summary>
    private const double DefaultResultsScale = 1;
    
    /// <summary>
    /// This is true only around programmatic row selection in OnSelectTimeEvent. While it is set,
    /// OnTableSelectionChanged does not raise its own selection event for a selection that itself
    /// came from an event.
    /// </summary>
    private bool isSelectingByEvent;
    /// <summary>
    /// OnLayoutUpdated always places this in grid row 1, and it is shown only when both tables are
    /// visible.
    /// </summary>
    private INativeControl splitter;
    private IMarketDepthPanelSettingsSet marketDepthSettings;
    private IPowerTradesRendererPresetSettingsSet powerTradesSettings;
    private IFormattedValueProvider formattedValueProvider;
    /// <summary>
    /// One shared value object is passed to every market-depth row item. It receives the symbol,
    /// the formatter and the largest ask/bid size from this panel.
    /// </summary>
    private PowerTradesPriceValue priceValue;
    /// <summary>
    /// One shared value object is passed to every power-trades row. It receives the symbol, the
    /// formatter and the time zone from this panel.
    /// </summary>
    private PowerTradesClosedTradesValue closedTradesValue;
    
    private MarketDepthDataProvider marketDepthDataProvider;
    private Table marketDepthTable;
    /// <summary>
    /// The visibility plugin event sets this flag. Combined with the view mode, it decides whether
    /// each table is shown and whether the depth provider is active, and it also gates the depth
    /// refresh in Populate.
    /// </summary>
    private bool isPluginVisible;
    private Symbol currentSymbol;
    
    /// <summary>
    /// Describes the plugin to the host: a panel window with no browser and no taskbar entry. It
    /// also lists the five event names this panel subscribes to, unsubscribes from or raises below.
    /// </summary>
    public static PluginInfo GetInfo()
    {
        NativeWindowParameters nwp = NativeWindowParameters.Panel;
        nwp.BrowserUsageType = BrowserUsageType.DoNotCreate;
        nwp.ShowInTaskbar = false;
        return new PluginInfo {
            Name = PowerTradesTablePanel_m.ć1,
            WindowParameters = nwp,
            FolderName = table_m.Ę1,
            SupportedEvents = new string[] { PowerTradesTablePanel_m.ć2, table_m.ć3, PowerTradesTablePanel_m.ć4, PowerTradesTablePanel_m.ć5, PowerTradesTablePanel_m.ć6 }
        };
    }
    
    public IMarketDepthPanelSettingsSet MarketDepthSettings {
        get {
            return marketDepthSettings;
        }
        // The setter unsubscribes from the old set before replacing it, so the discarded set's
        // events stop reaching this panel. Subscribing then applies visibility, colors and the
        // level count of the new set.
        set {
            UnsubscribeMarketDepthSettings();
            marketDepthSettings = value;
            SubscribeMarketDepthSettings(MarketDepthSettings);
        }
    }
    
    public IPowerTradesRendererPresetSettingsSet PowerTradesSettings {
        get {
            return powerTradesSettings;
        }
        set {
            // Uses the same swap pattern: the setter detaches from the previous preset, then
            // attaches to the new one. Assigning null only detaches, which is what Dispose relies
            // on.
            if (powerTradesSettings != null) {
                powerTradesSettings.OnPowerTradesCalculationSettingsChanged -= OnCalculationSettingsChanged;
                powerTradesSettings.OnViewModeChanged -= OnViewModeChanged;
            }
            
            powerTradesSettings = value;
            if (powerTradesSettings != null) {
                powerTradesSettings.OnPowerTradesCalculationSettingsChanged += OnCalculationSettingsChanged;
                powerTradesSettings.OnViewModeChanged += OnViewModeChanged;
            }
        }
    }
    
    public IFormattedValueProvider FormattedValueProvider {
        get {
            return formattedValueProvider;
        }
        // The provider is forwarded to both shared value objects without null checks. It must
        // therefore be set only after priceValue and closedTradesValue exist, or a
        // NullReferenceException follows.
        set {
            formattedValueProvider = value;
            priceValue.FormattedValueProvider = value;
            closedTradesValue.FormattedValueProvider = value;
        }
    }
    
    private bool IsPluginVisible {
        get {
            return isPluginVisible;
        }
        // Every assignment, even of an unchanged value, reapplies visibility to both tables and
        // redoes the layout.
        set {
            isPluginVisible = value;
            UpdateVisibility();
        }
    }
    /// <summary>
    /// The base table uses this as its row item type; each read creates a new empty item.
    /// </summary>
    protected override TradingPlatform.PresentationLayer.Renderers.Table.TableItem AssociatedTableItem
    {
        get {
            return new PowerTradesRowTableItem();
        }
    }
    public static Dictionary<Symbol, IList<SettingItem>> SettingsForSymbolCache {
        get {
            return settingsForSymbolCache;
        }
        set {
            settingsForSymbolCache = value;
        }
    }
    public override Symbol CurrentSymbol {
        get {
            return currentSymbol;
        }
        // The order matters here. The outgoing symbol's settings are saved under the old key
        // before currentSymbol is overwritten. The new symbol is then pushed into the provider and
        // both value objects, and finally settings are restored from the cache or the preset is
        // repopulated. Example: switching from A to B stores A's settings, then applies B's cached
        // list if there is one.
        set {
            if (currentSymbol is not null)
            {
                // Reassigning the same symbol skips the save, while switching to null still saves
                // the outgoing symbol.
                if (value is null || !value.Equals(currentSymbol))
                    SaveSettingsForCurrentSymbol();
            }
            currentSymbol = value;
            if (marketDepthDataProvider != null) {
                marketDepthDataProvider.CurrentSymbol = value;
            }
            if (priceValue != null) {
                priceValue.Symbol = value;
            }
            if (closedTradesValue != null) {
                closedTradesValue.Symbol = value;
            }
            // A null symbol or a cache miss falls through to repopulating the preset, so an unseen
            // symbol starts from the preset's own values.
            if (currentSymbol != null && SettingsForSymbolCache.ContainsKey(currentSymbol))
                Settings = SettingsForSymbolCache[currentSymbol];
            else
                PowerTradesSettings?.Populate();
        }
    }
    /// <summary>
    /// This empty override means dropping table items triggers nothing in this panel.
    /// </summary>
    protected override void Table_OnDoDragDrop(object[] obj)
    {
    }
    
    private void OpenTableView() {
        OpenTablePlugin(cells_m.ĠĴĵ);
    }
    
    public override void Populate(PluginParameters args = null)
    {
        // A delay-loaded panel returns without touching the table or the depth data; any other
        // state is populated.
        if (PluginState == PluginState.DelayLoad || PluginState == PluginState.DelayLoadPaused) {
            return;
        }
        // Depth data is requested only when the panel is visible and depth settings exist.
        // PopulateMarketDepth reads the level count from those settings without a null check.
        base.Populate(args);
        if (IsPluginVisible && MarketDepthSettings != null) {
            PopulateMarketDepth();
        }
    }
    
    public override void Localize()
    {
        base.Localize();
        if (table != null) {
            table.NoDataMessage = loc._(cells_m.ĠĶĶ, null, chart_page_m.ĠķĴ);
            table.NoDataComment = loc._(cells_m.Ġķķ, null, chart_page_m.ĠķĴ);
        }
    }
    
    public override void OnThemeChanged()
    {
        if (table != null)
        {
            // Rows are recolored because the delta color comes from the selected theme's buy and
            // sell colors. ToList iterates a copy of the rows.
            foreach (TableRow row in table.RowsArray.ToList()) {
                SetForeColorByValue(row);
            }
        }
        UpdateMarketDepthColors();
        base.OnThemeChanged();
    }
    
    /// <summary>
    /// Grid row 0 holds the results table, row 1 the splitter and row 2 the depth table. When only
    /// one table is visible it takes row 0 with RowSpan 3, covering the whole grid. For example, in
    /// MarketDepth mode the depth table moves from row 2 to row 0 and spans three rows.
    /// </summary>
    protected override void OnLayoutUpdated()
    {
        base.OnLayoutUpdated();
        // Nothing is placed until depth settings exist, so a layout pass before they are assigned
        // leaves only the base layout applied.
        if (MarketDepthSettings == null)
            return;
        if (splitter != null)
        {
            splitter.Layout.Row = 1;
            splitter.Layout.RowSpan = 1;
            splitter.Layout.Margin = NonClientMargin;
            // Both visibility properties are true only in Full mode, so the splitter appears only
            // then.
            if (marketDepthTable != null)
                splitter.Layout.Visible = MarketDepthVisible && TableResultVisible;
        }
        if (table != null && TableResultVisible)
        {
            table.Layout.Row = 0;
            table.Layout.RowSpan = MarketDepthVisible ? 1 : 3;
            table.Layout.Margin = NonClientMargin;
        }
        if (marketDepthTable != null && MarketDepthVisible)
        {
            marketDepthTable.Layout.Row = TableResultVisible ? 2 : 0;
            marketDepthTable.Layout.RowSpan = TableResultVisible ? 1 : 3;
            marketDepthTable.Layout.Margin = NonClientMargin;
        }
    }
    
    /// <summary>
    /// Plugin events and settings handlers are detached before the provider and the depth table are
    /// disposed, so later events don't reach disposed objects. Assigning null to
    /// PowerTradesSettings goes through its setter, which removes both preset handlers.
    /// </summary>
    public override void Dispose()
    {
        UnSubscribeEvent(PowerTradesTablePanel_m.ć2, OnAreaAddedEvent);
        UnSubscribeEvent(table_m.ć3, OnSelectTimeEvent);
        UnSubscribeEvent(PowerTradesTablePanel_m.ć4, OnClearTableEvent);
        UnSubscribeEvent(PowerTradesTablePanel_m.ć6, OnVisibilityChangedEvent);
        UnsubscribeMarketDepthSettings();
        PowerTradesSettings = null;
        if (marketDepthDataProvider != null)
            marketDepthDataProvider.Dispose();
        if (marketDepthTable != null) {
            marketDepthTable.Dispose();
            marketDepthTable = null;
        }
        base.Dispose();
    }
    
    /// <summary>
    /// Builds a grid of three rows and one column. Row 0 is sized at 100 times the scale, while
    /// rows 1 and 2 are sized at 100, with row 1's flag set to true. For example, a scale of 1.5
    /// gives row 0 a size of 150. A scale of 0.333 gives 33, because the int cast truncates.
    /// </summary>
    private void ReinitializeGrid(double resultsScale = DefaultResultsScale) {
        if (resultsScale.IsNanOrDefault()) {
            resultsScale = DefaultResultsScale;
        }
        int baseHeight = 100;
        Window.ReinitializeGridStructure(new NativeGridDefinition {
            Rows = new List<NativeGridItemDefinitionDefinition>() { new NativeGridItemDefinitionDefinition(false, (int)(baseHeight * resultsScale)), new NativeGridItemDefinitionDefinition(true, 100), new NativeGridItemDefinitionDefinition(false, 100) },
            Columns = new List<NativeGridItemDefinitionDefinition>() { new NativeGridItemDefinitionDefinition(false, 100)} 
        });
    }
    
    private void PopulateMarketDepth() {
        // The provider may not exist yet, hence the null-conditional call. Callers check
        // MarketDepthSettings for null before reaching this.
        marketDepthDataProvider?.Populate(MarketDepthSettings.Level2LevelsCount);
    }
    
    /// <summary>
    /// Overwrites any earlier entry for the symbol. currentSymbol must be non-null, because a
    /// Dictionary throws ArgumentNullException for a null key.
    /// </summary>
    private void SaveSettingsForCurrentSymbol() {
        SettingsForSymbolCache[currentSymbol] = SettingsForSymbol;
    }
    
    /// <summary>
    /// Forwards the periodic tick to the depth provider before the base processing runs.
    /// </summary>
    public override void OnAsyncTimer()
    {
        marketDepthDataProvider?.OnAsyncTimer();
        base.OnAsyncTimer();
    }
    
    /// <summary>
    /// Only a single selected power-trades row yields its area's left time. No selection, several
    /// rows or a non-matching item all send default(DateTime).
    /// </summary>
    private void OnTableSelectionChanged(object sender, EventArgs e) {
        var time = new DateTime();
        if (table.SelectedItems.Count == 1) {
            PowerTradesRowTableItem selectedTableItem = table.SelectedItems.FirstOrDefault() as PowerTradesRowTableItem;
            if (selectedTableItem != null) {
                time = selectedTableItem.Area.Data.LeftTime;
            }
        }
        if (!isSelectingByEvent) {
            RizeEvent(PowerTradesTablePanel_m.ć5, time);
        }
    }
    
    private void OnClearTableEvent(IPlugin sender, object[] parameters) {
        table.ClearAll();
    }
    
    /// <summary>
    /// Each event adds a new row, so an area received twice produces two rows. The row is colored
    /// immediately so its delta matches the current theme.
    /// </summary>
    private void OnAreaAddedEvent(IPlugin sender, object[] parameters) {
        if (parameters == null || parameters.Length == 0)
            return;
            
        if (parameters[0] is PowerTradesArea) {
            PowerTradesArea area = (PowerTradesArea) parameters[0];
            TableRow row = table.AddItem(new PowerTradesRowTableItem(area, closedTradesValue));
            SetForeColorByValue(row);
        }
    }
    
    /// <summary>
    /// Rows match only on exact DateTime equality with the area's left time. Each matching row is
    /// selected and scrolled into view inside the isSelectingByEvent guard.
    /// </summary>
    private void OnSelectTimeEvent(IPlugin sender, object[] parameters) {
        if (parameters == null || parameters.Length == 0)
            return;
        
        object time = parameters[0];
        if (time is DateTime) {
            DateTime timeParam = (DateTime) time;
            foreach (TableRow row in table.RowsArray.ToList()) {
                var tableItem = row.item as PowerTradesRowTableItem;
                if (tableItem != null) {
                    if (tableItem.Area.Data.LeftTime.Equals(timeParam)) {
                        isSelectingByEvent = true;
                        table.SelectRow(tableItem.ItemId);
                        table.EnsureVisibleRow(row);
                        isSelectingByEvent = false;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Missing or non-bool parameters are ignored. A bool goes through IsPluginVisible, which
    /// reapplies visibility and layout.
    /// </summary>
    private void OnVisibilityChangedEvent(IPlugin sender, object[] parameters) {
        if (parameters == null || parameters.Length == 0) {
            return;
        }

        var value = parameters[0];
        if (value is bool) {
            bool param = (bool) value;
            IsPluginVisible = param;
        }
    }
    
    /// <summary>
    /// Recreates every depth row from the provider's containers. Column 0 becomes a right-oriented
    /// histogram starting at 0, and column 4 a left-oriented histogram from 0 to 100. Both are then
    /// colored by ask or bid. Drawing is suspended for the rebuild and resumed before resorting.
    /// </summary>
    private void RebuildMarketDepthTable() {
        // При пересоздании данных сбрасывается их порядок, поэтому сохраняем и восстаналиваем состояние сортировки и группы
        marketDepthTable.SaveGroupsState();
        marketDepthTable.SuspendDrawing = true;
        marketDepthTable.ClearAll();
        // The loop iterates a copy, so changes to the provider's collection during the loop don't
        // affect it.
        foreach (MarketDepthDataContainer container in marketDepthDataProvider.DataContainers.ToArray()) {
            
            TableRow row = marketDepthTable.AddItem(new PowerTradesDomTableItem(container, priceValue));
            
            row.cells[0].ReadOnly = false;
            row.cells[0].QuickTableEditingInfo = new TableEditingInfo {
                ControlType = ControlType.Histogram,
                TableHistogramItemInfo = new TableHistogramItemInfo {
                    MinValue = 0,
                    Orientation = TableHistogramItemOrientation.Right,
                }
            };
            
            row.cells[4].ReadOnly = false;
            row.cells[4].QuickTableEditingInfo = new TableEditingInfo {
                ControlType = ControlType.Histogram,
                TableHistogramItemInfo = new TableHistogramItemInfo {
                    MinValue = 0,
                    MaxValue = 100,
                    Orientation = TableHistogramItemOrientation.Left,
                }
            };
            
            // This must come after the editing-info assignments above, because SetHistogramColor
            // writes into those objects.
            SetHistogramColor(row, container.PriceType);
        }
        marketDepthTable.Regroup();
        marketDepthTable.SuspendDrawing = false;
        marketDepthTable.Resort();
    }
    
    /// <summary>
    /// Pushes the provider's largest ask/bid size into the shared price value, then forces every
    /// depth row to refresh.
    /// </summary>
    private void UpdateMarketDepthSizes() {
        if (priceValue != null) {
            priceValue.MaxAskBidSize = marketDepthDataProvider.MaxAskBidSize;
        }
        if (marketDepthTable != null) {
            marketDepthTable.UpdateAllItems(true);
        }
    }
    
    /// <summary>
    /// Every calculation-setting change immediately writes the preset's symbol settings into the
    /// cache under the current symbol.
    /// </summary>
    private void OnCalculationSettingsChanged() {
        SaveSettingsForCurrentSymbol();
    }
    
    private void OnViewModeChanged(PowerTradesViewMode viewMode) {
        UpdateVisibility();
    }
    
    /// <summary>
    /// Extends the base list with three hidden entries. The first is the depth table's settings as
    /// a group. The second is the ratio of results-table height to depth-table height. The third is
    /// a flag added only for a top-level, non-child panel that is paused in the delay-load state.
    /// </summary>
    public override IList<SettingItem> Settings {
        get {
            IList<SettingItem> settings = base.Settings;
            if (marketDepthTable != null) {
                settings.Add(new SettingItemGroup(cells_m.ĠĴĶ, marketDepthTable.Settings, 0) { VisibilityMode = VisibilityMode.Hidden });
            }
            // The setter feeds this ratio back into ReinitializeGrid as row 0's scale. The empty
            // catch drops the entry whenever computing it throws, for example when either table is
            // null.
            try {
                double results_scale = table.Layout.Height / marketDepthTable.Layout.Height;
                settings.Add(new SettingItemDouble(chart_file_m.Ġ, results_scale, 0) { VisibilityMode = VisibilityMode.Hidden });
            } catch {}
            if (!ChildMode && ParentPlugin == null && PluginState == PluginState.DelayLoadPaused) {
                settings.Add(new SettingItemBoolean(cells_m.ĠķĶ, true, 0) { VisibilityMode = VisibilityMode.Hidden });
            }
            return settings;
        }
        // Applies the list to the base first, then to the preset, then the depth group, then the
        // grid scale. A missing entry leaves that part unchanged.
        set { 
            base.Settings = value;
            if (PowerTradesSettings != null) {
                PowerTradesSettings.Settings = value;
            }
            if (marketDepthTable != null) {
                var groupSettings = value.GetItemByName(cells_m.ĠĴĶ)?.Value as IList<SettingItem>;
                if (groupSettings != null)
                    marketDepthTable.Settings = groupSettings;
            }
            // Any failure while reading or applying the scale is swallowed, leaving the current
            // grid as it is.
            try {
                var results_scale_obj = value.GetItemByName(chart_file_m.Ġ) as SettingItemDouble;
                if (results_scale_obj != null)
                    ReinitializeGrid((double)results_scale_obj.Value);
            } catch {}
        }
    }
    
    /// <summary>
    /// Never returns null: without a preset it returns an empty list, and that empty list is what
    /// gets cached for the symbol.
    /// </summary>
    public override IList<SettingItem> SettingsForSymbol {
        get {
            return PowerTradesSettings?.GetPowerTradesSettingsForSymbol() ?? new List<SettingItem>();
        }
    }
    
    public TradingPlatform.BusinessLayer.TimeZone TimeZone {
        get {
            return timeZone;
        }
        // Passes the zone to the closed-trades value, then refreshes all rows so they are redrawn
        // with it.
        set {
            timeZone = value;
            if (closedTradesValue != null) {
                closedTradesValue.TimeZone = value;
            }
            if (table != null)
                table.UpdateAllItems(true);
        }
    }
    
    /// <summary>
    /// True in Full and MarketDepth modes, and false when there is no preset.
    /// </summary>
    public bool MarketDepthVisible {
        get {
            if (PowerTradesSettings == null)
                return false;
            return PowerTradesSettings.ViewMode == PowerTradesViewMode.Full ||
                   PowerTradesSettings.ViewMode == PowerTradesViewMode.MarketDepth;
        }
    }
    
    public bool TableResultVisible {
        get {
            if (PowerTradesSettings == null)
                return false;
            return PowerTradesSettings.ViewMode == PowerTradesViewMode.Full || PowerTradesSettings.ViewMode == PowerTradesViewMode.TableResult;
        }
    }
    
    /// <summary>
    /// Runs through Window.Invoke. The depth table is shown, and the provider kept active, only
    /// when the view mode includes depth and the panel is visible. A hidden panel therefore
    /// deactivates the provider.
    /// </summary>
    private void UpdateMarketDepthVisibility(bool updateLayout = true) {
        if (MarketDepthSettings == null)
            return;
        Window.Invoke(new Action(() =>
        {
            if (marketDepthTable != null)
            {
                var newVisibleSettings = MarketDepthVisible && IsPluginVisible;
                marketDepthTable.Layout.Visible = newVisibleSettings;
                marketDepthDataProvider.IsActive = newVisibleSettings;
            }
            
            if (updateLayout)
                OnLayoutUpdated();
        }));
    }
    
    /// <summary>
    /// This is gated on PowerTradesSettings rather than MarketDepthSettings. The results table's
    /// visibility can therefore change before depth settings arrive, although OnLayoutUpdated still
    /// waits for them.
    /// </summary>
    private void UpdateTableVisibility(bool updateLayout = true) {
        if (PowerTradesSettings == null)
            return;
        Window.Invoke(new Action(() =>
        {
            if (table != null)
            {
                var newVisibleSettings = TableResultVisible && IsPluginVisible;
                table.Layout.Visible = newVisibleSettings;
            }
            
            if (updateLayout)
                OnLayoutUpdated();
        }));
    }
    
    /// <summary>
    /// Reapplies ask and bid colors to existing rows after visual-setting or theme changes. Rows
    /// whose item is not a depth item are skipped.
    /// </summary>
    private void UpdateMarketDepthColors() {
        if (MarketDepthSettings == null)
            return;
        if (marketDepthTable != null) {
            foreach (TableRow row in marketDepthTable.RowsArray) { var container = row.item as PowerTradesDomTableItem;
                if (container != null)
                   SetHistogramColor(row, container.Container.PriceType);
                }
            }
    }
    
    /// <summary>
    /// Subscribes through the MarketDepthSettings property, which the setter has already assigned.
    /// It then applies visibility, colors and the level count right away, so a new set takes effect
    /// without waiting for an event.
    /// </summary>
    private void SubscribeMarketDepthSettings(IMarketDepthPanelSettingsSet settingsSet) {
        if (settingsSet == null) {
            return;
        }
        MarketDepthSettings.OnMarketDepthSettingsChanged += OnMarketDepthSettingsChanged;
        MarketDepthSettings.OnMarketDepthVisualSettingsChanged += OnMarketDepthVisualSettingsChanged;
        UpdateMarketDepthVisibility();
        UpdateMarketDepthColors();
        marketDepthDataProvider.Level2Count = MarketDepthSettings.Level2LevelsCount;
    }
    
    private void UnsubscribeMarketDepthSettings() {
        if (MarketDepthSettings == null)
            return;
        MarketDepthSettings.OnMarketDepthSettingsChanged -= OnMarketDepthSettingsChanged;
        MarketDepthSettings.OnMarketDepthVisualSettingsChanged -= OnMarketDepthVisualSettingsChanged;
    }
    
    private void OnMarketDepthVisualSettingsChanged() {
        UpdateMarketDepthColors();
    }
    
    private void OnMarketDepthSettingsChanged() {
        PopulateMarketDepth();
    }
    
    /// <summary>
    /// Opens a companion plugin whose marker comes from this panel's ID. It is given a data
    /// provider wrapping the depth table, a title built from this panel's localized title, and the
    /// requested mode.
    /// </summary>
    private void OpenTablePlugin(string mode = "View") {
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = PowerTradesTablePanel_m.ć7,
            Marker = ID + PowerTradesTablePanel_m.ć8,
            Parameters = new PluginParameters(PowerTradesTablePanel_m.ć9, 
                                              new PowerTradesDataProvider(marketDepthTable))
                .Add(PowerTradesTablePanel_m.ć12, PluginInfo.LocalizedTitle + table_m.ć18)
                .Add(table_m.ć19, mode)
        });
    }
    
    /// <summary>
    /// Both visibility updates skip their own layout pass, and one layout pass is invoked after
    /// them instead of one per table.
    /// </summary>
    private void UpdateVisibility() {
        UpdateMarketDepthVisibility(false);
        UpdateTableVisibility(false);
        Window.Invoke(new Action(UpdateLayout));
    }
    
    /// <summary>
    /// Column 3 holds the delta. Positive values take the theme's buy color, while zero and
    /// negative values take the sell color, and non-double values keep their color. For example,
    /// 12.5 gets BuyColor, and both 0 and -3 get SellColor.
    /// </summary>
    private void SetForeColorByValue(TableRow row)
    {
        if (row != null) {
            // delta
            var delta = row.cells[3].Value;
            if (delta is double)
            {
                var deltaValue = (double) delta;
                row.cells[3].ForeColor = (deltaValue > 0) ? Application.Instance.Themes.SelectedTheme.BuyColor : Application.Instance.Themes.SelectedTheme.SellColor;
            }
        }
    }

    /// <summary>
    /// Устанавливает цвет гистограмм в столбцах 0 и 4
    /// </summary>
    private void SetHistogramColor(TableRow row, PriceType priceType) {
        // Requires at least five cells, because columns 0 and 4 are written. Both cells are
        // assumed to carry the histogram editing info set in RebuildMarketDepthTable.
        if (row == null || row.cells.Count < 5) {
            return;
        }
        
        // Any price type other than Ask or Bid keeps Color.Empty.
        Color color = Color.Empty;
        
        if (priceType == PriceType.Ask) {
            color = MarketDepthSettings.AskColor;
        } else if (priceType == PriceType.Bid) {
            color = MarketDepthSettings.BidColor;
        }

        row.cells[0].QuickTableEditingInfo.TableHistogramItemInfo.HistogramColor = color;
        row.cells[4].QuickTableEditingInfo.TableHistogramItemInfo.HistogramColor = color;
    }
    
    /// <summary>
    /// Wraps OnLayoutUpdated as the parameterless method that UpdateVisibility passes to
    /// Window.Invoke.
    /// </summary>
    private void UpdateLayout() {
        OnLayoutUpdated();
    }
}
}
