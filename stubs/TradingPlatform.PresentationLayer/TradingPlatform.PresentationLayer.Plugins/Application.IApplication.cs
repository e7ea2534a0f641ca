// Stand-in for the trading platform's API: the application is the plug-ins' IApplication.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application : IApplication
    {
    }
}
