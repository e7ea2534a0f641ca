/*
 * Specializes the generic scripts lookup popup for trading strategies. It takes its items from the
 * platform's strategy list and supplies the strategy-specific node names and window size. A static
 * GeneralSettings property saves the favorite and recently used script keys as hidden string
 * setting groups. Its setter restores them by parsing each string back into a ScriptKey. Localize
 * then rewrites the title header for strategies.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ScriptsLookupPlugin
{
    public sealed class StrategiesLookupPlugin : ScriptsLookupPlugin<StrategyInfo>
    {
        #region Plugin info

        /// <summary>
        /// Describes the window as a centered popup that has a header, is cached in full, is opaque
        /// and does not appear in the taskbar.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = Constants.PluginName,
                Title = loc.key(Constants.CommonScriptsLookupHtmlTitleKey),
                FolderName = Constants.PluginFolderName,
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    AllowsTransparency = false,
                    WindowBehavior = NativeWindowBehavior.Popup,
                    CachingBehavior = CachingBehavior.Full,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.OnScreenCenter,
                    ShowInTaskbar = false,
                    HeaderVisible = true,
                },
            };
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Reads Core.Instance.Strategies.All on every access, so the lookup sees the current
        /// strategy set rather than a snapshot.
        /// </summary>
        protected override IEnumerable<StrategyInfo> Source => Core.Instance.Strategies.All;

        protected override string RecentNodeName => ScriptsLookupPluginResources.StrategiesRecentlyUsedNodeName;

        protected override string FavoriteNodeName => ScriptsLookupPluginResources.StrategiesFavoriteNodeName;

        /// <summary>
        /// Opening size is 330 by 475 pixels.
        /// </summary>
        public override Size DefaultSize => new(330, 475);

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                // Each key is stored through its ToString form, and all entries in a group share
                // one item name, so an entry is told apart only by its value.
                var favoriteSettingItems = FavoriteScriptKeys.Select(scriptKey => new SettingItemString(ScriptsLookupPluginResources.FavoriteSettingItem, scriptKey.ToString())).ToList<SettingItem>();
                var recentSettingItems = RecentScriptKeys.Select(scriptKey => new SettingItemString(ScriptsLookupPluginResources.RecentSettingItem, scriptKey.ToString())).ToList<SettingItem>();

                return new List<SettingItem>
                {
                    new SettingItemGroup(ScriptsLookupPluginResources.FavoriteNodeName, favoriteSettingItems) { VisibilityMode = VisibilityMode.Hidden },
                    new SettingItemGroup(ScriptsLookupPluginResources.RecentNodeName, recentSettingItems) { VisibilityMode = VisibilityMode.Hidden }
                };
            }

            set
            {
                // Uses the same two group names the getter writes, so a saved list loads back as
                // long as ScriptKey.ToString and CreateScriptKeyFromString agree on the format.
                var settingItems = new SettingsHolder(value);

                //Favorites
                if (settingItems.TryGetValue(ScriptsLookupPluginResources.FavoriteNodeName, out var favoriteFavoriteNodeGroup))
                {
                    // A missing group, or a group whose value is not a list of setting items, is
                    // skipped and adds no keys.
                    if (favoriteFavoriteNodeGroup.Value is IList<SettingItem> favoriteFavoriteNodeGroupList)
                    {
                        foreach (var favLeaf in favoriteFavoriteNodeGroupList)
                        {
                            var scriptKey = ScriptKey.CreateScriptKeyFromString(favLeaf.Value.ToString());
                            // Appends to the shared collection; nothing here removes keys that
                            // were already present.
                            FavoriteScriptKeys.Add(scriptKey);
                        }
                    }
                }

                //History
                if (settingItems.TryGetValue(ScriptsLookupPluginResources.RecentNodeName, out var favoriteRecentNodeGroup))
                {
                    if (favoriteRecentNodeGroup.Value is IList<SettingItem> favoriteRecentNodeGroupList)
                    {
                        foreach (var histLeaf in favoriteRecentNodeGroupList)
                        {
                            var scriptKey = ScriptKey.CreateScriptKeyFromString(histLeaf.Value.ToString());
                            RecentScriptKeys.Add(scriptKey);
                        }
                    }
                }
            }
        }

        public override void Localize()
        {
            base.Localize();

            // Runs after the base localization, then replaces the title header's content with the
            // common lookup title formatted with the strategies label.
            Window.Browser.UpdateHtml(ScriptsLookupPluginResources.TitleHeader,
                HtmlAction.Content,
                loc._(Constants.CommonScriptsLookupHtmlTitleKey, null, ScriptsLookupPluginResources.Strategies));
        }

        #endregion
    }
}
