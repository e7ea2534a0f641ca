// Stand-in for the trading platform's API: the mouse buttons of a native control's mouse event.
using System;

namespace TradingPlatform.BusinessLayer.Native
{
    [Flags]
    public enum NativeMouseButtons
    {
        None = 0,
        Left = 0x100000,
        Right = 0x200000,
        Middle = 0x400000,
    }
}
