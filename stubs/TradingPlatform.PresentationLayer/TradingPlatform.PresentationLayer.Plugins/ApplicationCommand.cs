// Stand-in for the trading platform's API: a command that a plug-in sends to the application.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract class ApplicationCommand
    {
    }
}
