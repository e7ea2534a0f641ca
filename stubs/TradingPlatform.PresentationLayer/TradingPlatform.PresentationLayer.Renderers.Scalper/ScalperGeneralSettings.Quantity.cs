// Stand-in for the trading platform's API: the panel's formatting of quantities, shared by a scalper control with its
// renderers.
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public partial class ScalperGeneralSettings
    {
        public IFormattedValueProvider FormattedValueProvider { get; set; }
    }
}
