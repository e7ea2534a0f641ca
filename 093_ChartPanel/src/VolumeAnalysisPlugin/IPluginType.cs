using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades;

namespace VolumeAnalysisPlugin
{
    /// <summary>
    /// Volume-analysis plugin whose renderer shows data of the chosen SymbolVolumeType.
    /// </summary>
    public interface IPluginType
    {
        /// <summary>
        /// Устанавливает или возвращает тип данных для отображения в рендерере.
        /// </summary>
        SymbolVolumeType SymbolVolumeType { get; set; }

        /// <summary>
        /// Fills the plugin with data for the current SymbolVolumeType; call again after changing
        /// it.
        /// </summary>
        void Populate();

        void Dispose();
    }
}
