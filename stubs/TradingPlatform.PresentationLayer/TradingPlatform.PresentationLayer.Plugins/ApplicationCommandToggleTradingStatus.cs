// Stand-in for the trading platform's API: asks the platform to lock or unlock trading (the business layer's trading
// status).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandToggleTradingStatus : ApplicationCommand
    {
    }
}
