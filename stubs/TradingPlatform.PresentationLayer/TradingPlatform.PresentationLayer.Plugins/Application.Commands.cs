// Stand-in for the trading platform's API: the commands that plug-ins send to the application. The host (the start)
// carries them out: it handles CommandSent.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public event Action<ApplicationCommand> CommandSent;

        public void SendCommand(ApplicationCommand command) => this.CommandSent?.Invoke(command);
    }
}
