// Stand-in for the trading platform's API: a hotkey that a plug-in type offers (its static Hotkeys list). The platform
// runs its Action with the focused plug-in as the sender when the user presses its keys.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;

namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys
{
    public abstract partial class Hotkey
    {
        protected Hotkey(HotkeyInformation information)
        {
            this.Information = information;
        }

        public HotkeyInformation Information { get; }

        public bool Matches(NativeKey key, NativeModifierKeys modifiers) => this.Information != null && this.Information.Key == key && this.Information.Modifiers == modifiers;

        /// <summary>The base has no action of its own; each hotkey adds its own.</summary>
        public virtual void Action(object sender)
        {
        }
    }
}
