// Stand-in for the trading platform's API: asks the platform for its window binder on a plug-in (raised to the host).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandOpenBinder : ApplicationCommand
    {
        public IPlugin Plugin { get; set; }
    }
}
