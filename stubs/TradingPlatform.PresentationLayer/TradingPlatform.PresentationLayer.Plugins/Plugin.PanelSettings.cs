// Stand-in for the trading platform's API: the platform's settings screen for a plug-in, opened on one group of the
// plug-in's settings (or of the object it names); the screen here is what the window keeps: the group and the settings
// owner, whose Settings the user's changes are written back to.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        /// <summary>The group and the owner of the settings last shown in the platform's settings screen.</summary>
        public (string Group, ICustomizable Settings) ShownPanelSettings { get; private set; }

        protected virtual void ShowPanelSettings(string group = "View", ICustomizable customizable = null) =>
            this.ShownPanelSettings = (group, customizable ?? this);
    }
}
