// Stand-in for the trading platform's API: the key under which a caller hands a screen its parameters object.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginParameters
    {
        public const string PARAMETER = "params";
    }
}
