// Stand-in for the trading platform's API: the application's privacy settings.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public sealed partial class Application
    {
        public PrivacySettings PrivacySettings { get; } = new PrivacySettings();
    }
}
