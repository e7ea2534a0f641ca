// The chart panel's static constructor, missing from its partial files: it fills the static hotkey list that the
// platform reads from the panel type (Hotkeys) with the hotkeys that the panel's partials nest, as the static
// constructors of its subclasses (TPOChartPanel, DOMSurfacePanel) fill theirs.
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public partial class ChartPanel
    {
        /// <summary>
        /// Runs once, before the first ChartPanel is created or a static member is read, so the
        /// list is built a single time. Every panel therefore shares the same hotkey objects, and
        /// each Action tells panels apart only through its sender argument. Assigning a new list
        /// replaces whatever hotkeys held; the subclasses' static constructors run separately for
        /// their own types.
        /// </summary>
        static ChartPanel()
        {
            // Entries come from parameterless constructors, from static factories
            // (MakeScreenshotHotkey.Create, the three ChangeTradingToolVisibilityHotkey creators,
            // the RemoveChartObjectsHotkey creators), and from OEQtyButtonByIndexHotkey with an
            // index. The nine quantity-button entries pass 0 through 8: the one built with 4 sets
            // the shared property to 4 when pressed. The three visibility entries share one class
            // and differ only by id, so dropping a factory call here removes that toggle while its
            // branch in Action stays.
            hotkeys = new List<Hotkey>
            {
                // Keyboard trading (Platform.Plugins.ChartPanel.cs, ChartPanel.SymbolsAndLinking.cs, ChartPanel.NavigationAndDrawingHotkeys.cs).
                new KeyBoardAltStopOrderHotkey(),
                new OnMarketOrderHotkey(),
                new KeyBoardControlMarketOrderHotkey(),
                new KeyBoardAltMarketOrderHotkey(),
                new KeyBoardControlCloseAllPositionsHotkey(),
                new KeyboardZoomInChartHotkey(),
                new KeyboardZoomOutChartHotkey(),
                new KeyboardZoomInChartHotkeyControl(),
                new KeyboardZoomOutChartHotkeyControl(),
                new KeyboardZoomInChartHotkeyAlt(),
                new KeyboardZoomOutChartHotkeyAlt(),
                new OnCloseAllPositionsHotkey(),
                new KeyBoardAltCloseAllPositionsHotkey(),
                new KeyBoardControlLimitOrderHotkey(),
                new KeyBoardAltLimitOrderHotkey(),
                new OnLimitOrderHotkey(),
                new KeyBoardControlCancelAllOrdersHotkey(),
                new KeyBoardAltCancelAllOrdersHotkey(),
                new OnCancelAllOrdersHotkey(),
                new OnKeyboardTradingStateHotkey(),
                new OnKeyboardTradingStateTPHotkey(),
                new OnKeyboardTradingStateArmHotkey(),
                new UpBuy(),
                new DownSell(),
                new RemoveStopLossTakeProfitHotkey(),
                new SetSharedPropertyHotkey(),
                new ReduceOnlyModeHotkey(),
                new KeyboardTradingHotkey(),
                new ShowTradingToolbarHotkey(),
                new OEQtyButtonByIndexHotkey(0),
                new OEQtyButtonByIndexHotkey(1),
                new OEQtyButtonByIndexHotkey(2),
                new OEQtyButtonByIndexHotkey(3),
                new OEQtyButtonByIndexHotkey(4),
                new OEQtyButtonByIndexHotkey(5),
                new OEQtyButtonByIndexHotkey(6),
                new OEQtyButtonByIndexHotkey(7),
                new OEQtyButtonByIndexHotkey(8),
                new EnableMouseTradingHotkey(),
                // Navigation.
                new ToBeginHotkey(),
                new ToEndHotkey(),
                new PageForwardHotkey(),
                new PageBackHotkey(),
                new ZoomInHotkey(),
                new ZoomOutHotkey(),
                new BarByBarMovingHotkey(),
                // Drawings, indicators and the chart's objects.
                new AddIndicatorHotkey(),
                new DrawLine(),
                new DrawVerticalLine(),
                new DrawHorizontalLine(),
                new DrawCrossLine(),
                new DrawFibonacciRetracement(),
                new DrawPriceChannel(),
                new LockDrawingsHotkey(),
                new CopySelectedToolsHotkey(),
                new PasteAllToolsHotkey(),
                RemoveChartObjectsHotkey.RemoveIndicators(),
                RemoveChartObjectsHotkey.RemoveOverlays(),
                RemoveChartObjectsHotkey.RemoveDrawings(),
                RemoveChartObjectsHotkey.RemoveAllObjects(),
                RemoveChartObjectsHotkey.ShowOrHideIndicators(),
                RemoveChartObjectsHotkey.ShowOrHideDrawings(),
                RemoveChartObjectsHotkey.ShowOrHideOverlays(),
                RemoveChartObjectsHotkey.ShowOrHideAllObjects(),
                new ShowObjectMangerHotkey(),
                // The panel.
                new ChangeSymbolHotkey(),
                new RefreshHotkey(),
                new ReloadFromServerHotkey(),
                MakeScreenshotHotkey.Create(),
                new ToggleShowOutOfSessionHistoryHotkey(),
                // Trading tools and volume analysis on the chart.
                ChangeTradingToolVisibilityHotkey.CreatePositionsVisibilityHotkey(),
                ChangeTradingToolVisibilityHotkey.CreateOrdersVisibilityHotkey(),
                ChangeTradingToolVisibilityHotkey.CreateTradesVisibilityHotkey(),
                new CollapseAllPositionsAndOrdersHotkey(),
                new SetPriceLevelsVisibilityHotkey(),
                new SetClusterVisibilityHotkey(),
                new SetStepProfileVisibilityHotkey(),
                new SetLeftProfileVisibilityHotkey(),
                new SetRightProfileVisibilityHotkey(),
                new SetTimeStatisticsVisibilityHotkey(),
                new SetTimeHistogramVisibilityHotkey(),
                new SetVwapVisibilityHotkey(),
                new SetTimeAndSalesVisibilityHotkey(),
                new SetPowerTradesVisibilityHotkey(),
            };
        }
    }
}
