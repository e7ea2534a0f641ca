/*
 * Tests that open the lookup, filter and symbol-mapping plug-ins as their callers do and drive
 * them as a user would, through browser events, tree selection, context menus and the Enter key.
 * Small vendors registered on the shared Core instance supply the accounts, exchanges and symbols,
 * each under a connection name of its own, and each test disconnects them in its finally block.
 * The plug-ins fill their trees on background loads, so the tests poll through WaitFor and
 * WaitForTree until the tree has settled before asserting. The string keys that the plug-ins
 * expect are read from their own assemblies by reflection, through S, SymbolsKey and MappingId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using Xunit;
using System.Drawing;
using AccountsLookup = global::AccountsLookupPlugin.AccountsLookupPlugin;
using FilterPopup = global::TableFilterPopupPlugin.FilterPopupPlugin;
using SymbolsLookup = global::SymbolsLookupPlugin.SymbolsLookupPlugin;
using FuturesLookup = global::SymbolsLookupPlugin.FuturesSymbolsLookupPlugin;
using OptionsLookup = global::SymbolsLookupPlugin.OptionSymbolsLookupPlugin;
using MappingPanel = global::SymbolsMappingPanel.SymbolsMappingPanel;
using MappingSettings = global::SymbolsMappingPanel.SymbolMappingSettingsScreen;
using MappingAuto = global::SymbolsMappingPanel.SymbolMappingAutoScreen;
using TradingPlatform.PresentationLayer.Renderers.Table;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The lookups that pick from a tree (007, 072, 074), opened as their callers open them, on small vendors
    /// that offer the accounts and symbols.
    /// </summary>
    public class LookupTreesTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter)
        {
            // Every type in T's assembly is searched for a static parameterless method of that
            // name, public or not. The first one that returns string is invoked; First throws if
            // no type has one.
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            return typeof(T).Assembly.GetTypes().Select(t => t.GetMethod(getter, statics, Type.EmptyTypes))
                .First(m => m != null && m.ReturnType == typeof(string)).Invoke(null, null) as string;
        }

        /// <summary>A broker that offers the accounts named.</summary>
        private sealed class AccountsVendor : Vendor
        {
            private readonly string[] accounts;

            /// <summary>
            /// The params array is kept as it is, and each connection made from it lists these
            /// accounts.
            /// </summary>
            public AccountsVendor(params string[] accounts) => this.accounts = accounts;

            /// <summary>
            /// Each name becomes both the account's id and its name, with a fixed USD asset and a
            /// balance of 1000.
            /// </summary>
            public override IList<MessageAccount> GetAccounts(CancellationToken token) =>
                this.accounts.Select(a => new MessageAccount { AccountId = a, AccountName = a, AssetId = "USD", Balance = 1000 }).ToList();
        }

        private static Connection Connect(string name, Vendor vendor)
        {
            // The factory hands out this one vendor instance; each test passes a name used nowhere
            // else, because Core's registry outlives the test.
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            // A failed connect stops the test here, before any plug-in is opened.
            Assert.True(connection.Connect().Success);
            return connection;
        }

        /// <summary>
        /// Single throws unless the window renders exactly one Tree.
        /// </summary>
        internal static Tree TreeOf(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<Tree>().Single();

        private static TreeNode ConnectionNode(Tree tree, Connection connection) => tree.Nodes.Single(n => n.Tag == connection);

        /// <summary>The user selects the node (a click on it).</summary>
        private static void Click(NativeWindow window, TreeNode node) => TreeOf(window).SelectedNode = node;

        [Fact]
        public void AccountLookupReturnsTheAccountThatTheUserSearchedAndPicked()
        {
            var first = Connect("AccountsLookupA", new AccountsVendor("A-1", "A-2"));
            var second = Connect("AccountsLookupB", new AccountsVendor("B-1"));
            try
            {
                Account picked = null;
                // The plug-in calls this action with the account that was picked, and the test
                // keeps it in picked.
                var parameters = new PluginParameters(S<AccountsLookup>("AccountSelectedActionKey"), new Action<Account>(a => picked = a));
                var window = Open<AccountsLookup>(parameters);
                var tree = TreeOf(window);
                // The first connection's node lists its accounts by name, in the vendor's order.
                Assert.Equal(new[] { "A-1", "A-2" }, ConnectionNode(tree, first).Nodes.Select(n => n.Text));

                // A search with no match leaves nothing to pick: Enter keeps the lookup open.
                window.Browser.RaiseEvent(S<AccountsLookup>("SearchInputId"), S<AccountsLookup>("SearchEventType"), "zzz");
                // Enter picks the selected node; after a search that matches nothing, it leaves
                // the window open.
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                Assert.False(window.IsClosed);

                // The search narrows every connection's accounts; a connection with none left says so.
                window.Browser.RaiseEvent(S<AccountsLookup>("SearchInputId"), S<AccountsLookup>("SearchEventType"), "b-1");
                // The first connection keeps a single child with no Tag in place of its accounts,
                // while the second keeps B-1; the search matches regardless of case.
                Assert.Null(Assert.Single(ConnectionNode(tree, first).Nodes).Tag);
                var account = Assert.Single(ConnectionNode(tree, second).Nodes);
                Click(window, account);
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));

                // The callback gets the very Account object of the second connection, not a copy.
                Assert.Same(second.BusinessObjects.Accounts.Single(), picked);
                Assert.True(window.IsClosed);
                // The pick is the first of the recent accounts of every lookup opened after it.
                var next = Open<AccountsLookup>(parameters);
                // The recent pin is found by its tag value, read from the plug-in by the same key
                // lookup.
                var recent = TreeOf(next).Nodes.FindByTagValue(S<AccountsLookup>("RecentPinTag"));
                Assert.Same(picked, recent.Nodes.First().Tag);
                next.Close();
            }
            finally
            {
                first.Disconnect();
                second.Disconnect();
            }
        }

        [Fact]
        public void AccountLookupSavesAnAccountForLaterAndRemovesIt()
        {
            var connection = Connect("AccountsFavorites", new AccountsVendor("FAV-1"));
            try
            {
                var window = Open<AccountsLookup>(new PluginParameters());
                var tree = TreeOf(window);
                // The context menu item is found by its text, which S reads from the plug-in's
                // module.
                RightClick(window, ConnectionNode(tree, connection).Nodes.Single()).Items.Single(i => i.Text == S<AccountsLookup>("SaveForLater")).Click();
                var favorites = tree.Nodes.FindByTagValue(S<AccountsLookup>("FavoritesPinTag"));
                // The favorites pin is visible once it holds an account.
                Assert.True(favorites.Visible);
                Assert.Equal("FAV-1", favorites.Nodes.Single().Text);

                RightClick(window, favorites.Nodes.Single()).Items.Single(i => i.Text == S<AccountsLookup>("RemoveFromFavorites")).Click();
                Assert.Empty(favorites.Nodes);
                // Removing the last favorite hides the pin again.
                Assert.False(favorites.Visible);
                window.Close();
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void AccountLookupShowsOnlyTheConnectionsCheckedInItsFilter()
        {
            var first = Connect("AccountsFilterA", new AccountsVendor("FA-1"));
            var second = Connect("AccountsFilterB", new AccountsVendor("FB-1"));
            try
            {
                var window = Open<AccountsLookup>(new PluginParameters());
                var tree = TreeOf(window);
                Assert.Contains(tree.Nodes, n => n.Tag == first);

                // The filter button opens the platform's filter pop-up with its menu of the connected connections.
                ApplicationCommandOpenPlugin opened = null;
                // The ??= keeps only the first open-plugin command sent; the handler is removed
                // straight after the click, so later commands from other code do not reach it.
                Action<ApplicationCommand> listen = c => opened ??= c as ApplicationCommandOpenPlugin;
                Application.Instance.CommandSent += listen;
                window.Browser.RaiseEvent(S<AccountsLookup>("FilterConnectionsButtonId"), "click");
                Application.Instance.CommandSent -= listen;
                Assert.Equal(FilterButtonViewController.TABLE_FILTER_POPUP, opened.Name);
                // The pop-up's parameters carry the menu of connections that the filter will show.
                var menu = (TableStringFilterMenu)opened.Parameters.GetParam(FilterButtonViewController.TABLE_FILTER_MENU);

                // The user checks the second connection in the pop-up: only its accounts stay.
                var popup = Open<FilterPopup>(new PluginParameters().Add(S<FilterPopup>("쓀"), menu));
                // The menu item's position is used to pick the matching item view controller, so
                // the two must list the connections in the same order.
                int index = menu.Items.FindIndex(i => i.Key == second.Name);
                var item = popup.Browser.ViewControllers.Where(c => c.GetType().Name == "FilterMenuItemViewController").ElementAt(index);
                // The event goes to the item's input element, whose id is the item's element id
                // plus the suffix read from the pop-up's module.
                popup.Browser.RaiseEvent(item.ElementId + S<FilterPopup>("InputSuffix"), S<FilterPopup>("EventName"));
                // Only nodes tagged with a Connection are compared, so pinned nodes such as recent
                // and favorites do not count.
                Assert.Equal(new[] { second }, tree.Nodes.Where(n => n.Tag is Connection).Select(n => n.Tag));

                // Cancelling the filtering shows every connection again.
                popup.Browser.RaiseEvent(S<FilterPopup>("쒇"), S<FilterPopup>("쓯"));
                // After the pop-up's cancel event, the first connection's node is back in the
                // tree.
                Assert.Contains(tree.Nodes, n => n.Tag == first);
                window.Close();
            }
            finally
            {
                first.Disconnect();
                second.Disconnect();
            }
        }

        /// <summary>A data vendor that offers the symbols named (root:type, on one exchange).</summary>
        private sealed class SymbolsVendor : Vendor
        {
            /// <summary>
            /// Root is null for anything but futures; the symbol's id is its name.
            /// </summary>
            private readonly (string Name, SymbolType Type, string Root)[] symbols;

            public SymbolsVendor(params (string, SymbolType, string)[] symbols) => this.symbols = symbols;

            /// <summary>
            /// Every symbol sits on the single exchange "X", so each connection shows one exchange
            /// node.
            /// </summary>
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "X", ExchangeName = "Exchange" } };

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                this.symbols.Select(s => new MessageSymbol(s.Name) { Name = s.Name, SymbolType = s.Type, Root = s.Root, ExchangeId = "X" }).ToList();
        }

        /// <summary>
        /// Reads the string returned by a non-public static parameterless method of the named type
        /// in the symbols lookup assembly; a missing type or method ends in an exception rather
        /// than null.
        /// </summary>
        private static string SymbolsKey(string getter) => (string)typeof(SymbolsLookup).Assembly.GetType("a.s").GetMethod(getter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

        /// <summary>Waits for what the background loads do (a tree read while a load changes it is read again).</summary>
        internal static void WaitFor(Func<bool> condition)
        {
            // A background load can change a collection while the condition enumerates it, which
            // throws InvalidOperationException; that counts as "not yet" instead of failing the
            // test.
            bool Holds()
            {
                try
                {
                    return condition();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }

            // The last check's answer is the one asserted: a tree checked again could be caught in the next change.
            var watch = System.Diagnostics.Stopwatch.StartNew();
            bool held;
            // Polls every 10 ms for up to 10 seconds, and held keeps the answer of the last check.
            while (!(held = Holds()) && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(10);
            // Fails once the time is up, if the condition still does not hold.
            Assert.True(held);
        }

        /// <summary>Waits until the tree's background loads are done (nothing changes for a while) and it holds what is asked.</summary>
        internal static void WaitForTree(NativeWindow window, Func<bool> condition)
        {
            var tree = TreeOf(window);
            // Records each node's text, collapsed state and child count in depth-first order, so
            // any change in the tree shows as a different string.
            string Snapshot() => string.Join("|", Flatten(tree.Nodes.ToList()).Select(n => $"{n.Text}{n.Collapsed}{n.Nodes.Count}"));
            WaitFor(() =>
            {
                // The window is pumped first, so that work queued for it is run before the tree is
                // read.
                window.Pump();
                string before = Snapshot();
                // The 30 ms pause sets how long the tree must stay unchanged to count as settled.
                Thread.Sleep(30);
                // Holds only while drawing is not suspended, the condition is met and the tree is
                // the same before and after the pause.
                return !tree.SuspendDrawing && condition() && Snapshot() == before;
            });
        }

        /// <summary>
        /// Pre-order: each node, then everything under it. Children are copied to a list before the
        /// recursion reads them.
        /// </summary>
        internal static IEnumerable<TreeNode> Flatten(IEnumerable<TreeNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes.ToList())));

        [Fact]
        public void SymbolLookupShowsTheConnectionsSymbolsAndReturnsTheOneSearchedFor()
        {
            var first = Connect("SymbolsLookupA", new SymbolsVendor(("AAPL", SymbolType.Equities, null), ("AMZN", SymbolType.Equities, null), ("ESZ6", SymbolType.Futures, "ES")));
            var second = Connect("SymbolsLookupB", new SymbolsVendor(("EURUSD", SymbolType.Forex, null)));
            try
            {
                IList<Symbol> picked = null;
                // The callback gets a list of the symbols picked.
                var parameters = new PluginParameters(SymbolsKey("쓮"), new Action<IList<Symbol>>(s => picked = s));
                var window = Open<SymbolsLookup>(parameters);
                var tree = TreeOf(window);
                // Each connection's symbols load in the background: connection > exchange > symbol type > symbols
                // (futures under their root).
                TreeNode Connection(Connection c) => tree.Nodes.ToList().SingleOrDefault(n => Equals(n.Tag, c.Id));
                // The ?? stands in an empty list while the first connection has no node yet.
                WaitForTree(window, () => Flatten(Connection(first)?.Nodes.ToList() ?? new List<TreeNode>()).Any(n => n.Text == "AMZN"));
                var types = Connection(first).Nodes.Single(n => n.Text == "Exchange").Nodes;
                Assert.Equal(new[] { "AAPL", "AMZN" }, types.Single(n => Equals(n.Tag, SymbolType.Equities)).Nodes.Select(n => n.Text));
                // Both futures contracts of ES come under one root node, so the futures type shows
                // "ES" rather than ESZ6.
                Assert.Equal("ES", types.Single(n => Equals(n.Tag, SymbolType.Futures)).Nodes.Single().Text);

                // The user types a search, clicks the symbol found and presses Enter: it is returned and the lookup closes.
                window.Browser.RaiseEvent(SymbolsKey("쒤"), SymbolsKey("쓖"), "amz");
                // The wait covers the filtered tree: AMZN is still under the first connection, and
                // AAPL and the other connection's EURUSD are gone, so the search filters across
                // connections.
                WaitForTree(window, () => Connection(first) != null && Flatten(Connection(first).Nodes.ToList()).Any(n => n.Text == "AMZN")
                    && !Flatten(tree.Nodes.ToList()).Any(n => n.Text == "AAPL" || n.Text == "EURUSD"));
                Click(window, Flatten(tree.Nodes.ToList()).Single(n => n.Text == "AMZN"));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                // Assert.Single proves that Enter returns just the selected symbol.
                Assert.Equal("AMZN", Assert.Single(picked).Name);
                Assert.True(window.IsClosed);

                // The pick heads the recent symbols of the next lookup.
                var next = Open<SymbolsLookup>(parameters);
                // The recent pin's key is read through SymbolsKey, like the other keys of this
                // plug-in.
                var recent = TreeOf(next).Nodes.FindByTagValue(SymbolsKey("쒷"));
                // The first recent node is tagged with the very Symbol object that was returned.
                Assert.Same(picked[0], recent.Nodes.First().Tag);
                next.Close();
            }
            finally
            {
                first.Disconnect();
                second.Disconnect();
            }
        }

        /// <summary>The user right-clicks the node's text (the tree lays all its nodes out on a tall control first).</summary>
        internal static NativeContextMenu RightClick(NativeWindow window, TreeNode node)
        {
            // Sizes the tree's own control, the one whose renderer RightClick must hit.
            var control = window.RenderingControls.Single(c => c.Renderer is Tree);
            // At 5000 pixels high, every node is laid out, and so has a text rectangle, however
            // deep it sits.
            control.Size = new Size(control.Size.Width, 5000);
            // Rendering an image is what computes each node's TextRectangle, which the next line
            // reads.
            control.GetImage();
            // The point is 2 pixels into the text and at half its height, so for a rectangle at X
            // 10, Y 40 and 20 high it is (12, 50).
            var point = new Point(node.TextRectangle.X + 2, node.TextRectangle.Y + node.TextRectangle.Height / 2);
            // A right-button press and release with a click count of 1 open the context menu,
            // which the window then holds.
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, point.X, point.Y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Right, 1, point.X, point.Y, 0));
            return window.ContextMenu;
        }

        [Fact]
        public void SymbolLookupKeepsTheFavoritesThatTheUserAddsAndRemoves()
        {
            var connection = Connect("FavoritesLookup", new SymbolsVendor(("MSFT", SymbolType.Equities, null)));
            try
            {
                var window = Open<SymbolsLookup>(new PluginParameters());
                var tree = TreeOf(window);
                WaitForTree(window, () => Flatten(tree.Nodes.ToList()).Any(n => n.Text == "MSFT"));
                // First takes the earliest MSFT in the flattened tree, which is the one under its
                // connection.
                var menu = RightClick(window, Flatten(tree.Nodes.ToList()).First(n => n.Text == "MSFT"));
                menu.Items.Single(i => i.Text == SymbolsKey("쒫")).Click();
                // The favorites pin is found by tag value, like the accounts lookup's pin.
                var favorites = tree.Nodes.FindByTagValue(SymbolsKey("쓧"));
                Assert.True(favorites.Visible);
                Assert.Equal("MSFT", favorites.Nodes.Single().Text);
                window.Close();

                // The favorites are every lookup's: the next one lists it there, and removes it on request.
                var next = Open<SymbolsLookup>(new PluginParameters());
                var nextTree = TreeOf(next);
                // The ?. returns null while the new lookup has no favorites pin yet, so the wait
                // just goes on.
                WaitForTree(next, () => nextTree.Nodes.FindByTagValue(SymbolsKey("쓧"))?.Nodes.Count == 1);
                var listed = nextTree.Nodes.FindByTagValue(SymbolsKey("쓧"));
                // The remove item is again matched by the text its key reads.
                RightClick(next, listed.Nodes.Single()).Items.Single(i => i.Text == SymbolsKey("쓄")).Click();
                Assert.Empty(listed.Nodes);
                Assert.False(listed.Visible);
                next.Close();
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void FuturesLookupReturnsThePickedRoot()
        {
            var connection = Connect("FuturesLookup", new SymbolsVendor(("ESZ6", SymbolType.Futures, "ES"), ("ESH7", SymbolType.Futures, "ES"), ("AAPL", SymbolType.Equities, null)));
            try
            {
                (string Root, string Exchange, string Connection) picked = default;
                // The callback gets three strings: the root, the exchange id and the connection
                // id.
                var window = Open<FuturesLookup>(new PluginParameters(SymbolsKey("쓮"), new Action<string, string, string>((r, e, c) => picked = (r, e, c))));
                var tree = TreeOf(window);
                // Only futures roots are listed, one per root.
                WaitForTree(window, () => Flatten(tree.Nodes.ToList()).Any(n => Equals(n.Tag, "ES")));
                Assert.DoesNotContain(Flatten(tree.Nodes.ToList()), n => n.Text == "AAPL");
                // Single confirms that ESZ6 and ESH7 share one node for their root ES.
                Click(window, Flatten(tree.Nodes.ToList()).Single(n => Equals(n.Tag, "ES")));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                // The exchange comes back as its id "X" from the vendor, and the connection as its
                // Id, not its name.
                Assert.Equal(("ES", "X", connection.Id), picked);
                Assert.True(window.IsClosed);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>A futures contract with one option.</summary>
        private sealed class OptionsVendor : Vendor
        {
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "X", ExchangeName = "Exchange" } };

            /// <summary>
            /// The contract says it has options, and the option points at it through UnderlierId
            /// and belongs to series ES-Z6 with a strike of 6000.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ESZ6") { Name = "ESZ6", SymbolType = SymbolType.Futures, Root = "ES", ExchangeId = "X", AvailableOptions = AvailableDerivatives.Present },
                new MessageSymbol("ESZ6C6000") { Name = "ESZ6 C6000", SymbolType = SymbolType.Options, ExchangeId = "X", UnderlierId = "ESZ6", OptionSerieId = "ES-Z6", StrikePrice = 6000, ExpirationDate = new DateTime(2026, 12, 18) },
            };
        }

        [Fact]
        public void OptionsLookupOpensTheOptionChainOfAFuturesRoot()
        {
            var connection = Connect("OptionsLookup", new OptionsVendor());
            try
            {
                IList<Symbol> picked = null;
                var window = Open<OptionsLookup>(new PluginParameters(SymbolsKey("쓮"), new Action<IList<Symbol>>(s => picked = s)));
                var tree = TreeOf(window);
                // Only this connection's root and what is under it: other tests' connections may offer an "ES" root too.
                bool Own(TreeNode n) => Equals(n.Tag, "ES") && Equals(n.GetType().GetField("ConnectionId", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(n), connection.Id);
                // Set inside the first wait's condition, and read by Find and the later waits.
                TreeNode root = null;
                // Searches only under the root found, never across the whole tree.
                TreeNode Find(Func<TreeNode, bool> match) => Flatten(root.Nodes.ToList()).FirstOrDefault(match);
                // The user opens the root, its contract and the contract's series: each loads its children when opened.
                WaitForTree(window, () => (root = Flatten(tree.Nodes.ToList()).FirstOrDefault(Own)) != null);
                // Expanding a node is what starts the load of its children.
                tree.SetNodeCollapseState(root, false);
                // The wait goes on until the root has children and none of them carries the tag
                // value read through that key.
                WaitForTree(window, () => root.Nodes.Any() && root.Nodes.All(n => !Equals(n.Tag, SymbolsKey("쓍"))));
                tree.SetNodeCollapseState(Find(n => Equals(n.Tag, "ESZ6")), false);
                // The series node's text begins with the series id; Text?. copes with nodes that
                // have no text yet.
                WaitForTree(window, () => Find(n => n.Text?.StartsWith("ES-Z6") == true) != null);
                tree.SetNodeCollapseState(Find(n => n.Text.StartsWith("ES-Z6")), false);
                // The option must be a Symbol node placed under the series node, not a match found
                // elsewhere.
                WaitForTree(window, () => Find(n => n.Text == "ESZ6 C6000" && n.Tag is Symbol && n.ParentNode?.Text.StartsWith("ES-Z6") == true) != null);

                // The option is clicked and picked with Enter, as in the other lookups.
                Click(window, Find(n => n.Text == "ESZ6 C6000" && n.ParentNode?.Text.StartsWith("ES-Z6") == true));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                Assert.Equal("ESZ6 C6000", Assert.Single(picked).Name);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Each row's item is read through a Map property by reflection; a row with no item, no
        /// such property or no SymbolMap gives null.
        /// </summary>
        private static SymbolMap MapOf(TableRow row) => row.item?.GetType().GetProperty("Map")?.GetValue(row.item) as SymbolMap;

        /// <summary>
        /// The key is read from a non-public static field of the panel's Constants type.
        /// </summary>
        private static string MappingId(string name) => (string)typeof(MappingPanel).Assembly.GetType("SymbolsMappingPanel.Constants").GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void SymbolMapsTableFollowsTheMapsAndTogglesAndDeletesThem()
        {
            var trading = Connect("MapsTrading", new SymbolsVendor(("EURUSD", SymbolType.Forex, null)));
            var data = Connect("MapsData", new SymbolsVendor(("EUR/USD", SymbolType.Forex, null)));
            try
            {
                var window = Open<MappingPanel>();
                var table = window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();
                // The map is added through Core rather than through the panel, so the row must
                // appear from the panel following the mapping store.
                var map = Core.Instance.SymbolsMapping.AddSymbolMap(new SymbolMappingParameters(trading.BusinessObjects.Symbols.Single())
                {
                    IsActive = true,
                    QuotesSymbol = data.BusinessObjects.Symbols.Single(),
                });
                // A map added anywhere gets its row: tradable symbol and connection, data symbol and connection.
                WaitFor(() => table.RowsArray.Any(r => MapOf(r) == map));
                // Exactly one row is bound to the map.
                var row = table.RowsArray.Single(r => MapOf(r) == map);
                // The first four cells hold the tradable symbol and its connection, then the data
                // symbol and its connection.
                Assert.Equal(new[] { "EURUSD", "MapsTrading", "EUR/USD", "MapsData" }, row.Cells.Take(4).Select(c => c.FormattedValue));

                // The user switches the map off in its cell, then deletes it with its button and confirms.
                Assert.True(table.EditCell(row, 4, false));
                Assert.False(map.IsActive);
                // The button in cell 6 does not delete the map at once but raises a message box
                // first.
                Assert.True(table.ClickCellButton(row, 6));
                // The last message box shown is taken to be the delete confirmation just raised.
                var question = Application.Instance.Notifications.MessageBoxes.Last();
                Application.Instance.Notifications.Answer(question, MessageBoxResult.Yes);
                // Deletion is awaited in both places: the mapping store and the table.
                WaitFor(() => !Core.Instance.SymbolsMapping.AllMaps.Contains(map) && !table.RowsArray.Any(r => MapOf(r) == map));
                window.Close();
            }
            finally
            {
                // Every map is deleted, not just this test's, so the Core shared with later tests
                // holds no maps.
                foreach (var m in Core.Instance.SymbolsMapping.AllMaps)
                    Core.Instance.SymbolsMapping.DeleteSymbolMap(m.Id);
                trading.Disconnect();
                data.Disconnect();
            }
        }

        [Fact]
        public void MapSettingsScreenMapsEveryKindOfDataToTheChosenSymbol()
        {
            var trading = Connect("SettingsTrading", new SymbolsVendor(("GBPUSD", SymbolType.Forex, null)));
            var data = Connect("SettingsData", new SymbolsVendor(("GBP/USD", SymbolType.Forex, null)));
            try
            {
                var tradable = trading.BusinessObjects.Symbols.Single();
                // The screen is opened for the tradable symbol, passed under the key read from the
                // constants.
                var window = Open<MappingSettings>(new PluginParameters(MappingId("INSTRUMENT"), tradable));
                // Simple mode: the one symbol that the user picks gives the quotes and every history.
                window.Browser.RaiseEvent(MappingId("QUOTES_INSTRUMENT") + "_value", "change", data.BusinessObjects.Symbols.Single().Id);
                // Submit saves the map and closes the screen.
                window.Browser.RaiseEvent(MappingId("SUBMIT"), "click");

                // Single shows that one submit created exactly one map for the symbol.
                var map = Core.Instance.SymbolsMapping.AllMaps.Single(m => m.TradableSymbol == tradable);
                Assert.True(map.IsActive);
                // The data connection's symbol is the only one mapped.
                Assert.Equal(new[] { "GBP/USD" }, map.GetMappedSymbols().Select(s => s.Name));
                // The quotes symbol is the same object that serves the day history, as the simple
                // mode sets it.
                Assert.Same(map.QuotesSymbol, map.DayHistorySymbol);
                Assert.True(window.IsClosed);
            }
            finally
            {
                // Clears all maps for the next test, as above.
                foreach (var m in Core.Instance.SymbolsMapping.AllMaps)
                    Core.Instance.SymbolsMapping.DeleteSymbolMap(m.Id);
                trading.Disconnect();
                data.Disconnect();
            }
        }

        [Fact]
        public void AutoMappingMapsEachInstrumentToTheSymbolFoundOnTheChosenConnection()
        {
            var trading = Connect("AutoTrading", new SymbolsVendor(("USDJPY", SymbolType.Forex, null), ("XAUUSD", SymbolType.CFD, null)));
            var data = Connect("AutoData", new SymbolsVendor(("USDJPY", SymbolType.Forex, null)));
            try
            {
                var instruments = trading.BusinessObjects.Symbols.ToList();
                // Every symbol of the trading connection is handed to the screen to be mapped.
                var window = Open<MappingAuto>(new PluginParameters(MappingId("SYMBOL"), instruments));
                // The connection is chosen by its position among the connected connections, sent
                // as text.
                window.Browser.RaiseEvent(MappingId("CONNECTION") + "_value", "change", Array.IndexOf(Core.Instance.Connections.Connected, data).ToString());
                window.Browser.RaiseEvent(MappingId("MAP_CURR"), "click");
                // The search runs in the background and the screen closes when it is done.
                WaitFor(() => window.IsClosed);
                // Only the maps of this test's trading connection are kept.
                var maps = Core.Instance.SymbolsMapping.AllMaps.Where(m => m.TradableSymbol.Connection == trading).ToList();
                // USDJPY is matched by name to the data connection's symbol.
                Assert.Equal("USDJPY", maps.Single(m => m.TradableSymbol.Name == "USDJPY").QuotesSymbol.Name);
                Assert.Same(data, maps.Single(m => m.TradableSymbol.Name == "USDJPY").QuotesSymbol.Connection);
                // XAUUSD, which the data connection lacks, still gets a map, but with no quotes
                // symbol.
                Assert.Null(maps.Single(m => m.TradableSymbol.Name == "XAUUSD").QuotesSymbol);
            }
            finally
            {
                foreach (var m in Core.Instance.SymbolsMapping.AllMaps)
                    Core.Instance.SymbolsMapping.DeleteSymbolMap(m.Id);
                trading.Disconnect();
                data.Disconnect();
            }
        }
    }
}
