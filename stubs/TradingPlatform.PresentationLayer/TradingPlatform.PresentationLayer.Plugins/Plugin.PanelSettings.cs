// Stand-in for the trading platform's API: a plug-in asks the platform to show its settings (or those of one of its
// parts) on a group of the settings screen.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin
    {
        protected virtual void ShowPanelSettings(string group = "View", ICustomizable customizable = null) =>
            Application.Instance.SendCommand(new ApplicationCommandShowSettings { Group = group, Customizable = customizable ?? this });
    }
}
