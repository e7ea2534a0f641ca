// Stand-in for the trading platform's API: the properties that a plug-in shares with the plug-ins beside it.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ISharedProperties
    {
        void SetSharedPropertyValue(string name, object value);
    }
}
