/*
 * Flips the chart's ShowOutOfSessionData between Yes and No and redraws the chart buffer. It then
 * sends an information message whose wording key is chosen from two a.bj members by the previous
 * state.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Hotkeys;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace ChartPanel
{
    public class ToggleShowOutOfSessionHistoryHotkey : Hotkey
    {
        public override bool Execute(TradingPlatform.BusinessLayer.NativeKey key, TradingPlatform.BusinessLayer.NativeModifierKeys modifierKeys)
        {
            ChartViewSettings chartViewSettings = Panel.chart.ChartViewSettings;
            bool flag = (bool)chartViewSettings.ShowOutOfSessionData.Value;
            // The new value is the opposite of the old one: true gives YesNoSelect.No, and false
            // gives Yes.
            YesNoSelect showOutOfSessionData = (flag ? YesNoSelect.No : YesNoSelect.Yes);
            chartViewSettings.ShowOutOfSessionData = new SelectItem(TradingPlatform.BusinessLayer.loc.key(a.bj.쑻쒴()), showOutOfSessionData);
            Panel.chart.RedrawBuffer();
            // 0 << 26 | 9 evaluates to 9, since shifting zero leaves zero. A true flag picks
            // a.bj.쑻쒟(); false picks a.bj.쑻쒞().
            ApplicationCommand info = ApplicationCommand.InformationMessage(TradingPlatform.BusinessLayer.loc.key(a.bj.쓀쓛()), ApplicationCommandRecipient.Controls, 0 << 26 | 9, 0, default(object), "", TradingPlatform.BusinessLayer.loc.key(a.bj.쑻쒠(), (string)null, (flag ? a.bj.쑻쒟() : a.bj.쑻쒞())));
            Application.Instance.SendCommand(info);
            return true;
        }
    }
}
