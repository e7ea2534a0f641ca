// Stand-in for the trading platform's API: what a plug-in that hosts another one reads of it and does with it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        PluginInfo PluginInfo { get; }

        void Dispose();
    }
}
