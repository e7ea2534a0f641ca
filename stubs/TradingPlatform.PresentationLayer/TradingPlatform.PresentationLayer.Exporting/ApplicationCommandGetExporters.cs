// Stand-in for the trading platform's API: asks the platform for its exporters.
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Exporting
{
    public partial class ApplicationCommandGetExporters : ApplicationCommand
    {
        public Action<List<IExporter>> Callback { get; set; }
    }
}
