// Stand-in for the trading platform's API: what a key is (a modifier key or not) and the name it is shown by.
namespace TradingPlatform.BusinessLayer
{
    public static class NativeKeyExtensions
    {
        /// <summary>Shift, Control or Alt (the virtual-key numbers 16-18 and their left and right keys 160-165).</summary>
        public static bool IsModifierKey(this NativeKey key) => key is >= (NativeKey)16 and <= (NativeKey)18 or >= (NativeKey)160 and <= (NativeKey)165;

        public static string GetFriendlyName(this NativeKey key) => key.ToString();
    }
}
