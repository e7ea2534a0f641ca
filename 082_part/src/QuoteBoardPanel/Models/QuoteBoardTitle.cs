/*
 * Supplies the plugin title that appears in the plugins menu and embeds the board's current count
 * between a localized prefix and suffix.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using Newtonsoft.Json;


namespace QuoteBoardPanel.Models
{
    internal class QuoteBoardTitle : ICustomPluginTitle
    {
        private QuoteBoard board;
        public QuoteBoardTitle(QuoteBoard board)
        {
            this.board = board;
        }
        /// <summary>
        /// The string is rebuilt on every read, so it reflects whatever board.GetCount() returns at
        /// that moment.
        /// </summary>
        public string Text => $"{QBoardLocalize.TitlePrefix}{this.board.GetCount()}{QBoardLocalize.TitleSuffix}";
        public ICustomPluginTitleUpdateType UpdateType => ICustomPluginTitleUpdateType.Enabled;
        public ICustomPluginTitleType Type => ICustomPluginTitleType.PluginsMenu;
    }
}
