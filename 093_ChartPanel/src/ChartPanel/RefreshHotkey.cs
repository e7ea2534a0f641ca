using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface;

namespace ChartPanel
{
    public class RefreshHotkey : Hotkey
    {
        public override bool Execute(NativeKey key, NativeModifierKeys modifierKeys)
        {
            // The cache is cleared before the panel method runs so the reload starts from empty
            // data.
            DomSurfaceCashItem cashItem = Panel.chart.MainCashItemSeries.CashItem as DomSurfaceCashItem;
            // The cast yields null if the main series cash item is not a
            // DomSurfaceCashItem; then there is no cache to clear.
            cashItem?.ClearCache();
            Panel.CallMethod(a.bj.쓀쒙());
            return true;
        }
    }
}
