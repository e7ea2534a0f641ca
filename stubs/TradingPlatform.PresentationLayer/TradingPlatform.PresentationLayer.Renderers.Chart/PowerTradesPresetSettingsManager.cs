// Stand-in for the trading platform's API: the chart's power trades settings (042's manager) with the user's preset that
// the platform keeps for all charts: the calculation values that a chart stores are the ones the next chart takes.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class PowerTradesPresetSettingsManager : PowerTradesSettingsManager, IPowerTradesRendererPresetSettingsSet
    {
        private static IList<SettingItem> preset;

        public PowerTradesPresetSettingsManager(Chart chart)
            : base(chart)
        {
            this.OnThemeChanged();
            Application.Instance.Themes.ThemeChanged += this.OnThemeChanged;
        }

        public void Populate()
        {
            if (preset != null)
                this.Settings = preset;
        }

        public void StoreUserSettings() => preset = this.GetPowerTradesSettingsForSymbol();
    }
}
