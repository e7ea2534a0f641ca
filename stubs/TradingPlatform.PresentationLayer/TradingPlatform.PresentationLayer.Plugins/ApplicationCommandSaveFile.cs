// Stand-in for the trading platform's API: asks the platform's save-file dialog for a file (a proposed name and the
// dialog's filter); the callback gets the chosen path.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandSaveFile : ApplicationCommand
    {
        public string FileName { get; set; }

        public string Filter { get; set; }

        public Action<string> Callback { get; set; }
    }
}
