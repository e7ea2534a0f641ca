// Stand-in for the trading platform's API: populating a plug-in again with new parameters, and the values it shares with
// the other plug-ins (e.g. a count that it shows).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        void Populate(PluginParameters args = null);

        object GetSharedPropertyValue(string name);
    }
}
