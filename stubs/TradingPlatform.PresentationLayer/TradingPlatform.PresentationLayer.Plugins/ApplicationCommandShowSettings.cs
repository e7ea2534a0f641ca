// Stand-in for the trading platform's API: asks the platform to show the settings of a plug-in (or of one of its
// parts) on one group of its settings screen.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandShowSettings : ApplicationCommand
    {
        public string Group { get; set; }
        public ICustomizable Customizable { get; set; }
    }
}
