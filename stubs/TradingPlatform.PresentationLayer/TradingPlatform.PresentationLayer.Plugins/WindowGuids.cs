// Stand-in for the trading platform's API: the names of the platform's own windows (the window that shows a native
// control such as a context menu, and its parameter key). No module offers that window here.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class WindowGuids
    {
        public const string NativeControlWindowName = nameof(NativeControlWindowName);
        public const string NativeControlWindowParameterKey = nameof(NativeControlWindowParameterKey);
    }
}
