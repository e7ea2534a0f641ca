/*
 * Tests the alerts manager panel and its monitor screens on the one alerts manager that all tests
 * share, so each test creates its monitors through NewMonitor and deletes them in finally blocks.
 * The tests drive the table the way a user would, by clicking cell buttons through
 * ClickCellButton. They watch the ApplicationCommandOpenPlugin commands that the platform sends
 * and answer its message boxes through Application.Instance.Notifications. View models are reached
 * either by reflection on a private field or built directly. Their commands are then run by the
 * bindable names that the platform's bindings use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlertsManagerPanel.Misc;
using AlertsManagerPanel.ViewModel;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Manager = global::AlertsManagerPanel.AlertsManagerPanel;

namespace Program.Tests
{
    /// <summary>
    /// The alerts manager (004): its panel and monitor screens opened from their GetInfo() as the platform opens them, on
    /// the platform's alerts manager (Application.Instance.Alerts). The view models' commands are run by their bound
    /// names, as the platform's bindings run them.
    /// </summary>
    public class AlertsManagerTests
    {
        /// <summary>
        /// Reads the member that Binding.Find resolves for the bindable name and casts it, so the
        /// cast throws InvalidCastException if that member holds something other than an ICommand.
        /// </summary>
        private static ICommand Command(object viewModel, string bindableName) => (ICommand)Binding.Find(viewModel, bindableName).GetValue(viewModel);

        /// <summary>
        /// Starts from the factory's default parameters for the type and copies them with `with`,
        /// setting UseCustomDescription so the description cell shows the given text. Create adds
        /// the monitor to the shared Application.Instance.Alerts, so every caller must Delete it
        /// again.
        /// </summary>
        private static IAlertMonitor NewMonitor(AlertMonitorType type, string description) =>
            Application.Instance.Alerts.Create(AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(type) with { UseCustomDescription = true, CustomDescription = description });

        /// <summary>
        /// Matches rows by the monitor's UniqueId. SingleOrDefault gives null once the row is gone,
        /// which the deletion asserts rely on, and it throws if one monitor ever had two rows.
        /// </summary>
        private static TableRow RowOf(Table table, IAlertMonitor monitor) => table.GetRows<AlertsManagerTableItem>(i => i.ItemId == monitor.UniqueId).SingleOrDefault();

        /// <summary>
        /// Covers two cases: a monitor that already exists when the panel opens, and one that is
        /// added while it is open. The second one is started, paused and deleted, and the table
        /// must follow each change. After the panel closes, its view model's list must stop taking
        /// new monitors.
        /// </summary>
        [Fact]
        public void ManagerTableListsTheMonitorsAndFollowsTheirChanges()
        {
            // Created before the window opens, so the table must be filled from the existing
            // monitors and not only from later Create calls.
            var before = NewMonitor(AlertMonitorType.Indicator, "ESZ6 above 6000");
            var window = PluginWindows.Open<Manager>();
            var table = ((TablePlugin)window.Plugin).Table;
            // Reads the panel's private _viewModel by reflection, so renaming that field breaks
            // this test. Its "items" list is kept for the check made after the window closes.
            var viewModel = typeof(Manager).GetField("_viewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window.Plugin);
            var items = (ICollection<IAlertMonitor>)Binding.Find(viewModel, "items").GetValue(viewModel);
            IAlertMonitor added = null;
            try
            {
                // Item2 of the GetCellValue tuple is the value compared here; for the description
                // column it is the custom text set in NewMonitor.
                Assert.Equal("ESZ6 above 6000", RowOf(table, before).item.GetCellValue(AlertsManagerTableItem.ColumnIndex.Description).Item2);

                added = NewMonitor(AlertMonitorType.Expression, "NQZ6 below 21000");
                var row = RowOf(table, added);
                // The type column shows the enum member's name. A monitor that was created but
                // never started reads WaitingForTriggering.
                Assert.Equal(nameof(AlertMonitorType.Expression), row.item.GetCellValue(AlertsManagerTableItem.ColumnIndex.Type).Item2);
                Assert.Equal(nameof(AlertMonitorStatus.WaitingForTriggering), row.item.GetCellValue(AlertsManagerTableItem.ColumnIndex.Status).Item2);

                // a running monitor shows the success colour and the pause button; a paused one the run button
                added.Start();
                // Colours and glyphs are compared against whichever theme is selected, so the
                // asserts do not depend on one theme's values.
                var theme = Application.Instance.Themes.SelectedTheme;
                Assert.Equal(theme.SuccessColor, row.cells[1].Foreground);
                Assert.Equal(theme.PauseIcon, row.cells[5].QuickTableEditingInfo.ButtonGlyph);
                added.Pause();
                Assert.Equal(theme.SecondaryTextColor, row.cells[1].Foreground);
                Assert.Equal(theme.RunIcon, row.cells[5].QuickTableEditingInfo.ButtonGlyph);

                // Deleting through the manager alone must remove the row; the panel is not called
                // here.
                Application.Instance.Alerts.Delete(added.UniqueId);
                Assert.Null(RowOf(table, added));
            }
            finally
            {
                // In finally, so a failed assert still closes the window and removes the monitor
                // from the shared manager.
                window.Close();
                Application.Instance.Alerts.Delete(before.UniqueId);
            }

            // Closed, the panel's list no longer follows the platform's monitors.
            var late = NewMonitor(AlertMonitorType.Indicator, "after close");
            try
            {
                // Uses the list that was captured while the window was open.
                Assert.DoesNotContain(late, items);
            }
            finally
            {
                Application.Instance.Alerts.Delete(late.UniqueId);
            }
        }

        /// <summary>
        /// Drives each row button by its column: 5 starts or pauses, 6 clones, 7 edits, 8 deletes.
        /// It also drives the toolbar's Add menu, and it checks the open-plugin commands they send
        /// by recording them through CommandSent.
        /// </summary>
        [Fact]
        public void RowButtonsAndTheAddMenuRunTheirCommands()
        {
            var monitor = NewMonitor(AlertMonitorType.Expression, "CLZ6 crosses 70");
            var opened = new List<ApplicationCommandOpenPlugin>();
            // The recorder is only appended to and read under a lock on the list itself.
            Action<ApplicationCommand> listener = c => { if (c is ApplicationCommandOpenPlugin open) lock (opened) opened.Add(open); };
            ApplicationCommandOpenPlugin LastOpened() { lock (opened) return opened.Last(); }
            var window = PluginWindows.Open<Manager>();
            var table = ((TablePlugin)window.Plugin).Table;
            Application.Instance.CommandSent += listener;
            try
            {
                var row = RowOf(table, monitor);
                // True means the cell had a button. One button toggles: on a waiting monitor it
                // starts it (Activated), and on a running one it pauses it (NotActive).
                Assert.True(table.ClickCellButton(row, 5));     // waiting: started
                Assert.Equal(AlertMonitorStatus.Activated, monitor.Status);
                table.ClickCellButton(row, 5);                  // running: paused
                Assert.Equal(AlertMonitorStatus.NotActive, monitor.Status);

                // clone opens the expression screen on a copy of the monitor's parameters; edit on the monitor itself
                table.ClickCellButton(row, 6);
                // Clone sends a copy: it shares the monitor's ExpressionContainer instance, and
                // its Actions array has as many entries as the monitor's Actions.
                Assert.Equal(nameof(global::AlertsManagerPanel.AdvancedAlertMonitorScreen), LastOpened().Name);
                var copy = Assert.IsType<AlertMonitorParameters>(LastOpened().Parameters[Glossary.AlertMonitor]);
                Assert.Same(monitor.ExpressionContainer, copy.ExpressionContainer);
                Assert.Equal(monitor.Actions.Count, copy.Actions.Length);
                table.ClickCellButton(row, 7);
                // Edit passes the monitor object itself, not a copy.
                Assert.Same(monitor, LastOpened().Parameters[Glossary.AlertMonitor]);

                // the Add button shows the menu of monitor types; an item opens its type's screen on new parameters
                var toolbar = window.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single();
                // Single() means the toolbar has exactly one item, the Add button, and clicking it
                // fills Application.Instance.ContextMenu.
                toolbar.Items.Single().ProcessMouseClick(null);
                var menu = Application.Instance.ContextMenu;
                // The menu order is fixed, so Items[1] below is the Indicator item.
                Assert.Equal(new object[] { AlertMonitorType.Expression, AlertMonitorType.Indicator, AlertMonitorType.None }, menu.Items.Select(i => i.CommandParameter));
                menu.Items[1].Click();
                Assert.Equal(nameof(global::AlertsManagerPanel.SimpleAlertMonitorScreen), LastOpened().Name);
                Assert.Equal(AlertMonitorType.Indicator, Assert.IsType<AlertMonitorParameters>(LastOpened().Parameters[Glossary.AlertMonitor]).AlertMonitorType);

                // delete asks first; No keeps the monitor, Yes deletes it and its row
                table.ClickCellButton(row, 8);
                // MessageBoxes.Last() is the confirmation that the delete click has just shown.
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.No);
                Assert.Contains(monitor, Application.Instance.Alerts);
                table.ClickCellButton(row, 8);
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
                Assert.DoesNotContain(monitor, Application.Instance.Alerts);
                Assert.Null(RowOf(table, monitor));
            }
            finally
            {
                Application.Instance.CommandSent -= listener;
                // Closes the screens that clone, edit or Add opened. ToArray lets the loop walk a
                // fixed copy while the windows close.
                foreach (var screen in Application.Instance.OpenedWindows.ToArray().Where(w => w?.Plugin is global::AlertsManagerPanel.AlertMonitorScreen))
                    screen.Close();
                window.Close();
                Application.Instance.Alerts.Delete(monitor.UniqueId);
            }
        }

        [Fact]
        public void SimpleScreenThatTheAddMenuOpensSavesANewStartedMonitorWithItsMessageIntoTheTable()
        {
            // Registered so that the screen can be found among the opened windows after the Add
            // menu's command.
            Application.Instance.RegisterPlugin(typeof(global::AlertsManagerPanel.SimpleAlertMonitorScreen));
            var manager = PluginWindows.Open<Manager>();
            NativeWindow window = null;
            IAlertMonitor saved = null;
            try
            {
                // the Add menu's Indicator item: the platform opens the simple screen with the new monitor's parameters
                manager.RenderingControls.Select(c => c.Renderer).OfType<TradingPlatform.PresentationLayer.Renderers.Toolbar.ToolBarRenderer>().Single().Items.Single().ProcessMouseClick(null);
                Application.Instance.ContextMenu.Items.Single(i => Equals(i.CommandParameter, AlertMonitorType.Indicator)).Click();
                window = Application.Instance.OpenedWindows.ToArray().Last(w => w?.Plugin is global::AlertsManagerPanel.SimpleAlertMonitorScreen);
                // Raises a click on the save button's element, looked up by its name in the
                // screen's browser.
                window.Browser.RaiseEvent(global::AlertsManagerPanel.AlertScreenNames.DefaultAlertSaveButtonText, "click");

                // The saved monitor is taken as the manager's last one.
                saved = Application.Instance.Alerts.Last();
                Assert.Equal(AlertMonitorType.Indicator, saved.Type);
                Assert.Equal(AlertMonitorStatus.Activated, saved.Status);
                // A new Indicator monitor's actions are read through each action's Type setting: a
                // Message action, then a Sound action.
                Assert.Equal(new[] { (int)CustomActionType.Message, (int)CustomActionType.Sound }, saved.Actions.Select(a => (int)a.Settings.First(s => s.Name == Glossary.Type).Value));
                // Saving also closes the screen.
                Assert.True(window.IsClosed);
                Assert.NotNull(RowOf(((TablePlugin)manager.Plugin).Table, saved));
            }
            finally
            {
                // The window stays null if the test fails before the screen opens, hence the null
                // check.
                window?.Close();
                manager.Close();
                if (saved != null)
                    Application.Instance.Alerts.Delete(saved.UniqueId);
            }
        }

        [Fact]
        public void SimpleScreenThatTheEditButtonOpensShowsTheMonitorsOwnDescription()
        {
            Application.Instance.RegisterPlugin(typeof(global::AlertsManagerPanel.SimpleAlertMonitorScreen));
            var monitor = NewMonitor(AlertMonitorType.Indicator, "ESZ6 above 6000");
            var manager = PluginWindows.Open<Manager>();
            try
            {
                var table = ((TablePlugin)manager.Plugin).Table;
                // Column 7 is the edit button.
                table.ClickCellButton(RowOf(table, monitor), 7);
                var window = Application.Instance.OpenedWindows.ToArray().Last(w => w?.Plugin is global::AlertsManagerPanel.SimpleAlertMonitorScreen);
                // the editor opens on the monitor with its own description
                var viewModel = typeof(global::AlertsManagerPanel.AlertMonitorScreen).GetField("ViewModel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window.Plugin);
                Assert.Equal("ESZ6 above 6000", Binding.Find(viewModel, "description").GetValue(viewModel));
            }
            finally
            {
                foreach (var screen in Application.Instance.OpenedWindows.ToArray().Where(w => w?.Plugin is global::AlertsManagerPanel.AlertMonitorScreen))
                    screen.Close();
                manager.Close();
                Application.Instance.Alerts.Delete(monitor.UniqueId);
            }
        }

        [Fact]
        public void AdvancedMonitorKeepsTheActionsAddedAndRemovedWhenSaved()
        {
            // Built without a window, and the callback passed in is ignored.
            var viewModel = new AdvancedAlertMonitorViewModel(_ => { });
            viewModel.Populate(AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(AlertMonitorType.Expression));
            // The defaults are Message then Sound, and add appends one more Message. Removing
            // actions[1] (Sound) therefore leaves Message, Message, which is what the assert below
            // expects.
            Command(viewModel, "addCommand").Execute(null);
            var actions = (IList<ActionWrapper>)Binding.Find(viewModel, "items").GetValue(viewModel);
            // The button's Tag carries the row's action wrapper, which deleteCommand removes.
            Command(viewModel, "deleteCommand").Execute(new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(new NativeBrowser(), "action") { Tag = actions[1] });   // the sound action's row asks to be removed

            Command(viewModel, "saveCommand").Execute(null);

            // Assumes saveCommand appended the new monitor at the end of the shared manager.
            var saved = Application.Instance.Alerts.Last();
            try
            {
                Assert.Equal(AlertMonitorType.Expression, saved.Type);
                Assert.Equal(new[] { (int)CustomActionType.Message, (int)CustomActionType.Message }, saved.Actions.Select(a => (int)a.Settings.First(s => s.Name == Glossary.Type).Value));
            }
            finally
            {
                Application.Instance.Alerts.Delete(saved.UniqueId);
            }
        }

    }
}
