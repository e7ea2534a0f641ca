/*
 * Calls showObjectManager on the panel's chart with a.bj.쓀쒝(), ObjectManagerStartTab.Drawings and
 * a default ObjectManagerFilter. The key arguments are ignored, and true is returned.
 */
using TradingPlatform.BusinessLayer.Chart.Managers;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;

namespace ChartPanel
{
    public class ShowObjectMangerHotkey : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys)
        {
            base.Panel.chart.showObjectManager(a.bj.쓀쒝(), TradingPlatform.BusinessLayer.Chart.ObjectManagerStartTab.Drawings, default(ObjectManagerFilter));
            return true;
        }
    }
}
