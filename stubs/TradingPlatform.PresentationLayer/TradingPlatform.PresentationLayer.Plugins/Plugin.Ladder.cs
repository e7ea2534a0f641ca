// Stand-in for the trading platform's API: what the platform calls on a trading panel besides its life cycle: a key let
// go, the window's focus changed, the settings kept per symbol, and the settings handed to a duplicate of the panel.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        public virtual void OnKeyUp(NativeKeyEventArgs ev)
        {
        }

        /// <summary>Called when the window gains or loses the focus (INativeWindow.FocusedNative).</summary>
        protected virtual void OnFocusChanged()
        {
        }

        /// <summary>The part of the settings that the panel keeps for each symbol; none by default.</summary>
        public virtual IList<SettingItem> SettingsForSymbol => new List<SettingItem>();

        /// <summary>The settings that a duplicate of the panel gets: all of them by default.</summary>
        protected virtual IList<SettingItem> FilterSettingsForDublicate(IList<SettingItem> settings) => settings;
    }
}
