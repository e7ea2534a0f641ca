// Stand-in for the trading platform's API: what a key is (a modifier key or not) and the name it is shown by.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.BusinessLayer
{
    public static class NativeKeyExtensions
    {
        /// <summary>Shift, Control or Alt (or their left and right keys): a key that sets a modifier.</summary>
        public static bool IsModifierKey(this NativeKey key) => NativeModifierKeys.None.GetNativeModifierKey(key) != NativeModifierKeys.None;

        public static string GetFriendlyName(this NativeKey key) => key.ToString();
    }
}
