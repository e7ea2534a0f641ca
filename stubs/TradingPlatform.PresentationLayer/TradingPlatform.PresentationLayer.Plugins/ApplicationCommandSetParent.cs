// Stand-in for the trading platform's API: asks the platform to embed a plug-in's window in another plug-in's window.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandSetParent : ApplicationCommand
    {
        public IPlugin Plugin { get; set; }

        public IPlugin Parent { get; set; }
    }
}
