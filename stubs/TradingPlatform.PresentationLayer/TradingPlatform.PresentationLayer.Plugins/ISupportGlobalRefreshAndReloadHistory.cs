// Stand-in for the trading platform's API: a plug-in that the host's global "refresh" and "reload history" reach.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface ISupportGlobalRefreshAndReloadHistory
    {
        void RefreshHistory();

        void ReloadHistory();
    }
}
