// Stand-in for the trading platform's API: the application as plug-ins address it (its commands).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IApplication
    {
        void SendCommand(ApplicationCommand command);
    }
}
