using TradingPlatform.PresentationLayer.Plugins;

namespace Program.Tests
{
    /// <summary>Opens a plug-in of the given type in a stand-in window, registered and found as the platform opens it.</summary>
    internal static class PluginWindows
    {
        internal static NativeWindow Open<T>(PluginParameters parameters = null) =>
            NativeWindow.Open(Application.Instance.FindPlugin(Application.Instance.RegisterPlugin(typeof(T))), parameters);
    }
}
