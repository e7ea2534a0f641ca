// Stand-in for the trading platform's API: the text that the branding shows on the first-run welcome screen.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class BrandingInformation
    {
        public string WelcomeScreenText { get; set; }
    }
}
