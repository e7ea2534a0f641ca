/*
 * Supplies the indicator list for a lookup screen and persists its favorite and recent entries.
 * Source yields every registered indicator sorted by short name, narrowed by an optional filter
 * predicate that Populate reads from the plugin parameters. The filter is stored before
 * base.Populate runs, so anything the base reads from Source during that call already sees it.
 * GeneralSettings turns the base class's shared favorite and recent script keys into two hidden
 * setting groups of strings, and assigning it parses such groups back into keys.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer;

namespace ScriptsLookupPlugin
{
    public sealed class IndicatorScreenPlugin : ScriptsLookupPlugin<IndicatorInfo>
    {
        /// <summary>
        /// Replaced on every Populate; null when no parameters are passed or the parameter is
        /// missing or of another type, in which case Source is unfiltered.
        /// </summary>
        private PluginDataObjectFilterHandler filterHandler;

        public override Size DefaultSize { get => new Size(330, 475); }

        protected override IEnumerable<IndicatorInfo> Source
        {
            get
            {
                // The filtered branch is materialized with ToArray, while the unfiltered branch
                // stays a lazy ordered query that re-reads Core.Instance.Indicators.All on each
                // enumeration.
                return this.filterHandler != null ? Core.Instance.Indicators.All.Where(this.filterHandler.Invoke).OrderBy((IndicatorInfo p) => p.ShortName).ToArray() : Core.Instance.Indicators.All.OrderBy((IndicatorInfo p) => p.ShortName);
            }
        }
        protected override string RecentNodeName => Language.Recent;
        protected override string FavoriteNodeName => Language.Favorites;

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                // Every key is written as its ToString form under the same setting name, so one
                // group can hold many items sharing a name; the setter restores them with
                // ScriptKey.CreateScriptKeyFromString.
                var settings = ScriptsLookupPlugin<IndicatorInfo>.FavoriteScriptKeys.Select((ScriptKey p) => new SettingItemString(Language.FavoriteSettingName, p.ToString())).ToList<SettingItem>();
                var recentSettings = ScriptsLookupPlugin<IndicatorInfo>.RecentScriptKeys.Select((ScriptKey p) => new SettingItemString(Language.RecentSettingName, p.ToString())).ToList<SettingItem>();
                // Both groups are marked Hidden, so they are stored with the settings but not
                // shown for editing.
                return new List<SettingItem>()
                {
                    new SettingItemGroup(ScreenPluginsSettingsNames.FavoriteIndicators, settings) { VisibilityMode = VisibilityMode.Hidden },
                    new SettingItemGroup(ScreenPluginsSettingsNames.RecentIndicators, recentSettings) { VisibilityMode = VisibilityMode.Hidden },
                };
            }
            set
            {
                // The keys are added to the existing static collections rather than replacing
                // them; whether a repeated key is kept twice depends on those collections.
                var holder = new SettingsHolder(value);
                SettingItem favoriteSetting;
                if (holder.TryGetValue(ScreenPluginsSettingsNames.FavoriteIndicators, out favoriteSetting))
                {
                    // A missing group, or a group whose value is not a list of setting items, is
                    // skipped without error.
                    if (favoriteSetting.Value is IList<SettingItem> favoriteSettings)
                    {
                        foreach (object setting in favoriteSettings)
                        {
                            ScriptKey scriptKey = ScriptKey.CreateScriptKeyFromString(((SettingItem)setting).Value.ToString());
                            ScriptsLookupPlugin<IndicatorInfo>.FavoriteScriptKeys.Add(scriptKey);
                        }
                    }
                }
                SettingItem recentSetting;
                if (holder.TryGetValue(ScreenPluginsSettingsNames.RecentIndicators, out recentSetting))
                {
                    if (recentSetting.Value is IList<SettingItem> recentSettings)
                    {
                        foreach (object setting in recentSettings)
                        {
                            ScriptKey scriptKey = ScriptKey.CreateScriptKeyFromString(((SettingItem)setting).Value.ToString());
                            ScriptsLookupPlugin<IndicatorInfo>.RecentScriptKeys.Add(scriptKey);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Describes a cached, headerless window that opens at the mouse position and stays out of
        /// the taskbar.
        /// </summary>
        public static PluginInfo GetInfo() => (new PluginInfo()
        {
            Name = "IndicatorScreenPlugin",
            Title = TradingPlatform.BusinessLayer.loc.key("LookupIndicator.IndicatorScreenPluginTitle"),
            FolderName = "Scripts Lookup",
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                AllowsTransparency = false,
                WindowBehavior = NativeWindowBehavior.Menu,
                CachingBehavior = CachingBehavior.Cache,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.StartPositionOnMouse,
                ShowInTaskbar = false,
                HeaderVisible = false
            }
        });

        public override void Populate(PluginParameters args = null)
        {
            // The predicate is looked up under the key "PluginDataObjectFilterHandler"; anything
            // else under that key yields null.
            this.filterHandler = args?.GetParam("PluginDataObjectFilterHandler") as PluginDataObjectFilterHandler;
            base.Populate(args);
        }

        public override void Localize()
        {
            base.Localize();
            // "Search indicator:" is the fallback text when no translation exists for the key.
            this.Window.Browser.UpdateHtml("#title", HtmlAction.Attribute, TradingPlatform.BusinessLayer.loc.@_("LookupIndicator.IndicatorScreenPluginTitle", (string)null, "Search indicator:"));
        }

        /// <summary>
        /// A script also matches when its short name contains the filter text ignoring case, e.g.
        /// filter "ma" matches "SMA"; an empty filter matches every script because Contains returns
        /// true for an empty string.
        /// </summary>
        protected override bool IsValidScript(IndicatorInfo script, string filterReq) => base.IsValidScript(script, filterReq) || script.ShortName.Contains(filterReq, StringComparison.InvariantCultureIgnoreCase);
    }
}
