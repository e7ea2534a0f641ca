using System;
using System.Collections.Generic;
using System.Drawing;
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

        /// <summary>The user clicks the node's text (the tree lays its nodes out when it draws).</summary>
        private static void Click(NativeWindow window, TreeNode node)
        {
            var control = window.RenderingControls.Single(c => c.Renderer is Tree);
            control.GetImage();
            var point = new Point(node.TextRectangle.X + 2, node.TextRectangle.Y + node.TextRectangle.Height / 2);
            control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));
            control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, point.X, point.Y, 0));
        }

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
    }
}
