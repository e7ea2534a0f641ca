/*
 * Drives the strategy manager panel the way a user does: each test opens it through Open, adds
 * rows of the Counting script from the toolbar's Add menu, and then acts through Pick on the rows'
 * context menu or on the popup and tables. The manager's events reach the tables on the window's
 * thread, so each check after an action goes through Wait, which pumps the window while it polls.
 * Add waits for exactly as many rows as it added, so every test that adds strategies deletes each
 * remaining row's strategy in finally before it closes the window. The saved parameter sets live
 * in the shared Settings.Instance, and their tests remove the sets they made.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Metrics;
using System.Linq;
using System.Threading;
using StrategyManagerPanel;
using StrategyManagerPanel.Management;
using StrategyManagerPanel.AdditionalScreens;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Panel = StrategyManagerPanel.StrategyManagerPanel;
using Settings = StrategyManagerPanel.StrategyManagerPanelSettings;

namespace Program.Tests
{
    /// <summary>The strategy manager panel (061), opened from its GetInfo() and used as the user does: its rows of the platform's
    /// strategies and their context menu, logs and metrics tables, saved parameter sets and mode popup.</summary>
    public class StrategyManagerTests
    {
        /// <summary>A strategy script: it logs when it runs.</summary>
        public class Counting : Strategy
        {
            /// <summary>
            /// The input that the saved and copied settings change: it is 5 until a "Period"
            /// setting item sets it, and the tests read it back through this field.
            /// </summary>
            [InputParameter("Period")]
            public int Period = 5;

            /// <summary>
            /// With the default input this logs "ran 5", the text that the logs table is checked
            /// for.
            /// </summary>
            protected override void OnRun() => this.Log("ran " + this.Period);
        }

        /// <summary>
        /// Its Counting has the same simple name as the script but sits in another class. It
        /// derives from the script, so rows updated to it can still be cast to Counting and read
        /// for Period.
        /// </summary>
        private static class NextVersion
        {
            /// <summary>The same script's next version (its class of the same name).</summary>
            public sealed class Counting : StrategyManagerTests.Counting
            {
            }
        }

        /// <summary>The panel, opened by its GetInfo() as the platform opens it, and the script that its Add menu offers.</summary>
        private static (NativeWindow, StrategyInfo) Open()
        {
            // Registers the script under the test class's name; the StrategyInfo returned is what
            // Add compares each menu item's Tag with.
            var info = Core.Instance.Strategies.Register(typeof(Counting), nameof(StrategyManagerTests));
            // The mode popup is registered here so that the Mode button's test can find it among
            // the opened windows.
            Application.Instance.RegisterPlugin(typeof(StrategyManagerModePopupScreen));
            return (PluginWindows.Open<Panel>(), info);
        }

        /// <summary>Pumps the window (the manager's events reach the tables on its thread) until the condition holds.</summary>
        private static bool Wait(NativeWindow window, Func<bool> condition) => SpinWait.SpinUntil(() => { window.Pump(); return condition(); }, TimeSpan.FromSeconds(5));

        /// <summary>
        /// Single throws unless exactly one rendering control has the id; the ids used are "table",
        /// "logs" and "metrics".
        /// </summary>
        private static Table Table(NativeWindow window, string id) => (Table)window.RenderingControls.Single(c => c.Id == id).Renderer;

        /// <summary>
        /// The manager's items in the table's row order, read from each row's data object.
        /// </summary>
        private static List<StrategyManagerItem> Rows(NativeWindow window) => Table(window, "table").RowsArray.Select(r => (StrategyManagerItem)r.item.DataObject).ToList();

        /// <summary>The user selects the rows of these names, right-clicks and picks the item at that path of the context menu.</summary>
        private static void Pick(NativeWindow window, string[] rows, params string[] path)
        {
            var table = Table(window, "table");
            // Selecting null first clears the selection, so only the named rows end up selected.
            // With no names, as for "Start all", no row is selected.
            table.SelectRow((TableRow)null);
            // Rows are matched by their custom name, such as "Counting-2", and each one is added
            // to the selection.
            foreach (var row in table.RowsArray.Where(r => rows.Contains(((StrategyManagerItem)r.item.DataObject).CustomStrategyName)))
                table.SelectRow(row, true);
            window.RightClickHeader();
            var items = window.ContextMenu.Items;
            NativeMenuItem item = null;
            // Each step finds the one item with that text and moves into its sub-items. For "Load
            // parameters", "Counting" it ends on the submenu's "Counting" item, which is the one
            // clicked.
            foreach (string text in path)
                items = (item = items.Single(i => i.Text == text)).Items;
            Assert.True(item.Enabled, string.Join(" > ", path));
            item.Click();
            // Pumped so that the click's effects reach the window before the caller checks them.
            window.Pump();
        }

        /// <summary>
        /// The one item with exactly this text across all of the window's toolbars.
        /// </summary>
        private static TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRendererBaseItem Toolbar(NativeWindow window, string text) =>
            window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().SelectMany(t => t.Items).Single(i => i.Text == text);

        /// <summary>
        /// Opens the Add menu once per strategy and waits until the table has exactly that many
        /// rows.
        /// </summary>
        private static void Add(NativeWindow window, int count)
        {
            // Other tests' modules may offer scripts of the same name: the user picks this test's.
            var info = Core.Instance.Strategies.Register(typeof(Counting), nameof(StrategyManagerTests));
            for (int i = 0; i < count; i++)
            {
                Toolbar(window, "Add strategy").Click();
                // Registering again gives this test's StrategyInfo, and the Tag comparison picks
                // it even when other modules offer a script of the same name.
                window.ContextMenu.Items.Single(m => m.Tag == info).Click();
            }
            Assert.True(Wait(window, () => Rows(window).Count == count));
        }

        [Fact]
        public void PanelAddsTheScriptsStrategiesStartsThemShowsTheirLogsAndUpdatesThemToTheScriptsNewVersion()
        {
            var (window, _) = Open();
            try
            {
                Add(window, 2);
                var added = Rows(window);
                // The second strategy of the same script gets the suffix "-2", and the table's
                // name column shows that name.
                Assert.Equal(new[] { "Counting", "Counting-2" }, added.Select(i => i.CustomStrategyName));
                Assert.Equal("Counting-2", Table(window, "table").RowsArray[1].Cells[StrategyRow.STRATEGY_NAME_COLUMN_INDEX].Value);

                // Start all: both run (on tasks) and log; the selected one's log is shown under the table.
                Pick(window, new string[0], "Start all");
                // Strategies run on tasks, so the test waits until both are running and each has
                // logged.
                Assert.True(Wait(window, () => added.All(i => i.IsRunning && i.Logs.Count > 0)));
                Table(window, "table").SelectRow(Table(window, "table").RowsArray[0]);
                // Selecting the first row fills the logs table with that strategy's one entry.
                Assert.True(Wait(window, () => Table(window, "logs").RowsArray.Count == 1));
                Assert.Equal("ran 5", Table(window, "logs").RowsArray[0].Cells[StrategyLogItem.EVENT_COLUMN_INDEX].Value);

                // The script's new version: updating all replaces each strategy by one of the new version with its
                // settings, running again.
                added[0].Strategy.Settings = new List<SettingItem> { new SettingItemObject("Period", 7) };
                // From here the script's registration is the next version's type, which "Update
                // all" then applies to every row.
                Core.Instance.Strategies.Update(typeof(NextVersion.Counting), nameof(StrategyManagerTests));
                Pick(window, new string[0], "Update all");
                Assert.True(Wait(window, () => Rows(window).Count == 2 && Rows(window).All(i => i.Strategy is NextVersion.Counting && i.IsRunning)));
                // Rows stay in order: the first replacement carries the Period 7 set on the old
                // strategy, and the second keeps the default 5.
                Assert.Equal(new[] { 7, 5 }, Rows(window).Select(i => ((Counting)i.Strategy).Period));

                Pick(window, new string[0], "Stop all");
                Assert.True(Wait(window, () => Rows(window).All(i => !i.IsRunning)));
            }
            finally
            {
                // Deletes whatever rows are left, so a later test's Add counts only its own rows.
                Rows(window).ForEach(i => StrategyManager.DeleteStrategy(i.Strategy));
                window.Close();
            }
        }

        [Fact]
        public void ContextMenuCopiesOneStrategysSettingsOntoAnotherAndDeletesOne()
        {
            var (window, _) = Open();
            try
            {
                Add(window, 2);
                // The second row's strategy object, kept to show that pasting and deleting leave
                // this same instance in place.
                var second = Rows(window)[1].Strategy;
                Rows(window)[0].Strategy.Settings = new List<SettingItem> { new SettingItemObject("Period", 9) };

                Pick(window, new[] { "Counting" }, "Copy settings");
                Pick(window, new[] { "Counting-2" }, "Paste settings");
                Pick(window, new[] { "Counting" }, "Delete");

                // The paste set the copied Period 9 on the existing object.
                Assert.Equal(9, ((Counting)second).Period);
                // The Wait's result isn't asserted, but Single on the next line fails if the row
                // wasn't removed.
                Wait(window, () => Rows(window).Count == 1);
                Assert.Same(second, Rows(window).Single().Strategy);
            }
            finally
            {
                Rows(window).ForEach(i => StrategyManager.DeleteStrategy(i.Strategy));
                window.Close();
            }
        }

        [Fact]
        public void MetricsTableShowsTheSelectedStrategysMetricsAndThoseOfItsMeter()
        {
            var (window, _) = Open();
            try
            {
                Add(window, 1);
                var item = Rows(window)[0];
                // The meter's name is built from the strategy's key and id in the
                // "StrategyManagerPanel::key::id" form, which the test relies on to link it to the
                // selected row.
                using var meter = new Meter($"StrategyManagerPanel::{item.Strategy.Key}::{item.Strategy.Id}");
                meter.CreateCounter<long>("trades").Add(5);
                meter.CreateObservableGauge("pnl", () => 1.5);

                Table(window, "table").SelectRow(Table(window, "table").RowsArray[0]);
                // Runs the window for a second and a half, giving the metrics table time to take
                // in the counter and the gauge.
                window.Run(TimeSpan.FromSeconds(1.5));

                // Maps each row's first cell (the metric's name) to its value cell; both values
                // are compared as strings.
                var metrics = Table(window, "metrics").RowsArray.ToDictionary(r => (string)r.Cells[0].Value, r => r.Cells[StrategyMetricItem.VALUE_COLUMN_INDEX].Value);
                Assert.Equal("5", metrics["trades"]);
                Assert.Equal("1.5", metrics["pnl"]);
            }
            finally
            {
                Rows(window).ForEach(i => StrategyManager.DeleteStrategy(i.Strategy));
                window.Close();
            }
        }

        [Fact]
        public void ModeButtonOpensThePopupWhoseCheckBoxesShowAndHideThePanelsTables()
        {
            var (window, _) = Open();
            Toolbar(window, "Mode").Click();
            // The popup is taken to be the most recently opened window.
            var popup = Application.Instance.OpenedWindows.Last();
            try
            {
                Assert.IsType<StrategyManagerModePopupScreen>(popup.Plugin);
                Assert.Equal("true", popup.Browser["metrics_value"].Values["SetChecked"]);
                Assert.Equal("true", popup.Browser["logs_value"].Values["SetChecked"]);
                // Unchecking only the logs box hides the logs table, and the metrics table stays
                // visible.
                popup.Browser.RaiseEvent("logs_value", "change", false);
                Assert.False(window.RenderingControls.Single(c => c.Id == "logs").Visible);
                Assert.True(window.RenderingControls.Single(c => c.Id == "metrics").Visible);
            }
            finally
            {
                popup.Close();
                window.Close();
            }
        }

        [Fact]
        public void SavedParameterSetsComeBackFromThePanelsSettingsAndLoadOntoAnotherStrategy()
        {
            var (window, _) = Open();
            // The shared settings object where the panel keeps its saved parameter sets.
            var settings = Settings.Instance;
            try
            {
                Add(window, 2);
                var (first, second) = (Rows(window)[0].Strategy, Rows(window)[1].Strategy);
                var key = first.Key;
                first.Settings = new List<SettingItem> { new SettingItemObject("Period", 10) };
                Pick(window, new[] { "Counting" }, "Save parameters");
                second.Settings = new List<SettingItem> { new SettingItemObject("Period", 50) };
                Pick(window, new[] { "Counting-2" }, "Save parameters");
                // The first strategy is changed to 11 after it was saved, so loading the set later
                // must give the saved 10 and not the current value.
                first.Settings = new List<SettingItem> { new SettingItemObject("Period", 11) };

                // The sets are kept with the panel's settings, each under its own name, and come back from them.
                var saved = window.Plugin.Settings;
                Assert.True(settings.RemoveCategory(key, "Counting"));
                Assert.True(settings.RemoveCategory(key, "Counting-2"));
                // The sets were removed above, so they can only come back from the panel's saved
                // settings applied here.
                window.Plugin.Settings = saved;
                Assert.Equal(new[] { "Counting", "Counting-2" }, settings.GetCategories(key).Select(c => c.Name));
                var groups = ((SettingItemGroup)((SettingItemGroup)saved.Single(s => s.Name == "StrategyManagerPanelSettings")).Items.Single(s => s.Name == "StrategyCategories")).Items;
                // Within the panel's settings, "StrategyCategories" holds one group per script
                // key. Its "Category" group holds one item per set, named by position as the next
                // line shows.
                var items = groups.Select(g => (SettingItemGroup)((SettingItemGroup)g).Items.First(i => i.Name == "Category")).Single(g => g.Items.Count == 2).Items;
                Assert.Equal(new[] { "CategoryList_item_0", "CategoryList_item_1" }, items.Select(i => i.Name));

                // Loads the set saved from "Counting" onto "Counting-2", which had been saved with
                // 50.
                Pick(window, new[] { "Counting-2" }, "Load parameters", "Counting");
                Assert.Equal(10, ((Counting)second).Period);
            }
            finally
            {
                foreach (var row in Rows(window))
                {
                    // Removes the row's saved set as well as its strategy, since both last beyond
                    // this test.
                    settings.RemoveCategory(row.Strategy.Key, row.CustomStrategyName);
                    StrategyManager.DeleteStrategy(row.Strategy);
                }
                window.Close();
            }
        }

        [Fact]
        public void RenamingASavedSetToAnotherSetsNameKeepsBoth()
        {
            var settings = Settings.Instance;
            // A key made from the test's name keeps these sets apart from the panel's sets.
            var key = ScriptKey.CreateScriptKeyFromString(nameof(RenamingASavedSetToAnotherSetsNameKeepsBoth));
            settings.AddCategory(key, "Fast", new List<SettingItem> { new SettingItemObject("Period", 5) });
            settings.AddCategory(key, "Slow", new List<SettingItem> { new SettingItemObject("Period", 50) });
            try
            {
                // Renaming to a name already in use is refused: it returns false and both sets
                // stay as they were.
                Assert.False(settings.RenameCategory(key, "Fast", "Slow"));
                Assert.Equal(new[] { "Fast", "Slow" }, settings.GetCategories(key).Select(c => c.Name));
                // A free name succeeds, and the renamed set keeps its place before "Slow".
                Assert.True(settings.RenameCategory(key, "Fast", "Quick"));
                Assert.Equal(new[] { "Quick", "Slow" }, settings.GetCategories(key).Select(c => c.Name));
            }
            finally
            {
                // All three names are removed because which of them exist depends on where the
                // test stopped.
                settings.RemoveCategory(key, "Quick");
                settings.RemoveCategory(key, "Fast");
                settings.RemoveCategory(key, "Slow");
            }
        }
    }
}
