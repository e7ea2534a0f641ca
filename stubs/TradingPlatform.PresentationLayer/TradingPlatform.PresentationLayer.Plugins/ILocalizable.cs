// Stand-in for the trading platform's API: something whose texts are set again when the language changes.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ILocalizable
    {
        void Localize();
    }
}
