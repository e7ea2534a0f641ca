// Stand-in for the trading platform's API: a service that a plug-in registers (linking, symbol mapping...).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPluginService
    {
        void Initialize(IPlugin plugin);
    }
}
