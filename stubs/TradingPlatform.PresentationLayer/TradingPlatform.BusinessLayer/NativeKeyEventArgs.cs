// Stand-in for the trading platform's API: a key event of a native control.
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.BusinessLayer
{
    public partial class NativeKeyEventArgs
    {
        public NativeKeyEventArgs(NativeKey key, NativeModifierKeys modifiers = NativeModifierKeys.None)
        {
            this.Key = key;
            this.Modifiers = modifiers;
        }

        public NativeKey Key { get; }
        public NativeModifierKeys Modifiers { get; }
        public bool Handled { get; set; }
    }
}
