// Stand-in for the trading platform's API: a panel that the platform's "center" command recentres.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface ISupportAutocentering
    {
        void Autocenter();
    }
}
