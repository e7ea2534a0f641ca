// Stand-in for the trading platform's API: the application's branding (the business layer's).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public BrandingInformation BrandingInformation => Core.Instance.BrandingInformation;
    }
}
