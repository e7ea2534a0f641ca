namespace LocalCopyTradingPanel {
    internal partial class LocalCopyTradingPanelSettingsViewModel {
        /// <summary>
        /// The symbols mapping screen hands the bot screen's view model (the bot's lead connection, followers and maps):
        /// its maps are shown, and saved back to it.
        /// </summary>
        public void ApplyPluginMode(LocalCopyTradingBotViewModel bot) => Initialize(bot);
    }
}
