// Stand-in for the trading platform's API: the modifier keys held during a native input event.
using System;

namespace TradingPlatform.BusinessLayer.Native
{
    [Flags]
    public enum NativeModifierKeys
    {
        None = 0,
        Shift = 0x10000,
        Control = 0x20000,
        Alt = 0x40000,
        Ctrl = Control,
        NONE = None,
        SHIFT = Shift,
        CTRL = Control,
        ALT = Alt,
        LeftAlt = Alt,
    }
}
