/*
 * A Power Trades renderer settings set that adds Populate and StoreUserSettings. Its other listed
 * bases are already inherited through IPowerTradesRendererSettingsSet.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.PowerTrades;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public interface IPowerTradesRendererPresetSettingsSet : IPowerTradesRendererSettingsSet, IPowerTradesBaseSettings, ICustomizable
    {
        void Populate();
        void StoreUserSettings();
    }
}
