using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel
{
    /// <summary>
    /// The settings that all the panels share: the copy bots of the repository, each as a hidden group of its own
    /// settings, so that the platform keeps them with the panel's general settings and brings them back at its start.
    /// </summary>
    internal class LocalCopyTradingPanelSettings
    {
        private const string BotsKey = "Bots";

        public static LocalCopyTradingPanelSettings Instance { get; } = new LocalCopyTradingPanelSettings();

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemGroup(BotsKey, LocalCopyTradingBotRepository.Instance.Select(e => (SettingItem)new SettingItemGroup(e.UniqueId, e.Settings)).ToList())
                {
                    VisibilityMode = VisibilityMode.Hidden
                }
            };
            set
            {
                if (value?.GetItemByName(BotsKey) is not SettingItemGroup bots)
                    return;
                foreach (SettingItemGroup bot in bots.Items.OfType<SettingItemGroup>())
                    LocalCopyTradingBotRepository.Instance.Set(new LocalCopyTradingBot { Settings = bot.Items });
            }
        }
    }
}
