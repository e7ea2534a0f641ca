// Stand-in for the trading platform's API: the life-cycle states of a plug-in, in the order it goes through them.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum PluginState
    {
        None,
        WindowOnly,
        DelayLoad,
        DelayLoadPaused,
        Initialized,
        PostInitialized,
        PopulateRun,
        Populated,
        Loading,
        Loaded,
        Restored,
        AllPluginsLoaded,
        Full,
        OpenToClose,
        TerminateInProgress,
        Unloading,
    }
}
