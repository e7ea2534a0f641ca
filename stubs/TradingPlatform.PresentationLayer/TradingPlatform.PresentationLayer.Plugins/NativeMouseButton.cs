// Stand-in for the trading platform's API: the mouse buttons under the names that mouse handlers compare with (the
// same values as TradingPlatform.BusinessLayer.Native.NativeMouseButtons, which the events carry).
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class NativeMouseButton
    {
        public const NativeMouseButtons Left = NativeMouseButtons.Left;
        public const NativeMouseButtons Right = NativeMouseButtons.Right;
        public const NativeMouseButtons MiddleButton = NativeMouseButtons.Middle;
    }
}
