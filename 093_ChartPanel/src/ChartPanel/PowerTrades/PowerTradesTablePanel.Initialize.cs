namespace ChartPanel.PowerTrades
{
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;
    using TradingPlatform.PresentationLayer.Renderers.Table;
    using a;
    using global::ChartPanel.Internal;

    /// <summary>
    /// The panel's Initialize, which the file lacks (nothing created its depth table, splitter, depth provider and value
    /// holders, or subscribed the events that Dispose unsubscribes): written from what the panel's members use.
    /// </summary>
    public partial class PowerTradesTablePanel
    {
        public override void Initialize()
        {
            base.Initialize();
            // Row 0 the results table, row 1 the splitter, row 2 the depth table (OnLayoutUpdated).
            ReinitializeGrid();
            priceValue = new MarketDepthTableSettings();
            closedTradesValue = new PowerTradesTableSettings();
            table.SelectionChanged += OnTableSelectionChanged;

            splitter = Window.CreateSplitterControl(NativeSplitterType.RowAndRow);
            marketDepthTable = new Table(Window.CreateRenderingControl(nameof(marketDepthTable)), Window.ClipboardManager);
            marketDepthTable.SetColumns(new MarketDepthTableItem());

            marketDepthDataProvider = new MarketDepthDataProvider();
            marketDepthDataProvider.Initialize();
            // A new level count lays the depth rows out again; each calculation rescales their histograms.
            marketDepthDataProvider.OnLevel2CountChanged += RebuildMarketDepthTable;
            marketDepthDataProvider.OnCalculate += UpdateMarketDepthSizes;

            SubscribeEvent(PowerTradesTablePanel_m.ć2, OnAreaAddedEvent);
            SubscribeEvent(table_m.ć3, OnSelectTimeEvent);
            SubscribeEvent(PowerTradesTablePanel_m.ć4, OnClearTableEvent);
            SubscribeEvent(PowerTradesTablePanel_m.ć6, OnVisibilityChangedEvent);
        }
    }
}
