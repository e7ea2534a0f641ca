// Stand-in for the trading platform's API: the keys of a plug-in's custom properties that the platform reads (restore the
// plug-in's window when the platform starts; save and restore it with the workspace).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginInfo
    {
        public static partial class Keys
        {
            public const string RESTORE_ON_STARTUP = nameof(RESTORE_ON_STARTUP);
            public const string ALLOW_SAVE_RESTORE = nameof(ALLOW_SAVE_RESTORE);
        }
    }
}
