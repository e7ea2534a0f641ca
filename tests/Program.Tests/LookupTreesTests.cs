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
using AccountsLookup = global::AccountsLookupPlugin.AccountsLookupPlugin;
using FilterPopup = global::TableFilterPopupPlugin.FilterPopupPlugin;
using SymbolsLookup = global::SymbolsLookupPlugin.SymbolsLookupPlugin;
using FuturesLookup = global::SymbolsLookupPlugin.FuturesSymbolsLookupPlugin;
using OptionsLookup = global::SymbolsLookupPlugin.OptionSymbolsLookupPlugin;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The lookups that pick from a tree (issue 20: 007, 072, 074), opened as their callers open them, on small vendors
    /// that offer the accounts and symbols.
    /// </summary>
    public class LookupTreesTests
    {
        /// <summary>What the string getter of that name in the plug-in's module returns.</summary>
        private static string S<T>(string getter)
        {
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            return typeof(T).Assembly.GetTypes().Select(t => t.GetMethod(getter, statics, Type.EmptyTypes))
                .First(m => m != null && m.ReturnType == typeof(string)).Invoke(null, null) as string;
        }

        /// <summary>A broker that offers the accounts named.</summary>
        private sealed class AccountsVendor : Vendor
        {
            private readonly string[] accounts;

            public AccountsVendor(params string[] accounts) => this.accounts = accounts;

            public override IList<MessageAccount> GetAccounts(CancellationToken token) =>
                this.accounts.Select(a => new MessageAccount { AccountId = a, AccountName = a, AssetId = "USD", Balance = 1000 }).ToList();
        }

        private static Connection Connect(string name, Vendor vendor)
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return connection;
        }

        private static Tree TreeOf(NativeWindow window) => window.RenderingControls.Select(c => c.Renderer).OfType<Tree>().Single();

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
                var parameters = new PluginParameters(S<AccountsLookup>("AccountSelectedActionKey"), new Action<Account>(a => picked = a));
                var window = Open<AccountsLookup>(parameters);
                var tree = TreeOf(window);
                Assert.Equal(new[] { "A-1", "A-2" }, ConnectionNode(tree, first).Nodes.Select(n => n.Text));

                // The search narrows every connection's accounts; a connection with none left says so.
                window.Browser.RaiseEvent(S<AccountsLookup>("SearchInputId"), S<AccountsLookup>("SearchEventType"), "b-1");
                Assert.Null(Assert.Single(ConnectionNode(tree, first).Nodes).Tag);
                var account = Assert.Single(ConnectionNode(tree, second).Nodes);
                Click(window, account);
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));

                Assert.Same(second.BusinessObjects.Accounts.Single(), picked);
                Assert.True(window.IsClosed);
                // The pick is the first of the recent accounts of every lookup opened after it.
                var next = Open<AccountsLookup>(parameters);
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
                Action<ApplicationCommand> listen = c => opened ??= c as ApplicationCommandOpenPlugin;
                Application.Instance.CommandSent += listen;
                window.Browser.RaiseEvent(S<AccountsLookup>("FilterConnectionsButtonId"), "click");
                Application.Instance.CommandSent -= listen;
                Assert.Equal(FilterButtonViewController.TABLE_FILTER_POPUP, opened.Name);
                var menu = (TableStringFilterMenu)opened.Parameters.GetParam(FilterButtonViewController.TABLE_FILTER_MENU);

                // The user checks the second connection in the pop-up: only its accounts stay.
                var popup = Open<FilterPopup>(new PluginParameters().Add(S<FilterPopup>("쓀"), menu));
                int index = menu.Items.FindIndex(i => i.Key == second.Name);
                var item = popup.Browser.ViewControllers.Where(c => c.GetType().Name == "FilterMenuItemViewController").ElementAt(index);
                popup.Browser.RaiseEvent(item.ElementId + S<FilterPopup>("InputSuffix"), S<FilterPopup>("EventName"));
                Assert.Equal(new[] { second }, tree.Nodes.Where(n => n.Tag is Connection).Select(n => n.Tag));

                // Cancelling the filtering shows every connection again.
                popup.Browser.RaiseEvent(S<FilterPopup>("쒇"), S<FilterPopup>("쓯"));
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
            private readonly (string Name, SymbolType Type, string Root)[] symbols;

            public SymbolsVendor(params (string, SymbolType, string)[] symbols) => this.symbols = symbols;

            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "X", ExchangeName = "Exchange" } };

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                this.symbols.Select(s => new MessageSymbol(s.Name) { Name = s.Name, SymbolType = s.Type, Root = s.Root, ExchangeId = "X" }).ToList();
        }

        private static string SymbolsKey(string getter) => (string)typeof(SymbolsLookup).Assembly.GetType("a.s").GetMethod(getter, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

        private static void WaitFor(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(10);
            Assert.True(condition());
        }

        private static IEnumerable<TreeNode> Flatten(IEnumerable<TreeNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(Flatten(n.Nodes.ToList())));

        [Fact]
        public void SymbolLookupShowsTheConnectionsSymbolsAndReturnsTheOneSearchedFor()
        {
            var first = Connect("SymbolsLookupA", new SymbolsVendor(("AAPL", SymbolType.Equities, null), ("AMZN", SymbolType.Equities, null), ("ESZ6", SymbolType.Futures, "ES")));
            var second = Connect("SymbolsLookupB", new SymbolsVendor(("EURUSD", SymbolType.Forex, null)));
            try
            {
                IList<Symbol> picked = null;
                var parameters = new PluginParameters(SymbolsKey("쓮"), new Action<IList<Symbol>>(s => picked = s));
                var window = Open<SymbolsLookup>(parameters);
                var tree = TreeOf(window);
                // Each connection's symbols load in the background: connection > exchange > symbol type > symbols
                // (futures under their root).
                TreeNode Connection(Connection c) => tree.Nodes.ToList().SingleOrDefault(n => Equals(n.Tag, c.Id));
                WaitFor(() => Flatten(Connection(first)?.Nodes.ToList() ?? new List<TreeNode>()).Any(n => n.Text == "AMZN"));
                var types = Connection(first).Nodes.Single(n => n.Text == "Exchange").Nodes;
                Assert.Equal(new[] { "AAPL", "AMZN" }, types.Single(n => Equals(n.Tag, SymbolType.Equities)).Nodes.Select(n => n.Text));
                Assert.Equal("ES", types.Single(n => Equals(n.Tag, SymbolType.Futures)).Nodes.Single().Text);

                // The user types a search, clicks the symbol found and presses Enter: it is returned and the lookup closes.
                window.Browser.RaiseEvent(SymbolsKey("쒤"), SymbolsKey("쓖"), "amz");
                WaitFor(() => Connection(first) != null && Flatten(Connection(first).Nodes.ToList()).Any(n => n.Text == "AMZN")
                    && !Flatten(tree.Nodes.ToList()).Any(n => n.Text == "AAPL" || n.Text == "EURUSD"));
                Click(window, Flatten(tree.Nodes.ToList()).Single(n => n.Text == "AMZN"));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                Assert.Equal("AMZN", Assert.Single(picked).Name);
                Assert.True(window.IsClosed);

                // The pick heads the recent symbols of the next lookup.
                var next = Open<SymbolsLookup>(parameters);
                var recent = TreeOf(next).Nodes.FindByTagValue(SymbolsKey("쒷"));
                Assert.Same(picked[0], recent.Nodes.First().Tag);
                next.Close();
            }
            finally
            {
                first.Disconnect();
                second.Disconnect();
            }
        }

        [Fact]
        public void FuturesLookupReturnsThePickedRoot()
        {
            var connection = Connect("FuturesLookup", new SymbolsVendor(("ESZ6", SymbolType.Futures, "ES"), ("ESH7", SymbolType.Futures, "ES"), ("AAPL", SymbolType.Equities, null)));
            try
            {
                (string Root, string Exchange, string Connection) picked = default;
                var window = Open<FuturesLookup>(new PluginParameters(SymbolsKey("쓮"), new Action<string, string, string>((r, e, c) => picked = (r, e, c))));
                var tree = TreeOf(window);
                // Only futures roots are listed, one per root.
                WaitFor(() => Flatten(tree.Nodes.ToList()).Any(n => Equals(n.Tag, "ES")));
                Assert.DoesNotContain(Flatten(tree.Nodes.ToList()), n => n.Text == "AAPL");
                Click(window, Flatten(tree.Nodes.ToList()).Single(n => Equals(n.Tag, "ES")));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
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
                TreeNode Find(Func<TreeNode, bool> match) => Flatten(tree.Nodes.ToList()).FirstOrDefault(match);
                // The user opens the root, its contract and the contract's series: each loads its children when opened.
                WaitFor(() => Find(n => Equals(n.Tag, "ES")) != null);
                var root = Find(n => Equals(n.Tag, "ES"));
                tree.SetNodeCollapseState(root, false);
                WaitFor(() => root.Nodes.Any() && root.Nodes.All(n => !Equals(n.Tag, SymbolsKey("쓍"))));
                tree.SetNodeCollapseState(Find(n => Equals(n.Tag, "ESZ6")), false);
                WaitFor(() => Find(n => n.Text?.StartsWith("ES-Z6") == true) != null);
                tree.SetNodeCollapseState(Find(n => n.Text.StartsWith("ES-Z6")), false);
                WaitFor(() => Find(n => n.Text == "ESZ6 C6000" && n.Tag is Symbol && n.ParentNode?.Text.StartsWith("ES-Z6") == true) != null);

                Click(window, Find(n => n.Text == "ESZ6 C6000" && n.ParentNode?.Text.StartsWith("ES-Z6") == true));
                window.Plugin.OnKeyDown(new NativeKeyEventArgs(NativeKey.Enter));
                Assert.Equal("ESZ6 C6000", Assert.Single(picked).Name);
            }
            finally
            {
                connection.Disconnect();
            }
        }
    }
}
