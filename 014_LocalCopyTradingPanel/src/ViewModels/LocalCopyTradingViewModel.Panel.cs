using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Services;

namespace LocalCopyTradingPanel.ViewModels
{
    /// <summary>
    /// The view model as the panel makes it: the panel configures a service that opens the bot screen for a bot (its
    /// name, and the bot's parameters from <see cref="GetBotParameters"/>). The commands of this version open the
    /// screen by the same name and parameters themselves; the panel's settings action and docked flag have no command
    /// here that uses them.
    /// </summary>
    public partial class LocalCopyTradingViewModel
    {
        private readonly OpenPluginService _openPluginService;

        public LocalCopyTradingViewModel(Action<OpenPluginService> configureOpenPluginService, Action showPanelSettings, bool isDocked)
            : this()
        {
            _openPluginService = new OpenPluginService();
            configureOpenPluginService?.Invoke(_openPluginService);
        }

        /// <summary>The bot screen's parameters for a bot: its title, the bot and the callback that keeps the edited bot.</summary>
        internal PluginParameters GetBotParameters(object state) => CreateBotKeyValuePair(state);
    }
}
