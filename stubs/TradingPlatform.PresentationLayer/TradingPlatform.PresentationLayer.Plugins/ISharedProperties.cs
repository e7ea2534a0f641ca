// Stand-in for the trading platform's API: a plug-in's named properties that another plug-in reads and sets (a panel
// and the order entry it hosts share quantity, account and commands this way).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface ISharedProperties
    {
        object GetSharedPropertyValue(string name);

        void SetSharedPropertyValue(string name, object value);
    }
}
