using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Threading;
using StrategyManagerPanel;
using StrategyManagerPanel.Management;
using StrategyManagerPanel.Service;
using StrategyManagerPanel.AdditionalScreens;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using Settings = ß.StrategyManagerPanelSettings;

namespace Program.Tests
{
    /// <summary>The strategy manager's pieces (issue 18): its mode popup, its saved parameter sets, and the manager of the
    /// platform's strategies with its rows, logs and metrics.</summary>
    public class StrategyManagerTests
    {
        /// <summary>A strategy script: it logs when it runs.</summary>
        public class Counting : Strategy
        {
            [InputParameter("Period")]
            public int Period = 5;

            protected override void OnRun() => this.Log("ran " + this.Period);
        }

        private static class NextVersion
        {
            /// <summary>The same script's next version (its class of the same name).</summary>
            public sealed class Counting : StrategyManagerTests.Counting
            {
            }
        }

        private static bool Wait(Func<bool> condition) => SpinWait.SpinUntil(condition, TimeSpan.FromSeconds(5));

        [Fact]
        public void ManagerFollowsThePlatformsStrategiesStartsThemAndUpdatesThemToTheScriptsNewVersion()
        {
            var info = Core.Instance.Strategies.Register(typeof(Counting), nameof(StrategyManagerTests));
            var manager = new StrategyManager();
            var added = new List<StrategyManagerItem>();
            var removed = new List<StrategyManagerItem>();
            manager.StrategyAdded += added.Add;
            manager.StrategyRemoved += removed.Add;
            try
            {
                var first = Core.Instance.Strategies.CreateStrategy(info);
                var second = Core.Instance.Strategies.CreateStrategy(info);
                Assert.Equal(new[] { "Counting", "Counting-2" }, added.Select(i => i.CustomStrategyName));
                Assert.Equal("Counting-2", new ß.StrategyRow(added[1]).GetCellValue(ß.StrategyRow.STRATEGY_NAME_COLUMN_INDEX).Item1);

                // Start all: both run (on tasks) and log; the manager keeps each one's log.
                manager.StartAll();
                Assert.True(Wait(() => added.All(i => i.IsRunning && i.Logs.Count > 0)));
                Assert.Equal("ran 5", new ß.StrategyLogItem(added[0].Logs[0]).GetCellValue(ß.StrategyLogItem.EVENT_COLUMN_INDEX).Item1);
                Assert.False(manager.HasStoppedStrategies);

                // The script's new version: the strategies are marked updatable; updating replaces each by one of the new
                // version with its settings, running again.
                first.Settings = new List<SettingItem> { new SettingItemObject("Period", 7) };
                Core.Instance.Strategies.Update(typeof(NextVersion.Counting), nameof(StrategyManagerTests));
                Assert.True(manager.HasNewVersionAvailableStrategies);
                manager.UpdateAllStrategies();
                Assert.Equal(new[] { first, second }, removed.Select(i => i.Strategy));
                var updated = added.Skip(2).ToList();
                Assert.Equal(2, updated.Count);
                Assert.All(updated, i => Assert.IsType<NextVersion.Counting>(i.Strategy));
                Assert.True(Wait(() => updated.All(i => i.IsRunning)));
                Assert.Equal(new[] { 7, 5 }, updated.Select(i => ((Counting)i.Strategy).Period));
                Assert.False(manager.HasNewVersionAvailableStrategies);

                manager.StopAll();
                Assert.True(Wait(() => manager.HasStoppedStrategies && !manager.HasWorkingStrategies));
            }
            finally
            {
                foreach (var item in added)
                    StrategyManager.DeleteStrategy(item.Strategy);
                ((IDisposable)manager).Dispose();
            }
        }

        [Fact]
        public void TheStartsJobsCopyOneStrategysSettingsOntoAnotherDeleteOneAndListTheRowsLeft()
        {
            var info = Core.Instance.Strategies.Register(typeof(Counting), nameof(StrategyManagerTests));
            var manager = new StrategyManager();
            var rows = new List<StrategyManagerItem>();
            manager.StrategyAdded += rows.Add;
            manager.StrategyRemoved += row => rows.Remove(row);
            manager.CreateStrategy(info);
            manager.CreateStrategy(info);
            var second = rows[1].Strategy;
            rows[0].Strategy.Settings = new List<SettingItem> { new SettingItemObject("Period", 9) };
            var output = new System.IO.StringWriter();
            try
            {
                PlatformHost.StrategyManagerCommands.Jobs(manager, rows, new[] { "copy=Counting", "paste=Counting-2", "delete=Counting", "list" }, output);

                Assert.Equal(9, ((Counting)second).Period);
                Assert.Equal(new[] { second }, rows.Select(r => r.Strategy));
                Assert.Contains("row: Strategy Name=Counting-2 | ", output.ToString());
            }
            finally
            {
                StrategyManager.DeleteStrategy(second);
                ((IDisposable)manager).Dispose();
            }
        }

        [Fact]
        public void MetricsOfAStrategysMeterAreCollectedForItsEntryAndShownAsTheirValue()
        {
            var info = Core.Instance.Strategies.Register(typeof(Counting), nameof(StrategyManagerTests));
            using var item = new StrategyManagerItem(Core.Instance.Strategies.CreateStrategy(info), 1);
            using var meter = new Meter($"StrategyManagerPanel::{item.Strategy.Key}::{item.Strategy.Id}");
            meter.CreateCounter<long>("trades").Add(5);
            meter.CreateObservableGauge("pnl", () => 1.5);

            item.ClearMetricsList();

            Assert.Equal("5", item.MetricsList.Single(m => m.Name == "trades").FormatMetricValue());
            Assert.Equal("1.5", item.MetricsList.Single(m => m.Name == "pnl").FormatMetricValue());
            Assert.Equal("5", new ß.StrategyMetricItem(new StrategyMetric { Name = "trades", Value = 5 }).GetCellValue(ß.StrategyMetricItem.VALUE_COLUMN_INDEX).Item1);
            StrategyManager.DeleteStrategy(item.Strategy);
        }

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
