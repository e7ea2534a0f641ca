// Stand-in for the trading platform's API: asks the platform to bring a plug-in's window to the front (raised to the host).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandActivatePlugin : ApplicationCommand
    {
        public Plugin Plugin { get; set; }
    }
}
