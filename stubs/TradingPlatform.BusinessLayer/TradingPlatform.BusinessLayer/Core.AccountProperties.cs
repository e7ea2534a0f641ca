// Stand-in for the trading platform's API: the provider of the user's custom account properties.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public CustomAccountPropertiesProvider CustomAccountPropertiesProvider { get; } = new CustomAccountPropertiesProvider();
    }
}
