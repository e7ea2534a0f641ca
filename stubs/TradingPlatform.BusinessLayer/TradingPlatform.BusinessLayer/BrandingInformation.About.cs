// Stand-in for the trading platform's API: the branding's links and texts that the control center and its about and
// licence screens show (the run sets them; none by default).
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class BrandingInformation
    {
        public string CopyrightDetails { get; set; }
        public string ReleaseNotesURL { get; set; }
        public string PrivacePolicyUrl { get; set; }
        public string AccountDashboardUrl { get; set; }
        public string PricingPageUrl { get; set; }
        public bool IsGrayLabel { get; set; }
        public BrandingInformationHelpLink[] HelpLinks { get; set; } = new BrandingInformationHelpLink[0];
    }
}
