// Stand-in for the trading platform's API: asks the platform's open-file dialog for a file (filter, extensions, proposed
// name, start folder); the callback gets the chosen path, or an empty one when the dialog is cancelled.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandOpenFile : ApplicationCommand
    {
        public string Filter { get; set; }

        public List<string> extensions { get; set; }

        public string FileName { get; set; }

        public string InitialDirectory { get; set; }

        public Action<string> callBack { get; set; }
    }
}
