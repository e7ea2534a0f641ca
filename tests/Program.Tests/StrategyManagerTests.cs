using System.Collections.Generic;
using System.Linq;
using StrategyManagerPanel;
using StrategyManagerPanel.AdditionalScreens;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using Settings = ß.StrategyManagerPanelSettings;

namespace Program.Tests
{
    /// <summary>The strategy manager's pieces (issue 18): its mode popup and its saved parameter sets.</summary>
    public class StrategyManagerTests
    {
        [Fact]
        public void ModePopupShowsWhichTablesThePanelShowsAndTheUsersClicksChangeThem()
        {
            var mode = new StrategyManagerModeControl { IsMetricsTableVisible = true, IsLogsTableVisible = false };

            var window = NativeWindow.Open(typeof(StrategyManagerModePopupScreen), new PluginParameters().Add("쓷", mode));

            Assert.Equal("true", window.Browser["metrics_value"].Values["SetChecked"]);
            Assert.Equal("false", window.Browser["logs_value"].Values["SetChecked"]);
            window.Browser.RaiseEvent("logs_value", "change", true);
            window.Browser.RaiseEvent("metrics_value", "change", false);
            Assert.True(mode.IsLogsTableVisible);
            Assert.False(mode.IsMetricsTableVisible);
        }

        [Fact]
        public void SavedCategoriesComeBackFromTheSettingsEachUnderItsOwnName()
        {
            var settings = Settings.Instance;
            var key = ScriptKey.CreateScriptKeyFromString("StrategyManagerTests.Script");
            var period = new List<SettingItem> { new SettingItemString("Period", "10") };
            Assert.True(settings.AddCategory(key, "Fast", period));
            Assert.False(settings.AddCategory(key, "Fast", period));
            Assert.True(settings.AddCategory(key, "Slow", new List<SettingItem> { new SettingItemString("Period", "50") }));
            period[0].Value = "11";

            var saved = settings.Settings;
            Assert.True(settings.RemoveCategory(key, "Fast"));
            Assert.True(settings.RemoveCategory(key, "Slow"));
            Assert.False(settings.ContainsCategories(key));
            settings.Settings = saved;

            var categories = settings.GetCategories(key);
            Assert.Equal(new[] { "Fast", "Slow" }, categories.Select(c => c.Name));
            Assert.Equal("10", categories[0].GetParameters()[0].Value);
            var groups = ((SettingItemGroup)saved.First(s => s.Name == "StrategyCategories")).Items;
            Assert.Equal(groups.Count, groups.Select(g => g.Name).Distinct().Count());
            var items = groups.Select(g => (SettingItemGroup)((SettingItemGroup)g).Items.First(i => i.Name == "Category")).Single(g => g.Items.Count == 2).Items;
            Assert.Equal(new[] { "CategoryList_item_0", "CategoryList_item_1" }, items.Select(i => i.Name));
            settings.RemoveCategory(key, "Fast");
            settings.RemoveCategory(key, "Slow");
        }
    }
}
