// Stand-in for the trading platform's API: a panel whose history-based data the platform's global refresh and reload
// commands recompute.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface ISupportGlobalRefreshAndReloadHistory
    {
        void RefreshHistory();
        void ReloadHistory();
    }
}
