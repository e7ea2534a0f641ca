// Stand-in for the trading platform's API: a link of the branding's help menu (a separator may come before it).
namespace TradingPlatform.BusinessLayer
{
    public partial class BrandingInformationHelpLink
    {
        public string Text { get; set; }
        public string URL { get; set; }
        public bool Separator { get; set; }
    }
}
