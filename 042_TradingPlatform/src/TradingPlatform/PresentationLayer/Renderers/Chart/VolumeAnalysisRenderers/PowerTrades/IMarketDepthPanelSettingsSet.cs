/*
 * Read-only market depth settings: a level count and ask and bid colors. Three argument-less
 * events tell listeners which group of settings changed.
 */
using Drawing = System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    public interface IMarketDepthPanelSettingsSet
    {
        event System.Action OnMarketDepthSettingsChanged;
        event System.Action OnMarketDepthVisualSettingsChanged;
        event System.Action OnMarketDepthVisibilityChanged;
        int Level2LevelsCount { get; }
        Drawing.Color AskColor { get; }
        Drawing.Color BidColor { get; }
    } 
}
