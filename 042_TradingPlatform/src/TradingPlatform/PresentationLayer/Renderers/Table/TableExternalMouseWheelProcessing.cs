/*
 * A handler that receives a mouse wheel event and the modifier keys, and returns a bool.
 */
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public delegate bool TableExternalMouseWheelProcessing(NativeMouseEventArgs e, IModifierKeys keys);
}
