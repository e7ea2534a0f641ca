// Stand-in for the trading platform's API: a command that plug-ins send to the platform (Application.SendCommand).
// Stand-in for the trading platform's API: a command that a plug-in sends to the platform (Application.SendCommand).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract class ApplicationCommand
    {
        /// <summary>What the platform does for this command.</summary>
        protected internal abstract void Execute(Application application);
    }
}
