// Stand-in for the trading platform's API: the user's own account properties.
namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public CustomAccountPropertiesProvider CustomAccountPropertiesProvider { get; } = new CustomAccountPropertiesProvider();
    }
}
