// Stand-in for the trading platform's API: a command that plug-ins send to the platform (Application.SendCommand).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class ApplicationCommand
    {
    }
}
