// Stand-in for the trading platform's API: the commands that plug-ins send to the application (SendCommand) are raised
// to the host too (the start), which carries out those that the application leaves to it (exit, sounds).
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public event Action<ApplicationCommand> CommandSent;
    }
}
