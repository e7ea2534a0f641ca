// Stand-in for the trading platform's API: key codes of a native key event (the virtual-key numbers).
namespace TradingPlatform.BusinessLayer
{
    public enum NativeKey
    {
        None = 0,
        NONE = 0,
        Enter = 13,
        Return = 13,
        KEY_ENTER = 13,
        VK_RETURN = 13,
        Pause = 19,
        Escape = 27,
        Esc = 27,
        Space = 32,
        PageUp = 33,
        PageDown = 34,
        End = 35,
        Home = 36,
        Left = 37,
        Up = 38,
        Right = 39,
        Down = 40,
        Delete = 46,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NumPad0 = 96, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Add = 107,
        Subtract = 109,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftAlt = 164,
        OemPlus = 187,
        OemMinus = 189,
        OemPipe = 220,
        OemClear = 254,
    }
}
