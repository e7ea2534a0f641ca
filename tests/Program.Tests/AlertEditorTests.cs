/*
 * Opens the settings screen plug-in on an ICustomizable, drives its editors through browser
 * events, and checks the edited object. OpenSettings passes the object under the parameter key
 * resolved for the plug-in. Click and Shown find elements and view controllers by id and by type,
 * and both fail the test when the lookup misses. The first test edits a NotificationRule's
 * conditions through the condition builder. The second edits an AlertData held by AlertHolder,
 * whose Settings setter records which settings the screen applied back.
 */
using System.Collections.Generic;
using System.Linq;
using NotificationCenter;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Settings.Condition;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.CustomActions;
using Xunit;
using ConditionBuilder = TradingPlatform.PresentationLayer.Plugins.ViewControllers.Condition;
using TableFilter = TradingPlatform.PresentationLayer.Plugins.ViewControllers.TableFilterControllers;
using SettingsEditor = global::SettingsScreenPlugin.SettingsScreenPlugin;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// 042's alert editor and condition builder, shown by the settings screen (070) for a setting whose value is
    /// an alert's data or a condition, as the platform's setting editors give them.
    /// </summary>
    public class AlertEditorTests
    {
        private static NativeWindow OpenSettings(ICustomizable customizable) =>
            Open<SettingsEditor>(new PluginParameters().Add(PlatformHost.DialogCommands.Resolve(typeof(SettingsEditor), "@CustomizableParam"), customizable));

        /// <summary>
        /// RaiseEvent returns false when nothing handled the click; the element id becomes the
        /// failure message.
        /// </summary>
        private static void Click(NativeWindow window, string elementId) => Assert.True(window.Browser.RaiseEvent(elementId, "click"), elementId);

        /// <summary>
        /// Single fails when the window shows none, or more than one, controller of type T.
        /// </summary>
        private static T Shown<T>(NativeWindow window) => window.Browser.ViewControllers.OfType<T>().Single();

        [Fact]
        public void ConditionBuilderWritesTheAddedAndEditedConditionToTheNotificationRule()
        {
            var rule = new NotificationRule { Name = "Fills" };
            var window = OpenSettings(rule);

            // No group yet: the empty list's add button adds a group with one condition on the first operand.
            Click(window, Shown<ConditionBuilder.ConditionSetViewController>(window).ElementId + "AddButton");
            var item = Shown<ConditionBuilder.ConditionItemViewController>(window);
            // The condition type is sent as the integer text of the enum value.
            window.Browser.RaiseEvent(item.ElementId + "condition_value", "change", ((int)TableConditionType.CONTAINS).ToString());
            window.Browser.RaiseEvent(item.ElementId + "value_value", "change", "FILLED");

            // Both Single calls also check that exactly one group with exactly one item was
            // written.
            var condition = Assert.Single(Assert.Single(rule.Conditions.ConditionGroups).ConditionItems);
            Assert.Equal(global::NotificationCenter.Strings.TitleOperandName(), condition.Operand1.ToString());
            Assert.Equal(TableConditionType.CONTAINS, condition.ConditionType);
            Assert.Equal("FILLED", Assert.IsType<OperandCustomString>(condition.Operand2).Value);
        }

        /// <summary>
        /// Holds one AlertData and exposes it as the single object setting named alert.
        /// </summary>
        private sealed class AlertHolder : ICustomizable
        {
            public AlertData Alert { get; } = new AlertData
            {
                Name = "Big trades",
                Columns = { new ColumnBaseInformation("Symbol", 0), new ColumnBaseInformation("Size", 1) },
            };

            /// <summary>
            /// Names of the settings the editor wrote back, in the order they came.
            /// </summary>
            public List<string> Applied { get; } = new List<string>();

            public IList<SettingItem> Settings
            {
                // A new list is built on each read, but it always wraps the same AlertData, so
                // edits land on Alert itself.
                get => new List<SettingItem> { new SettingItemObject("alert", this.Alert) };
                set => this.Applied.AddRange(value.Select(s => s.Name));
            }
        }

        [Fact]
        public void AlertEditorWritesTheEditedConditionAndActionsToTheAlert()
        {
            var holder = new AlertHolder();
            var window = OpenSettings(holder);
            var editor = Shown<SettingItemAlertDataViewController>(window);

            // Without conditions and actions the enable box is off and locked.
            var enabled = window.Browser.ViewControllers.OfType<CheckBoxViewController>().Single(c => c.ElementId == IdName.AlertEnabledCheckBox);
            // The enable box stays locked until the alert has an action.
            Assert.False(enabled.Enabled);

            Click(window, Shown<TableFilter.ConditionSetViewController>(window).ElementId + "AddButton");
            var item = Shown<TableFilter.ConditionItemViewController>(window);
            // Column value 1 picks the column at index 1, which is Size.
            window.Browser.RaiseEvent(item.ElementId + "column_value", "change", "1");
            window.Browser.RaiseEvent(item.ElementId + "value_value", "change", "100");
            var condition = Assert.Single(Assert.Single(holder.Alert.Groups).ConditionItems);
            Assert.Equal(("Size", "100"), (condition.Column.Name, condition.Value));
            // The editor writes the alert setting back through the setter as soon as it is edited.
            Assert.Contains("alert", holder.Applied);

            // The first action (a row colouring) unlocks the box.
            Click(window, Shown<CustomActionsContainerTemplateViewController>(window).ElementId + "AddButton");
            // A new action starts as a row colouring, stored as the integer of its type in the
            // setting named Glossary.Type.
            Assert.Equal((int)TradingPlatform.PresentationLayer.Plugins.CustomActions.CustomActionType.ColoringRow, Assert.Single(holder.Alert.Actions).Settings.First(s => s.Name == Glossary.Type).Value);
            Assert.True(enabled.Enabled);

            // Changing the action's type to a webhook gives it the webhook's row, whose set-up opens the webhook plug-in.
            window.Browser.RaiseEvent(Glossary.Type + "_value", "change", ((int)TradingPlatform.PresentationLayer.Plugins.CustomActions.CustomActionType.Webhook).ToString());
            var webhook = Shown<TableFilter.WebhookActionTemplateViewController>(window);
            var opened = new List<ApplicationCommandOpenPlugin>();
            // Keeps only commands that open a plug-in.
            void Listener(ApplicationCommand command) => opened.AddRange(new[] { command }.OfType<ApplicationCommandOpenPlugin>());
            Application.Instance.CommandSent += Listener;
            try
            {
                Click(window, webhook.ElementId + "settingsPanelButtonViewController");
            }
            finally
            {
                // The handler is removed in finally, so it cannot collect commands from later
                // tests.
                Application.Instance.CommandSent -= Listener;
            }
            // The open command names the webhook plug-in and carries the row's element id as its
            // marker.
            Assert.Equal(("WebhookAction", webhook.ElementId), (Assert.Single(opened).Name, opened[0].Marker));
            // The webhook row edits the same settings object that the alert's action holds.
            Assert.Same(webhook.ActionWrapper.Settings, Assert.Single(holder.Alert.Actions).Settings);
        }
    }
}
