/*
 * Describes the plugin to the trading platform: GetInfo builds a PluginInfo whose name comes from
 * TextLookup and whose screen-level native window is fixed-size, transparent and hidden from the
 * taskbar.
 */
using App.Localization;
using TradingPlatform.PresentationLayer.Plugins;

namespace PluginHoverPlugin
{
    public class PluginHoverPlugin : Plugin
    {
        private const string _name = "panel";

        public static PluginInfo GetInfo()
        {
            // A new PluginInfo is built on each call, and with resizing disabled the window's size
            // comes from its form content.
            return new PluginInfo()
            {
                Name = TextLookup.PluginName(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    WindowBehavior = NativeWindowBehavior.Default,
                    CachingBehavior = CachingBehavior.SoftOverwrite,
                    ResizeMode = NativeResizeMode.NoResize,
                    AllowsTransparency = true,
                    ShowInTaskbar = false,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.Default,
                    WindowDefaultSizeType = NativeWindowDefaultSizeType.FormContent
                }
            };
        }
    }
}
