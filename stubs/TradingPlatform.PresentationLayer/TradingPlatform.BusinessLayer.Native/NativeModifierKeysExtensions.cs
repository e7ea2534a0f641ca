// Stand-in for the trading platform's API: the modifier of a modifier key, and the name modifiers are shown by.
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Native
{
    public static class NativeModifierKeysExtensions
    {
        private static readonly NativeModifierKeys[] Modifiers = { NativeModifierKeys.Control, NativeModifierKeys.Shift, NativeModifierKeys.Alt };

        /// <summary>The modifier that a modifier key sets (Shift, Control, Alt and their left and right keys); none for another key.</summary>
        public static NativeModifierKeys GetNativeModifierKey(this NativeModifierKeys modifiers, NativeKey key) => (int)key switch
        {
            16 or 160 or 161 => NativeModifierKeys.Shift,
            17 or 162 or 163 => NativeModifierKeys.Control,
            18 or 164 or 165 => NativeModifierKeys.Alt,
            _ => NativeModifierKeys.None,
        };

        /// <summary>The names of the modifiers held (of both values), joined by "+".</summary>
        public static string GetFriendlyName(this NativeModifierKeys modifiers, NativeModifierKeys other) =>
            string.Join("+", Modifiers.Where(m => ((modifiers | other) & m) != 0));
    }
}
