// Stand-in for the trading platform's API: a hotkey that acts through Execute on the plug-in it runs on (Panel), with the
// keys pressed; the platform's Action hands both to it.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public abstract partial class Hotkey
    {
        /// <summary>The plug-in that the hotkey runs on (the sender of its last Action).</summary>
        public Plugin Panel { get; private set; }

        /// <summary>The base handles no key; a hotkey of this form overrides it and tells whether it handled the key.</summary>
        public virtual bool Execute(NativeKey key, NativeModifierKeys modifierKeys) => false;
    }
}
