/*
 * Drives the futures rollover, custom sessions and container screens through the same paths the
 * platform uses, then asserts on what each screen shows or changes. Futures connects a fresh
 * vendor whose symbols are futures of one root, and OpenPanel opens workspace panels on those
 * symbols for the rollover screen to act on. Screens are operated by raising element events on
 * their browser or by running commands taken from their private view models through Member.
 * Templates, assignments, vendors and settings go into the platform's shared registries, so names
 * carry a GUID and the cancel test deletes the assignment it adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using RolloverScreen = global::FuturesRolloverScreen.FuturesRolloverScreen;
using SessionsManager = global::CustomSessionsManagerScreen.CustomSessionsManagerScreen;
using BindWindow = global::BindPanel.BindPanel;
using GroupWindow = global::BindPanel.GroupPanel;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TemplateEditor = global::CustomSessionsManagerScreen.CustomSessionsContainerScreen.CustomSessionsContainerScreen;
using AssignmentEditor = global::CustomSessionsManagerScreen.CustomSessionsAssignmentScreen.CustomSessionsAssignmentScreen;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Input;
using TradingPlatform.PresentationLayer.Renderers.Table;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The data tools and containers: the futures rollover screen (011), opened from its GetInfo() as the
    /// platform opens it, over panels that the platform opened in its workspace; the custom sessions screens (077) on the
    /// platform's custom sessions templates and assignments; the container panels (009) over panels that the platform opened.
    /// </summary>
    public class DataToolsTests
    {
        /// <summary>
        /// Resolves an "@"-prefixed getter name against the rollover screen's type; the tests
        /// compare the result with the error label and the result message, so they don't depend on
        /// the resource text itself.
        /// </summary>
        private static string S(string getter) => PlatformHost.DialogCommands.Resolve(typeof(RolloverScreen), "@" + getter);

        /// <summary>
        /// RaiseEvent returns false when the event is not handled, and the element id is passed as
        /// the assertion message so a failure names the element.
        /// </summary>
        private static void Click(NativeWindow window, string elementId) => Assert.True(window.Browser.RaiseEvent(elementId, "click"), elementId);

        /// <summary>Connects a vendor whose futures of root "ES" expire on the dates given; returns its connection.</summary>
        private static Connection Futures(params (string Name, DateTime Expiration)[] contracts)
        {
            // The GUID keeps each call's vendor and connection apart from those made by earlier
            // calls or other tests in the same process.
            string vendorName = "rollover " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => new FuturesVendor(contracts));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            // Connecting has to succeed here, because Find and the rollover menu look up symbols
            // and menu items by this connection.
            Assert.True(connection.Connect().Success);
            return connection;
        }

        private static Symbol Find(Connection connection, string name) => Core.Instance.Symbols.First(s => s.Connection == connection && s.Name == name);

        private sealed class FuturesVendor : Vendor
        {
            /// <summary>
            /// Each contract gives one futures symbol; its id and name are both the contract name,
            /// and its root is fixed to "ES" so that all contracts fall into one chain.
            /// </summary>
            private readonly (string Name, DateTime Expiration)[] contracts;

            public FuturesVendor((string Name, DateTime Expiration)[] contracts) => this.contracts = contracts;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.contracts
                .Select(c => new MessageSymbol(c.Name) { Name = c.Name, Root = "ES", SymbolType = SymbolType.Futures, ExpirationDate = c.Expiration }).ToList();
        }

        /// <summary>A panel showing a symbol, as any panel of a workspace (it rolls over through the platform's Plugin.Rollover).</summary>
        private sealed class SymbolPanel : Plugin
        {
            /// <summary>
            /// The name is the key that OpenPanel uses to open this plugin through
            /// ApplicationCommandOpenPlugin.
            /// </summary>
            public static PluginInfo GetInfo() => new PluginInfo { Name = "rollover test panel" };
        }

        /// <summary>Opens a panel through the platform (so that it is in its workspace) on the symbol.</summary>
        private static Plugin OpenPanel(Symbol symbol)
        {
            // The type is registered again on every call, so OpenPanel can be called by itself
            // from any test.
            Application.Instance.RegisterPlugin(typeof(SymbolPanel));
            Plugin panel = null;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = "rollover test panel", CommandCallback = p => panel = (Plugin)p });
            // This dereferences the panel set by the callback, so the callback must have run by
            // the time SendCommand returns; Panels passes a null symbol here.
            panel.CurrentSymbol = symbol;
            return panel;
        }

        /// <summary>Opens the screen and checks the connection in its connections menu.</summary>
        private static NativeWindow OpenRollover(Connection connection)
        {
            // With no connection checked, the error label shows the NoSelectedConnectionsError
            // resource; checking the connection in the context menu must clear it to null or empty
            // before the screen can be used.
            var window = Open<RolloverScreen>();
            var error = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.LabelViewController>().First(c => c.ElementId == "error");
            Assert.Equal(S("NoSelectedConnectionsError"), error.Text);
            Click(window, "selectedConnections");
            window.ContextMenu.Items.Single(i => i.Tag == connection).Click();
            Assert.True(string.IsNullOrEmpty(error.Text));
            return window;
        }

        [Fact]
        public void FuturesRolloverRollsTheWorkspacePanelsOfTheSelectedConnectionToTheNextContract()
        {
            // The three contracts expire in the order ESZ6, ESH7, ESM7, so the next contract by
            // expiration after ESZ6 is ESH7.
            var connection = Futures(("ESZ6", new DateTime(2026, 12, 18)), ("ESH7", new DateTime(2027, 3, 19)), ("ESM7", new DateTime(2027, 6, 18)));
            var panel = OpenPanel(Find(connection, "ESZ6"));
            var window = OpenRollover(connection);

            // "All to next contract" (the fourth method), then Rollover: the panel takes the next contract by expiration.
            Assert.True(window.Browser.RaiseEvent("rolloverMethod_value", "change", "3"));
            // The boxes listed before the click are used with Except, so the check below looks
            // only at messages that are not in this earlier list.
            var shown = Application.Instance.Notifications.MessageBoxes;
            Click(window, "command");
            Assert.Equal("ESH7", panel.CurrentSymbol.Name);
            // The expected message is the title, the separator, the count and the rolled-symbols
            // text; one panel was on ESZ6, so the count is 1.
            Assert.Contains($"{S("RolloverResultTitle")}{S("ResultSeparator")}1 {S("SymbolsRolledMessage")}",
                Application.Instance.Notifications.MessageBoxes.Except(shown).Select(b => b.Message));

            // "All connections", then this one unchecked: a later connection's change leaves it out.
            var button = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController>().First(c => c.ElementId == "selectedConnections");
            Click(window, "selectedConnections");
            // The menu item whose Tag is null stands for all connections; the item tagged with the
            // connection is then clicked to uncheck that one.
            window.ContextMenu.Items.Single(i => i.Tag == null).Click();
            Click(window, "selectedConnections");
            window.ContextMenu.Items.Single(i => i.Tag == connection).Click();
            // A second connection is made after the choice, and the button's text must still leave
            // out the connection that was unchecked.
            Futures(("ESH7", new DateTime(2027, 3, 19)));
            Assert.DoesNotContain(connection.Name, button.Text);
        }

        [Fact]
        public void FuturesRolloverTakesOnlyTheSymbolsTheMethodAllowsAndRollsBackwardWhenAsked()
        {
            var now = Core.Instance.TimeUtils.DateTimeUtcNow;
            // Expirations are relative to the platform clock: ESU6 expired 80 days ago, ESZ6
            // expires in 10 days and ESH7 in 100, so only the window of days decides whether ESZ6
            // rolls.
            var connection = Futures(("ESZ6", now.AddDays(10)), ("ESH7", now.AddDays(100)), ("ESU6", now.AddDays(-80)));
            var panel = OpenPanel(Find(connection, "ESZ6"));
            var window = OpenRollover(connection);

            // Expiring within 3 days (the default): ESZ6 expires in 10, so it stays.
            Assert.True(window.Browser.RaiseEvent("rolloverMethod_value", "change", "2"));
            Click(window, "command");
            Assert.Equal("ESZ6", panel.CurrentSymbol.Name);

            // Within 30 days, backward: the latest contract that expired before it.
            Assert.True(window.Browser.RaiseEvent("daysTillExpiration_value", "change", "30"));
            // Direction 1 rolls backward; with a 30-day window ESZ6 (10 days) now qualifies, and
            // the latest contract that expired before it is ESU6, not ESH7.
            Assert.True(window.Browser.RaiseEvent("direction_value", "change", "1"));
            Click(window, "command");
            Assert.Equal("ESU6", panel.CurrentSymbol.Name);

            // Cancel closes the screen.
            Click(window, "cancelCommand");
            // Cancel closes the screen without a rollover, and IsClosed confirms it.
            Assert.True(window.IsClosed);
        }

        /// <summary>A private field or property of the object (the screens keep their view models to themselves).</summary>
        private static object Member(object owner, string name) =>
            (object)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(owner)
            ?? owner.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        /// <summary>
        /// The same resolution as S, but against the sessions manager's type, used to build the
        /// template editor's parameter keys.
        /// </summary>
        private static string P(string getter) => PlatformHost.DialogCommands.Resolve(typeof(SessionsManager), "@" + getter);

        private static CustomSessionsContainer Template(string name, params CustomSession[] sessions)
        {
            // The container is built with the given sessions (none if the caller passes none) and
            // added to the platform's shared template registry, which the screens then list and
            // check names against.
            var template = new CustomSessionsContainer(name, null, sessions, null);
            Core.Instance.CustomSessions.Add(template);
            return template;
        }

        [Fact]
        public void SessionsManagerListsTheAssignmentsAndDeletesOneAfterTheUserConfirms()
        {
            var template = Template("manager " + Guid.NewGuid().ToString("N"));
            var window = Open<SessionsManager>();
            // The manager's model is private; its Assignments collection is the list the screen
            // shows, and the tests watch it directly.
            var model = Member(window.Plugin, "model");
            var shown = (ObservableCollection<CustomSessionsAssignment>)Member(model, "Assignments");
            Assert.True((bool)Member(model, "IsAssigningAllowed"));

            var assignment = new CustomSessionsAssignment(template.Id, null, null, null);
            // Adding to the platform's assignments must reach the model's collection without any
            // action on the screen.
            Core.Instance.CustomSessions.Assignments.Add(assignment);
            Assert.Contains(assignment, shown);

            // Delete asks first; No keeps it, Yes deletes it from the platform and the list.
            var delete = (ICommand)Member(model, "DeleteAssignmentCommand");
            var boxes = Application.Instance.Notifications.MessageBoxes;
            // The table is passed when the plugin is a TablePlugin, otherwise null; the row is the
            // assignment to delete.
            delete.Execute(new TableCommandParameters(window.Plugin is TablePlugin t ? t.Table : null, null, assignment));
            // Deleting only raises a question; Single checks that exactly one new box appeared,
            // and answering No leaves the assignment in the platform.
            var question = Application.Instance.Notifications.MessageBoxes.Except(boxes).Single();
            Application.Instance.Notifications.Answer(question, MessageBoxResult.No);
            Assert.Contains(assignment, Core.Instance.CustomSessions.Assignments);
            // The second delete passes no table; Single again needs exactly one box beyond the
            // earlier list, so the question answered before must have left it.
            delete.Execute(new TableCommandParameters(null, null, assignment));
            Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Except(boxes).Single(), MessageBoxResult.Yes);
            Assert.DoesNotContain(assignment, Core.Instance.CustomSessions.Assignments);
            Assert.DoesNotContain(assignment, shown);
            window.Close();
        }

        [Fact]
        public void SessionsManagerTableAddsAndRemovesTheRowOfAnAssignmentItsListGainsOrLoses()
        {
            var template = Template("rows " + Guid.NewGuid().ToString("N"));
            var window = Open<SessionsManager>();
            var view = Member(window.Plugin, "view");
            // The table is read from TablePlugin's private field so that its row count can be
            // compared with the collection.
            var table = (Table)typeof(TablePlugin).GetField("table", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window.Plugin);
            var assignments = new ObservableCollection<CustomSessionsAssignment>();
            // A new, empty collection is set on the view, and the table must follow changes to
            // that collection rather than to the model's.
            view.GetType().GetProperty("Assignments", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(view, assignments);
            // Rows already present are counted first, so adding and then removing one assignment
            // must bring the count to before plus one and then back.
            int before = table.RowsArray.Count;

            var assignment = new CustomSessionsAssignment(template.Id, null, null, null);
            assignments.Add(assignment);
            Assert.Equal(before + 1, table.RowsArray.Count);
            assignments.Remove(assignment);
            Assert.Equal(before, table.RowsArray.Count);
            window.Close();
        }

        [Fact]
        public void TemplateEditorHandsTheEditedTemplateToItsCallerOnSave()
        {
            CustomSessionsContainer saved = null;
            // The three parameters go under keys that P resolves from the manager's type: a
            // string, the callback that receives the saved template, and a new template with a
            // unique name.
            var window = Open<TemplateEditor>(new PluginParameters()
                .Add(P("쒙"), "New template")
                .Add(P("쓄"), new Action<CustomSessionsContainer>(c => saved = c))
                .Add(P("쒮"), new CustomSessionsContainer("editor " + Guid.NewGuid().ToString("N"), null, null, null)));
            var viewModel = Member(window.Plugin, "_viewModel");
            // A template that is not yet in the registry opens with IsEditing false.
            Assert.False((bool)Member(viewModel, "IsEditing"));

            // Add a session (every day, active), set its name and hours, Save: the caller gets the template with it; the window closes.
            ((ICommand)Member(viewModel, "AddSessionCommand")).Execute(null);
            // The added session is edited through its model, and the pickers and text box below
            // must show those values.
            var session = ((ObservableCollection<global::CustomSessionsManagerScreen.CustomSessionsContainerScreen.CustomSessionModel>)Member(viewModel, "Sessions")).Single();
            (session.Name, session.OpenTime, session.CloseTime) = ("Day", TimeSpan.FromHours(9), TimeSpan.FromHours(17));
            // Its row shows its name and hours.
            var pickers = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.DateTimeViewController.DateTimeViewController>().ToList();
            Assert.Equal(new TimeSpan?[] { TimeSpan.FromHours(9), TimeSpan.FromHours(17) }, pickers.Select(p => p.SelectedDate?.TimeOfDay));
            Assert.Contains(window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.TextBoxViewController>(), t => t.Text == "Day");
            ((ICommand)Member(viewModel, "SaveCommand")).Execute(null);
            Assert.True(window.IsClosed);
            var result = Assert.Single(saved.Sessions);
            // OpenOffset and CloseOffset carry the 9 and 17 hours, and Days.Length of 7 shows that
            // a new session covers every day of the week.
            Assert.Equal((TimeSpan.FromHours(9), TimeSpan.FromHours(17), 7), (result.OpenOffset, result.CloseOffset, result.Days.Length));
            // A new session is active, so ActiveSessions holds that same object.
            Assert.Same(result, Assert.Single(saved.ActiveSessions));
        }

        [Fact]
        public void TemplateEditorShowsWhyATemplateCannotBeSaved()
        {
            string taken = "taken " + Guid.NewGuid().ToString("N");
            Template(taken);
            // The editor opens a new template under the name just registered, so the name is
            // already taken.
            var window = Open<TemplateEditor>(new PluginParameters().Add(P("쒮"), new CustomSessionsContainer(taken, null, null, null)));
            var viewModel = Member(window.Plugin, "_viewModel");
            // SessionsError holds the first problem found, or null when the template can be saved.
            string Error() => (string)Member(viewModel, "SessionsError");
            string Resource(string name) => PlatformHost.DialogCommands.Resolve(typeof(TemplateEditor), "@" + name);

            // The sessions are checked again when the name changes (their own changes are named by resource strings that the
            // folder lacks). A new template under a taken name; two active sessions that overlap on a day; one with no day.
            void Rename() => viewModel.GetType().GetProperty("Name", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(viewModel, "free " + Guid.NewGuid().ToString("N"));
            ((ICommand)Member(viewModel, "AddSessionCommand")).Execute(null);
            // The name is checked when the first session is added, and the name-taken resource is
            // reported before any session rule.
            Assert.Equal(Resource("CustomSessionsContainerViewnewSessionEmulatorRiskCapNameErrorsNameTaken"), Error());
            Rename();
            // Rename sets a fresh unique name through the private Name setter, which checks the
            // sessions again and clears the name error.
            Assert.Null(Error());
            var sessions = (ObservableCollection<global::CustomSessionsManagerScreen.CustomSessionsContainerScreen.CustomSessionModel>)Member(viewModel, "Sessions");
            ((ICommand)Member(viewModel, "AddSessionCommand")).Execute(null);
            (sessions[0].OpenTime, sessions[0].CloseTime) = (TimeSpan.FromHours(9), TimeSpan.FromHours(12));
            (sessions[1].OpenTime, sessions[1].CloseTime) = (TimeSpan.FromHours(11), TimeSpan.FromHours(14));
            // Sessions of 9 to 12 and 11 to 14 share the hour from 11 to 12 on every day, which
            // gives the intersection error.
            Rename();
            Assert.Equal(Resource("CustomSessionsContainerViewSessionsIntersectionError"), Error());
            // Opening the second session at 12, when the first closes, leaves them touching but
            // not overlapping, so no error is reported.
            sessions[1].OpenTime = TimeSpan.FromHours(12);
            Rename();
            Assert.Null(Error());
            // A third one that overlaps the first but not the second.
            ((ICommand)Member(viewModel, "AddSessionCommand")).Execute(null);
            (sessions[2].OpenTime, sessions[2].CloseTime) = (TimeSpan.FromHours(10), TimeSpan.FromHours(11));
            Rename();
            // The third session, 10 to 11, overlaps the first (9 to 12) but not the second (12 to
            // 14), and one pair is enough for the error.
            Assert.Equal(Resource("CustomSessionsContainerViewSessionsIntersectionError"), Error());
            sessions[1].Days = Array.Empty<DayOfWeek>();
            Rename();
            // The first and third sessions still overlap, yet the missing-days error is the one
            // reported, because a session with no days is reported ahead of an overlap.
            Assert.Equal(Resource("CustomSessionsContainerViewSessionsDaysRequiredError"), Error());
            window.Close();
        }

        [Fact]
        public void AssignmentEditorAssignsTheChosenTemplateToTheChosenConnection()
        {
            var first = Template("first " + Guid.NewGuid().ToString("N"));
            var connection = Futures(("ESZ6", new DateTime(2026, 12, 18)));
            CustomSessionsAssignment saved = null;
            string R(string name) => PlatformHost.DialogCommands.Resolve(typeof(AssignmentEditor), "@" + name);
            var window = Open<AssignmentEditor>(new PluginParameters()
                .Add(R("CustomSessionsAssignmentArgsTitleKey"), "Assign")
                .Add(R("CustomSessionsAssignmentArgsActionKey"), new Action<CustomSessionsAssignment>(a => saved = a))
                .Add(R("CustomSessionsAssignmentArgsAssignmentKey"), new CustomSessionsAssignment(first.Id, null, null, null)));

            // The connections drop-down ("All" first) and the templates drop-down; the user picks the connection and presses OK.
            var connections = window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.DropDownViewController>().First(c => c.ElementId == "ConnectionId");
            // The connections drop-down lists "All" first, so the connection's position is found
            // by its id, and that index is sent as the change value.
            int index = connections.Items.FindIndex(i => Equals(i.Value, connection.Id));
            Assert.True(window.Browser.RaiseEvent("ConnectionId_value", "change", index.ToString()));
            Click(window, "OkButton");
            Assert.True(window.IsClosed);
            // Only template and connection were set, so the exchange and symbol ids stay null.
            Assert.Equal((first.Id, connection.Id, (string)null, (string)null), (saved.CustomSessionsContainerId, saved.ConnectionId, saved.ExchangeId, saved.SymbolId));
            // SessionsContainer resolves the saved id back to the same object that was added to
            // the registry.
            Assert.Same(first, saved.SessionsContainer);
        }

        [Fact]
        public void AssignmentEditorsCancelClosesWithoutSaving()
        {
            var first = Template("cancel " + Guid.NewGuid().ToString("N"));
            var assignment = new CustomSessionsAssignment(first.Id, null, null, null);
            Core.Instance.CustomSessions.Assignments.Add(assignment);
            CustomSessionsAssignment saved = null;
            string R(string name) => PlatformHost.DialogCommands.Resolve(typeof(AssignmentEditor), "@" + name);
            // The assignment sits in the shared registry, and the finally block deletes it by
            // UniqueId even when an assertion fails.
            try
            {
                var window = Open<AssignmentEditor>(new PluginParameters()
                    .Add(R("CustomSessionsAssignmentArgsTitleKey"), "Edit")
                    .Add(R("CustomSessionsAssignmentArgsActionKey"), new Action<CustomSessionsAssignment>(a => saved = a))
                    .Add(R("CustomSessionsAssignmentArgsAssignmentKey"), assignment));
                Click(window, "CancelButton");
                Assert.True(window.IsClosed);
                // The callback never ran, so Cancel handed nothing back to the caller.
                Assert.Null(saved);
            }
            finally
            {
                Core.Instance.CustomSessions.Assignments.Delete(assignment.UniqueId);
            }
        }

        /// <summary>Panels opened through the platform at the bounds given.</summary>
        private static List<IPlugin> Panels(params Rectangle[] bounds) => bounds.Select(b =>
        {
            // Each panel opens with no symbol; only its window bounds matter to the containers.
            var panel = OpenPanel(null);
            panel.Window.Bounds = b;
            return (IPlugin)panel;
        }).ToList();

        /// <summary>Opens a container as the platform does when panels are dropped together (they come as "Plugins").</summary>
        private static NativeWindow OpenContainer<T>(object plugins, IList<SettingItem> settings = null)
        {
            NativeWindow window = null;
            // Without plugins no parameters are passed; otherwise the panels go under "Plugins",
            // and the callback gives the window of the container that was opened.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = Application.Instance.RegisterPlugin(typeof(T)), Parameters = plugins == null ? null : new PluginParameters().Add("Plugins", plugins), CommandCallback = p => window = (NativeWindow)p.Window });
            return window;
        }

        [Fact]
        public void BindPanelGluesThePanelsAndKeepsTheirRelativePlacesWhenResizedAndRestored()
        {
            var panels = Panels(new Rectangle(100, 100, 200, 100), new Rectangle(300, 100, 200, 100));
            // The panels' union is (100, 100, 400, 100); adding a 3-pixel border on every side and
            // the 20-pixel header above gives x 97, y 100 − 20 − 3 = 77, width 406 and height 126,
            // as asserted below.
            var window = OpenContainer<BindWindow>(panels);

            // The panel encloses both (plus its 20-pixel header and 3-pixel border); each is its child, without control box.
            Assert.Equal(new Rectangle(97, 77, 406, 126), window.Bounds);
            Assert.All(panels, p => Assert.Same(window.Plugin, p.ParentPlugin));
            Assert.All(panels, p => Assert.False(((Plugin)p).ControlBoxVisible));
            Assert.Equal(new Rectangle(300, 100, 200, 100), panels[1].Window.Bounds);

            // Twice as wide: each child keeps its share (the second starts halfway across the area).
            window.Bounds = new Rectangle(97, 77, 806, 126);
            // A width of 806 leaves 800 inside the borders, twice 400, so the second panel's
            // 200-pixel start and width become 400: it starts at 100 + 400 = 500.
            Assert.Equal(new Rectangle(500, 100, 400, 100), panels[1].Window.Bounds);

            // The children are saved by id with their margins, and a bind panel restored from those settings takes them again.
            var settings = window.Plugin.Settings;
            // The settings were read before Close, and after closing each panel goes through
            // ApplicationCommandSetParent before a new bind panel takes them.
            window.Close();
            foreach (var panel in panels)
                Application.Instance.SendCommand(new ApplicationCommandSetParent { Plugin = panel });
            // RegisterPlugin returns the name that FindPlugin looks up, and the type it returns is
            // created directly rather than through an open command.
            var restored = Application.Instance.FindPlugin(Application.Instance.RegisterPlugin(typeof(BindWindow)));
            var plugin = (Plugin)Activator.CreateInstance(restored);
            // The settings hold the children by id with their margins, so setting them is enough
            // for the new panel to take the same panels back.
            plugin.Settings = settings;
            var again = NativeWindow.Open(plugin, BindWindow.GetInfo());
            Assert.All(panels, p => Assert.Same(again.Plugin, p.ParentPlugin));
            again.Bounds = new Rectangle(97, 77, 806, 126);
            // The same resize gives the same child bounds as before, which shows that the restored
            // margins match the saved ones.
            Assert.Equal(new Rectangle(500, 100, 400, 100), panels[1].Window.Bounds);
        }

        [Fact]
        public void GroupPanelShowsOnePanelATabAndLetsATabOutToItsOwnWindow()
        {
            var panels = Panels(new Rectangle(100, 100, 300, 200), new Rectangle(500, 100, 300, 200), new Rectangle(900, 100, 300, 200));
            var window = OpenContainer<GroupWindow>(panels);
            var group = (IContainerPlugin)window.Plugin;
            var tabs = (GroupPanelTabsRenderer)window.RenderingControls.Single().Renderer;
            // Pump runs before the tabs and visibility are read, and again after each tab press.
            window.Pump();
            Assert.Equal(3, tabs.Items.Count);
            Assert.Same(panels[0], group.ActivePlugin);
            // Only the active panel, the first, is visible; the others stay in the group but
            // hidden.
            Assert.Equal(new[] { true, false, false }, panels.Select(p => p.Window.Layout.Visible));

            // Pressing the second tab shows its panel; paging goes on to the third and stops there.
            ((ToolBarRendererGroupPanelItem)tabs.Items[1]).MouseDown();
            window.Pump();
            Assert.Equal(new[] { false, true, false }, panels.Select(p => p.Window.Layout.Visible));
            ((ISupportPaging)group).MoveNext();
            ((ISupportPaging)group).MoveNext();
            // From the second tab, the first MoveNext goes to the third and the second leaves it
            // there, so paging does not wrap.
            Assert.Same(panels[2], group.ActivePlugin);

            // Dragging a tab out gives its panel back its own window (moving with the mouse) and drops its tab.
            ((NativeWindow)window).MoveMouse(new Point(700, 50));
            // The mouse is at (700, 50) when the tab is dragged out, and the freed window lands at
            // (650, 40), 50 pixels left of and 10 above the pointer.
            tabs.DragOutside(tabs.Items[2]);
            Assert.Null(panels[2].ParentPlugin);
            Assert.Equal(2, tabs.Items.Count);
            Assert.Equal(new Point(650, 40), panels[2].Window.Bounds.Location);
            Assert.True(((NativeWindow)panels[2].Window).IsMoving);
        }

        [Fact]
        public void GroupPanelAsksBeforeTheUserClosesItWhenTheSettingSaysSo()
        {
            // The setting is an application-wide value, and the question ticked below leaves it
            // false afterwards.
            Application.Instance.Settings.SetSettingValue("GroupPanelCloseConfirmation", true);
            var window = OpenContainer<GroupWindow>(Panels(new Rectangle(100, 100, 300, 200), new Rectangle(500, 100, 300, 200)));
            var boxes = Application.Instance.Notifications.MessageBoxes;
            // Close returns true although the window stays open: the question is only raised, and
            // the window waits for the answer.
            Assert.True(window.Plugin.Close(null, PluginClosingContext.ClosingByUser));
            var question = Application.Instance.Notifications.MessageBoxes.Except(boxes).Single();
            Assert.False(window.IsClosed);
            Application.Instance.Notifications.Answer(question, MessageBoxResult.No);
            Assert.False(window.IsClosed);

            // Yes closes it; "don't show again" ticked turns the question off.
            Assert.True(window.Plugin.Close(null, PluginClosingContext.ClosingByUser));
            question = Application.Instance.Notifications.MessageBoxes.Except(boxes).Single();
            question.NotShowNextTime = true;
            Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
            Assert.True(window.IsClosed);
            // Ticking NotShowNextTime and answering Yes writes false back to the setting, which
            // turns the question off for later closes.
            Assert.Equal(false, Application.Instance.Settings.GetSettingValue("GroupPanelCloseConfirmation"));
        }
    }
}
