// Stand-in for the trading platform's API: the running application's branding.

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class BrandingInformation
    {
        public string ApplicationName { get; set; } = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name;
    }
}
