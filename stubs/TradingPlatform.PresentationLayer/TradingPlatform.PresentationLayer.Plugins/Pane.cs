// Stand-in for the trading platform's API: the platform's settings panes that a plug-in opens by name.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum Pane
    {
        VolumeAnalysisStyleSettings,
    }
}
