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

        /// <summary>The base runs the hotkey's Execute on the plug-in (the sender) with its keys; a hotkey may override it.</summary>
        public virtual void Action(object sender)
        {
            this.Panel = sender as Plugin;
            this.Execute(this.Information?.Key ?? NativeKey.None, this.Information?.Modifiers ?? NativeModifierKeys.None);
        }
    }
}
