// Stand-in for the trading platform's API: the modifier keys held during a native input event (the values that the
// modules cast: 086 and 093 name modifiers 1 and 4, and 042's ladder price column marks a price on a click with 1, Alt).
using System;

namespace TradingPlatform.BusinessLayer.Native
{
    [Flags]
    public enum NativeModifierKeys
    {
        None = 0,
        Shift = 4,
        Control = 2,
        Alt = 1,
        Ctrl = Control,
        NONE = None,
        SHIFT = Shift,
        CTRL = Control,
        ALT = Alt,
        LeftAlt = Alt,
    }
}
