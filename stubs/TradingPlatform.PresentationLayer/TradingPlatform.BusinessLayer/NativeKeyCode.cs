// Stand-in for the trading platform's API: the digit keys by the names that key handlers compare with.
namespace TradingPlatform.BusinessLayer
{
    public static class NativeKeyCode
    {
        public const NativeKey N0 = NativeKey.D0;
        public const NativeKey N9 = NativeKey.D9;
        public const NativeKey Numeric0 = NativeKey.NumPad0;
        public const NativeKey Numeric9 = NativeKey.NumPad9;
    }
}
