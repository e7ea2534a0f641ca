/*
 * Exercises the presentation layer the way a panel drives it. The GDI tree and table renderers get
 * mouse events raised on a rendering control, and their drawn image is read back. View controllers
 * get browser events raised by element id, and their pushed values are read from the browser's
 * element dictionary. The linking service is switched on through its header context menu. Table
 * alert actions are rebuilt from the integer code they store, and the host's Open and Run entry
 * points are called with argument arrays and checked by exit code. Vendors registered with the
 * process-wide Core.Instance get a Guid in their name so that registrations don't collide.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using SimulationEnvironmentControls.Models;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.ContextMenu;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.EventArgs;
using TradingPlatform.PresentationLayer.Plugins.Services.Linking.Models.Scopes;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;

namespace Program.Tests
{
    /// <summary>The presentation layer's renderers and services (folders 001, 042, 108), used as a panel uses them.</summary>
    public class PresentationTests
    {
        /// <summary>
        /// Builds a 240×200 window holding a rendering control named "tree", and a tree with one
        /// group node that has two children, all with check boxes. SuspendDrawing is cleared only
        /// after the whole hierarchy is added. The group is returned so that tests can reach the
        /// children's rectangles and check states.
        /// </summary>
        private static (Tree Tree, RenderingNativeControl Control, TreeNode Group) OpenTree()
        {
            var window = new NativeWindow(new PluginInfo { Name = "tree" }) { Size = new Size(240, 200) };
            var control = (RenderingNativeControl)window.CreateRenderingControl("tree");
            var tree = new Tree(control);
            var group = new TreeNode("Group") { NodeId = "group", CheckBoxVisible = true };
            group.Nodes.Add(new TreeNode("First") { NodeId = "first", CheckBoxVisible = true });
            group.Nodes.Add(new TreeNode("Second") { NodeId = "second", CheckBoxVisible = true });
            tree.Nodes.Add(group);
            tree.SuspendDrawing = false;
            control.Size = new Size(240, 200);
            return (tree, control, group);
        }

        [Fact]
        public void TreeDrawsItsNodesAndSelectsTheClickedOne()
        {
            var (tree, control, group) = OpenTree();
            // GetImage gives the control's rendered bitmap, which is then scanned pixel by pixel.
            var image = control.GetImage();
            Assert.NotNull(image);
            // The theme's secondary back colour is what an empty area of the tree is taken to look
            // like.
            var background = Application.Instance.Themes.SelectedTheme.SecondaryBackColor.ToArgb();
            // Rows 0 to 3×NODE_HEIGHT−1 (one node height for each of the three nodes) and columns
            // 0–199 are searched for at least one pixel that differs from the background, which
            // shows that something was drawn where the nodes lie.
            Assert.Contains(Enumerable.Range(0, 3 * AbstractTree<TreeNode>.NODE_HEIGHT), y => Enumerable.Range(0, 200).Any(x => image.GetPixel(x, y).ToArgb() != background));

            int selections = 0;
            // The counter shows that one click raises SelectionChanged exactly once, not once for
            // the down and again for the up.
            tree.SelectionChanged += (_, _) => selections++;
            var second = group.Nodes[1];
            // The point sits 2 px inside the left edge of the second child's text rectangle,
            // halfway down it, so it hits the text and not the check box or the expander.
            var point = new Point(second.TextRectangle.X + 2, second.TextRectangle.Y + second.TextRectangle.Height / 2);
            // A press followed by a release at the same point makes one left click; the selection
            // is checked only after both.
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));

            Assert.Same(second, tree.SelectedNode);
            Assert.Equal(1, selections);
        }

        [Fact]
        public void TreeCheckingAllChildrenChecksTheirParent()
        {
            var (tree, _, group) = OpenTree();
            // One of the group's two children is checked, so the parent becomes Indeterminate.
            tree.SetNodeCheckState(group.Nodes[0], CheckState.Checked);
            Assert.Equal(CheckState.Indeterminate, group.CheckState);
            // With both children checked, the parent becomes Checked. The state moves up from
            // child to parent through SetNodeCheckState.
            tree.SetNodeCheckState(group.Nodes[1], CheckState.Checked);
            Assert.Equal(CheckState.Checked, group.CheckState);
        }
    
        [Fact]
        public void TextBoxControllerShowsItsTextAndTakesTheUsersInput()
        {
            // The browser keeps, for each element id, the values that controllers push and the
            // handlers that RaiseEvent calls.
            var browser = new NativeBrowser();
            // For the controller id "name", its input element is "name_value", the id used in
            // every later lookup and event.
            var textBox = new TextBoxViewController(browser, "name");
            textBox.Initialize();
            // Setting Text pushes the string to the browser element under the "SetValueString"
            // key.
            textBox.Text = "first";
            Assert.Equal("first", browser["name_value"].Values["SetValueString"]);

            int changes = 0;
            textBox.OnTextChanged += () => changes++;
            // RaiseEvent returns true when a handler took the "change" event; its payload becomes
            // Text and raises OnTextChanged once.
            Assert.True(browser.RaiseEvent("name_value", "change", "typed"));
            Assert.Equal("typed", textBox.Text);
            Assert.Equal(1, changes);

            // Dispose unregisters the handlers: the same event now returns false, and the
            // controller leaves the browser's list.
            textBox.Dispose();
            Assert.False(browser.RaiseEvent("name_value", "change", "again"));
            Assert.DoesNotContain(textBox, browser.ViewControllers);
        }
    
        /// <summary>A panel that links its order parameters, as the order entry and ladder panels do.</summary>
        private sealed class LinkedPanel : Plugin, ILinkable, ILinkingArgumentProvider, ILinkingArgumentHandler
        {
            /// <summary>
            /// The value that this panel publishes and receives for the OrderParameters scope; the
            /// tests store strings in it.
            /// </summary>
            public object OrderParameters;

            public static PluginInfo GetInfo() => new PluginInfo { Name = nameof(LinkedPanel), Title = "Linked" };

            /// <summary>
            /// The state and the event below both forward to the LinkingPluginService that
            /// Initialize registers.
            /// </summary>
            public LinkingState LinkingState => this.GetService<LinkingPluginService>().LinkingState;

            public event System.EventHandler<LinkingEntityEventArgs> LinkingStateChanged
            {
                // Subscribers are attached to the service's own event, so the panel holds no
                // handler list of its own.
                add => this.GetService<LinkingPluginService>().LinkingStateChanged += value;
                remove => this.GetService<LinkingPluginService>().LinkingStateChanged -= value;
            }

            /// <summary>
            /// Only the Symbol and OrderParameters scopes are allowed; the context menu built in
            /// the test offers an item for each allowed scope.
            /// </summary>
            public override void Initialize() =>
                this.RegisterService<LinkingPluginService>(s => s.AllowedScopes = new[] { LinkingScope.Symbol, LinkingScope.OrderParameters });

            public bool TryGetLinkingArgument(LinkingScope scope, out object argument)
            {
                // Only OrderParameters yields a value. Any other scope, or an unset
                // OrderParameters, gives null and false, so nothing is published for it.
                argument = scope == LinkingScope.OrderParameters ? this.OrderParameters : null;
                return argument != null;
            }

            public bool HandleLinkingArgument(LinkingScope scope, object argument)
            {
                // Arguments for other scopes are refused with false; an OrderParameters argument
                // is stored as it is, even if it is null.
                if (scope != LinkingScope.OrderParameters)
                    return false;
                this.OrderParameters = argument;
                return true;
            }
        }

        [Fact]
        public void PanelsOfOneLinkColourShareTheirValues()
        {
            // Both panels are opened from the type through NativeWindow.Open, and their plug-in
            // objects are then used directly.
            var first = (LinkedPanel)NativeWindow.Open(typeof(LinkedPanel)).Plugin;
            var second = (LinkedPanel)NativeWindow.Open(typeof(LinkedPanel)).Plugin;
            // Index 4 picks the fifth linking colour, the same colour object for both panels.
            var color = Application.Instance.Linking.AllColors[4];
            // The first panel holds a value before any link exists, so that joining the link can
            // be seen to copy it.
            first.OrderParameters = "10 lots";
            foreach (var panel in new[] { first, second })
            {
                var menu = new System.Collections.Generic.List<NativeMenuItem>();
                ((IHeaderContextMenuBuilder)panel.GetService<LinkingPluginService>()).BuildContextMenu(menu);
                // Clicking the OrderParameters item selects that scope on the panel; Single fails
                // if the menu offers it more than once.
                menu[0].Items.Single(i => i.Tag == LinkingScope.OrderParameters).Click();
            }
            first.GetService<LinkingPluginService>().SelectedColor = color;
            // Setting the colour on the service shows up in the panel's LinkingState, together
            // with the selected scope.
            Assert.Equal(color, first.LinkingState.SelectedColor);
            Assert.Contains(LinkingScope.OrderParameters, first.LinkingState.SelectedScopes);

            second.GetService<LinkingPluginService>().SelectedColor = color;
            // When the second panel joins the same colour, it receives the first panel's current
            // value through TryGetLinkingArgument and HandleLinkingArgument.
            Assert.Equal("10 lots", second.OrderParameters);

            second.OrderParameters = "20 lots";
            // Publishing from the second panel pushes its new value to every panel of that colour,
            // here the first.
            second.PublishLinking(LinkingScope.OrderParameters, second.OrderParameters);
            Assert.Equal("20 lots", first.OrderParameters);
            // The chosen colour is kept in the service's settings by its name, under the
            // Plugins_SelectedColor key.
            Assert.Equal(color.Name, first.GetService<LinkingPluginService>().Settings.GetItemByName(LocalizationKeys.Plugins_SelectedColor).Value);
        }

        [Fact]
        public void LinkColourIsRestoredFromSettingsByNameOrLegacyIndex()
        {
            var service = new LinkingPluginService();
            // The service is initialized directly with a freshly opened panel, instead of the one
            // that panel registered itself.
            service.Initialize((LinkedPanel)NativeWindow.Open(typeof(LinkedPanel)).Plugin);
            var colors = Application.Instance.Linking.AllColors;
            // A string setting that holds a colour's name restores that exact colour instance.
            service.Settings = new System.Collections.Generic.List<SettingItem> { new SettingItemString(LocalizationKeys.Plugins_SelectedColor, colors[1].Name) };
            Assert.Same(colors[1], service.SelectedColor);
            // The older integer index setting maps 0 to no colour at all.
            service.Settings = new System.Collections.Generic.List<SettingItem> { new SettingItemInteger(LocalizationKeys.Plugins_SelectedIndex, 0) };
            Assert.Null(service.SelectedColor);
            // An index past the end, such as 99, is clamped to the last colour, colors[Length −
            // 1].
            service.Settings = new System.Collections.Generic.List<SettingItem> { new SettingItemInteger(LocalizationKeys.Plugins_SelectedIndex, 99) };
            Assert.Same(colors[colors.Length - 1], service.SelectedColor);
        }
    
        [Fact]
        public void TableAlertActionIsRebuiltFromTheCodeItStores()
        {
            var alert = new AlertBase("alert");
            // Enum.GetValues walks every defined code, so each kind of action is checked.
            foreach (var code in System.Enum.GetValues<TableAlertActionCodes>())
            {
                var action = TableAlertAction.CreateActionByCode(code, alert);
                // Each action stores its code as its only integer setting; Single fails if it
                // stores none or more than one.
                var stored = action.Settings.OfType<SettingItemInteger>().Single();
                // Casting the stored value back to the enum and building again must give the same
                // concrete type, so the code survives a save and load.
                var rebuilt = TableAlertAction.CreateActionByCode((TableAlertActionCodes)(int)stored.Value, alert);
                Assert.IsType(action.GetType(), rebuilt);
            }
            // The ColoringCellAction code builds a FillAction.
            Assert.IsType<FillAction>(TableAlertAction.CreateActionByCode(TableAlertActionCodes.ColoringCellAction, alert));
            // Since the loop above passes for every defined code, 0 is not one of them; building
            // from it throws.
            Assert.ThrowsAny<System.Exception>(() => TableAlertAction.CreateActionByCode((TableAlertActionCodes)0, alert));
        }

        [Fact]
        public void WebhookActionKeepsItsAddressTypeAndMessageThroughItsSettings()
        {
            // The default settings list is edited in place and then assigned to the action.
            var settings = WebhookAction.DefaultSettings;
            // Each OfType(...).Single() assumes exactly one setting of that type: the address, the
            // data type selector and the message body.
            settings.OfType<SettingItemString>().Single().Value = "http://127.0.0.1:1/hook";
            settings.OfType<SettingItemSelectorLocalized>().Single().Value = DataType.JSON;
            settings.OfType<SettingItemBigTextArea>().Single().Value = "bid {bid}";

            var action = (WebhookAction)TableAlertAction.CreateActionByCode(TableAlertActionCodes.WebhookAction, new AlertBase("hook"));
            // Assigning the list and reading Settings back checks that the three values survive
            // the round trip.
            action.Settings = settings;
            var saved = action.Settings;

            Assert.Equal("http://127.0.0.1:1/hook", saved.OfType<SettingItemString>().Single().Value);
            // The selector reads back as a SelectItem that wraps the DataType, not the bare enum
            // value.
            Assert.Equal(DataType.JSON, ((SelectItem)saved.OfType<SettingItemSelectorLocalized>().Single().Value).Value);
            Assert.Equal("bid {bid}", saved.OfType<SettingItemBigTextArea>().Single().Value);
            // Every setting other than the three edited ones comes back hidden.
            Assert.All(saved.Where(i => i is not SettingItemString and not SettingItemSelectorLocalized and not SettingItemBigTextArea), i => Assert.Equal(VisibilityMode.Hidden, i.VisibilityMode));
        }
    
        /// <summary>A lookup panel: a tree of its parameter's items, as the symbol and account lookups show.</summary>
        private sealed class TreePanel : Plugin
        {
            /// <summary>
            /// Assigned by Initialize, so Populate must run after it.
            /// </summary>
            public Tree Tree;

            public static PluginInfo GetInfo() => new PluginInfo { Name = "TreePanel", Title = "Lookup" };

            /// <summary>
            /// The rendering control is named "lookup", which is the name the host prints for it.
            /// </summary>
            public override void Initialize() => this.Tree = new Tree(this.Window.CreateRenderingControl("lookup"));

            public override void Populate(PluginParameters args = null)
            {
                // The base Populate runs first, before the tree is filled.
                base.Populate(args);
                var root = new TreeNode("Items");
                // The "items" parameter is split on commas. "ES,NQ" gives two child nodes. A
                // missing parameter gives string.Empty, whose Split yields one empty string, so
                // the root still gets one child with empty text.
                foreach (string item in (args?.GetParam("items") as string ?? string.Empty).Split(','))
                    root.Nodes.Add(new TreeNode(item));
                this.Tree.Nodes.Add(root);
                // Drawing is turned on only after the root and all its children are in the tree.
                this.Tree.SuspendDrawing = false;
            }
        }

        [Fact]
        public void StartOpensAPlugInByItsNameAndSavesWhatItDraws()
        {
            var registry = new PlatformHost.ModuleRegistry();
            // Registering the test assembly makes TreePanel findable by its name.
            registry.Register(typeof(PresentationTests).Assembly);
            // A Guid makes the image folder unique for each run; it is deleted at the end.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "presentation-open-" + System.Guid.NewGuid().ToString("N"));
            var output = new System.IO.StringWriter();

            // The first argument names the plug-in; the key=value pairs give how long to run,
            // where to save the PNG, and the items that reach Populate.
            int code = PlatformHost.PresentationCommands.Open(registry, new[] { "TreePanel", "seconds=0.1", "png=" + folder, "items=ES,NQ" }, output);

            // Exit code 0 marks a successful run.
            Assert.Equal(0, code);
            // The output lists the window's title and, for each rendering control, its name and
            // renderer type.
            Assert.Contains("Window: Lookup", output.ToString());
            Assert.Contains("Rendering control lookup: Tree", output.ToString());
            // Exactly one PNG is written, and its size is checked to be 300×200.
            string png = Assert.Single(System.IO.Directory.GetFiles(folder, "*.png"));
            using (var image = new Bitmap(png))
                Assert.Equal(new Size(300, 200), image.Size);
            System.IO.Directory.Delete(folder, true);
            // A plug-in name that the registry doesn't know gives exit code 1.
            Assert.Equal(1, PlatformHost.PresentationCommands.Open(registry, new[] { "NoSuchPanel" }, output));
        }

        [Fact]
        public void AMistakeInTheStartsArgumentsGetsTheReason()
        {
            var registry = new PlatformHost.ModuleRegistry();
            // Only the logger and storage assemblies are registered, so the commands can find
            // their modules by name.
            registry.Register(typeof(Log4NetLogger.Application.ApplicationLog4NetLogger).Assembly);
            registry.Register(typeof(SQLiteVolumeAnalysisLocalStorage.SQLiteVolumeAnalysisLocalStorage).Assembly);
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "start-mistakes-" + System.Guid.NewGuid().ToString("N"));

            // An unknown logger name makes Run return 2.
            Assert.Equal(2, PlatformHost.Program.Run(registry, new[] { "log", "NoSuchLogger", folder, "1", "hello" }));
            // A storage command whose JSON file doesn't exist also returns 2.
            Assert.Equal(2, PlatformHost.Program.Run(registry, new[] { "storage", "SQLiteVolumeAnalysisLocalStorage", folder + ".db", System.IO.Path.Combine(folder, "missing.json") }));
        }
    
        /// <summary>A REST connection that serves a live symbol and a tick-replay symbol.</summary>
        private sealed class ReplaySymbolsVendor : Vendor
        {
            /// <summary>
            /// One Futures symbol and one TickReplay symbol, so the lookup has one symbol of each
            /// kind to accept or refuse.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("LIVE") { Name = "LIVE", SymbolType = SymbolType.Futures },
                new MessageSymbol("REPLAY") { Name = "REPLAY", SymbolType = SymbolType.TickReplay },
            };
        }

        [Fact]
        public void ReplaySymbolItemTakesOnlyTheReplaySymbolsThatTheUserPicks()
        {
            // A Guid in the vendor name keeps this registration apart from the others in the
            // shared Core.Instance.
            string vendorName = nameof(ReplaySymbolsVendor) + System.Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => new ReplaySymbolsVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            // The connection type is set before Connect.
            connection.Type = ConnectionType.REST;
            Assert.True(connection.Connect().Success);
            var window = new NativeWindow(new PluginInfo { Name = "replay" });
            var item = new SymbolItem();
            // The controller edits the given SymbolItem in place and uses the window's browser.
            var view = new SimulationEnvironmentControls.ViewControllers.SymbolItemViewController(window.Browser, "symbols", item);
            SymbolItem removed = null;
            // Records the item that the remove button hands out.
            view.RemoveSymbolItem += i => removed = i;
            view.Initialize();
            view.Populate();
            // The lookup's input id is the controller's ElementId followed by
            // ":symbol_lookup_value".
            string lookup = view.ElementId + ":symbol_lookup_value";

            // A Futures symbol typed into the lookup is not taken: the item's Symbol stays null.
            window.Browser.RaiseEvent(lookup, "change", "LIVE");
            Assert.Null(item.Symbol);
            // The TickReplay symbol is taken, and its id is echoed back into the input.
            window.Browser.RaiseEvent(lookup, "change", "REPLAY");
            Assert.Equal("REPLAY", item.Symbol?.Id);
            Assert.Equal("REPLAY", window.Browser[lookup].Values["SetValueString"]);
            item.Symbol = null;
            // Clearing the model's Symbol clears the input. The ?? lets the check pass whether the
            // input holds null or an empty string.
            Assert.Equal(string.Empty, window.Browser[lookup].Values["SetValueString"] ?? string.Empty);
            // The remove click only raises RemoveSymbolItem; the element is removed by Remove on
            // the next lines.
            window.Browser.RaiseEvent(view.ElementId + ":remove", "click");
            Assert.Same(item, removed);
            view.Remove();
            // After Remove the element is gone, and its handlers are too, so RaiseEvent returns
            // false.
            Assert.Null(window.Browser[view.ElementId]);
            Assert.False(window.Browser.RaiseEvent(lookup, "change", "REPLAY"));
            connection.Disconnect();
        }

        private sealed class GridItem : TableItem
        {
            /// <summary>
            /// The prefix of every cell's text.
            /// </summary>
            private readonly string name;

            public GridItem(string name) => this.name = name;

            /// <summary>
            /// Three columns, built as a new list on each read.
            /// </summary>
            public override List<TableColumnDefinition> ColumnsDefinition => new List<TableColumnDefinition>
            {
                new TableColumnDefinition("Symbol"), new TableColumnDefinition("Side"), new TableColumnDefinition("Quantity"),
            };

            /// <summary>
            /// The raw value and the formatted text are both the name followed by the column index:
            /// item "a" shows "a0", "a1", "a2".
            /// </summary>
            public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true) => (this.name + columnIndex, this.name + columnIndex);
        }

        /// <summary>A panel's table, which reaches its columns as the platform's subclasses do.</summary>
        private sealed class GridTable : Table
        {
            public GridTable(IRenderingNativeControl native) : base(native) { }

            /// <summary>
            /// Exposes the base table's protected column list, so the test can read widths and
            /// order and turn on the header check box.
            /// </summary>
            public List<TableColumn> Columns => this.columns;
        }

        /// <summary>
        /// Press and release at the same point make one left click.
        /// </summary>
        private static void Click(RenderingNativeControl control, int x, int y)
        {
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, x, y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void TableGridResizesAndMovesColumnsChecksAllRowsAndSelectsTheClickedRow()
        {
            var window = new NativeWindow(new PluginInfo { Name = "grid" }) { Size = new Size(400, 200) };
            var control = (RenderingNativeControl)window.CreateRenderingControl("grid");
            // With Autosize the columns share the table width; the numbers below imply three
            // columns of 100 px.
            var table = new GridTable(control) { Autosize = true };
            var first = new GridItem("a");
            var second = new GridItem("b");
            table.AddItem(first);
            table.AddItem(second);
            int checkedColumn = -1, movedColumn = -1, selections = 0;
            // The three handlers record which column's header check box was clicked, which column
            // was moved, and how many selection changes occurred.
            table.ClickCheckBoxInHeader += (sender, column) => checkedColumn = column;
            table.SelectedColumnsChanged += (sender, column) => movedColumn = column;
            table.SelectionChanged += (sender, e) => selections++;

            // The header's check box checks every row's item.
            var list = table.Columns;
            list[0].ShowCheckBoxInHeader = true;
            // The point (5, 8) lies in the first column's header, where its check box is drawn.
            Click(control, 5, 8);
            Assert.Equal(0, checkedColumn);
            // The header check box checks every item in the table.
            Assert.All(new[] { first, second }, i => Assert.Equal(CheckState.Checked, i.CheckedState));

            // Dragging the first column's right edge widens it; the columns on its right give the width up.
            Assert.Equal(TableZone.HeaderGrid, table.HitTest(new Point(100, 10)).Zone);
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, 100, 10, 0));
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.Left, 0, 130, 10, 0));
            // While the edge is dragged, the cursor is the vertical split.
            Assert.Equal(NativeCursors.VSplit, control.CursorNative);
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, 130, 10, 0));
            var widths = list.Select(c => c.Width).ToArray();
            // Moving the edge from 100 to 130 adds 30 px to column 0 and takes 15 px from each of
            // the other two, so the total stays 300 (130+85+85).
            Assert.Equal(new double[] { 130, 85, 85 }, widths);

            // Dragging the last header onto the second puts it before it.
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, 250, 10, 0));
            // A small move of 7 px comes first, before the long move to x=140 inside the second
            // column (130–215).
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.Left, 0, 243, 10, 0));
            control.RaiseMouseMove(new NativeMouseEventArgs(NativeMouseButtons.Left, 0, 140, 10, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, 140, 10, 0));
            // The move event reports the index of the moved column, 2.
            Assert.Equal(2, movedColumn);
            // Column indexes stay fixed while display indexes change; sorted by display index the
            // order is now 0, 2, 1.
            Assert.Equal(new[] { 0, 2, 1 }, list.OrderBy(c => c.DisplayIndex).Select(c => c.Index).ToArray());

            // A click on a row selects its item; a click on the other row moves the selection there.
            Click(control, 50, 45);
            Assert.Equal(new TableItem[] { second }, table.SelectedItems);
            Click(control, 50, 25);
            Assert.Equal(new TableItem[] { first }, table.SelectedItems);
            // Two clicks on two different rows give two selection changes.
            Assert.Equal(2, selections);
            // The table still renders after the resize, the move and the clicks.
            Assert.NotNull(control.GetImage());
        }

        [Fact]
        public void NumberRangeTakesTheUsersBoundsAndRefusesAnInvalidRange()
        {
            var window = new NativeWindow(new PluginInfo { Name = "range" });
            // Bounds are at most 10, and the value starts at 1–5.
            var range = new NumberRangeViewController(window.Browser, "range") { Maximum = 10, Value = new NumberRange<decimal> { From = 1, To = 5 } };
            int changes = 0;
            range.ValueChanged += _ => changes++;
            range.Initialize();
            range.Populate();

            // A From of 3 lies within bounds and below To, so it is taken, and ValueChanged fires
            // once.
            window.Browser.RaiseEvent("range_from", "change", "3");
            Assert.Equal((3m, 5m), (range.Value.From, range.Value.To));
            Assert.Equal(1, changes);
            // A To of 2 is below From (3); the input gets the "hasError" class and the value stays
            // the same.
            window.Browser.RaiseEvent("range_to", "change", "2");
            Assert.Contains("hasError", window.Browser["range_to"].Classes);
            // A To of 20 is above Maximum (10) and is refused: the value is still 3–5, and the
            // change count stays at 1.
            window.Browser.RaiseEvent("range_to", "change", "20");
            Assert.Equal((3m, 5m), (range.Value.From, range.Value.To));
            // A To of 8 is valid: the error class goes, and ValueChanged fires for the second
            // time.
            window.Browser.RaiseEvent("range_to", "change", "8");
            Assert.DoesNotContain("hasError", window.Browser["range_to"].Classes);
            Assert.Equal((3m, 8m), (range.Value.From, range.Value.To));
            Assert.Equal(2, changes);
            // With no step (increment 0) any value in bounds is taken.
            range.Increment = 0;
            window.Browser.RaiseEvent("range_to", "change", "9");
            Assert.Equal((3m, 9m), (range.Value.From, range.Value.To));
        }

        private sealed class PeriodCondition : ICustomizable
        {
            /// <summary>
            /// Starts at 10, the value that the row first shows.
            /// </summary>
            public int Period = 10;

            public IList<SettingItem> Settings
            {
                // A new setting item is built from Period on every read, with its bounds fixed at
                // 1–100.
                get => new List<SettingItem> { new SettingItemInteger("Period", this.Period) { Minimum = 1, Maximum = 100 } };
                // The setter takes the item named Period; Single throws if the list doesn't hold
                // exactly one.
                set => this.Period = value.Single(s => s.Name == "Period").GetValue<int>();
            }
        }

        [Fact]
        public void ExpressionRowShowsTheSettingsOfItsObjectAndWritesTheUsersValueBack()
        {
            var window = new NativeWindow(new PluginInfo { Name = "expression" });
            var condition = new PeriodCondition();
            // The config derives the id of each row's settings container by adding "_inputs", and
            // names the CSS class that marks the first row.
            var config = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models.ExpressionContainerViewControllerConfig { SettingsParentIdFactory = id => id + "_inputs", FirstExpressionClass = "first" };
            var row = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.CustomExpressionItemTemplateViewController(window.Browser, "expression", config, condition, "conditions");
            row.Initialize();
            row.Populate();
            // IsFirst is set after Populate, and it adds the "first" class to the row's element.
            row.IsFirst = true;

            // Each setting gets an input element with the id "<setting name>_value", which shows
            // the object's current value.
            Assert.Equal("10", window.Browser["Period_value"].Values["SetValueString"]);
            Assert.Contains("first", window.Browser[row.ElementId].Classes);
            // A typed 250 is above the setting's maximum of 100; the object receives 100 through
            // its Settings setter.
            window.Browser.RaiseEvent("Period_value", "change", "250");
            Assert.Equal(100, condition.Period);
            row.Dispose();
            // Dispose removes the setting's element from the browser.
            Assert.Null(window.Browser["Period"]);
        }
}
}
