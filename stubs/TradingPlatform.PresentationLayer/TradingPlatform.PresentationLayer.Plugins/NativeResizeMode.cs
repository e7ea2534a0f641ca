// Stand-in for the trading platform's API: how a native window may be resized.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum NativeResizeMode
    {
        AnyDirection,
        CanResize,
        Disabled,
        Enabled,
        FixedSingle,
        NoResize,
        None,
        ResizeHeight,
        Vertical,
        VerticalResize,
        WithoutResize,
    }
}
