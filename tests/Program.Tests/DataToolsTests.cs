using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using RolloverScreen = global::FuturesRolloverScreen.FuturesRolloverScreen;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>
    /// The data tools and containers (issue 23): the futures rollover screen (011), opened from its GetInfo() as the
    /// platform opens it, over panels that the platform opened in its workspace.
    /// </summary>
    public class DataToolsTests
    {
        private static string S(string getter) => PlatformHost.DialogCommands.Resolve(typeof(RolloverScreen), "@" + getter);

        private static void Click(NativeWindow window, string elementId) => Assert.True(window.Browser.RaiseEvent(elementId, "click"), elementId);

        /// <summary>Connects a vendor whose futures of root "ES" expire on the dates given; returns its connection.</summary>
        private static Connection Futures(params (string Name, DateTime Expiration)[] contracts)
        {
            string vendorName = "rollover " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = vendorName }, () => new FuturesVendor(contracts));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = vendorName, VendorName = vendorName });
            Assert.True(connection.Connect().Success);
            return connection;
        }

        private static Symbol Find(Connection connection, string name) => Core.Instance.Symbols.First(s => s.Connection == connection && s.Name == name);

        private sealed class FuturesVendor : Vendor
        {
            private readonly (string Name, DateTime Expiration)[] contracts;

            public FuturesVendor((string Name, DateTime Expiration)[] contracts) => this.contracts = contracts;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.contracts
                .Select(c => new MessageSymbol(c.Name) { Name = c.Name, Root = "ES", SymbolType = SymbolType.Futures, ExpirationDate = c.Expiration }).ToList();
        }

        /// <summary>A panel showing a symbol, as any panel of a workspace (it rolls over through the platform's Plugin.Rollover).</summary>
        private sealed class SymbolPanel : Plugin
        {
            public static PluginInfo GetInfo() => new PluginInfo { Name = "rollover test panel" };
        }

        /// <summary>Opens a panel through the platform (so that it is in its workspace) on the symbol.</summary>
        private static Plugin OpenPanel(Symbol symbol)
        {
            Application.Instance.RegisterPlugin(typeof(SymbolPanel));
            Plugin panel = null;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin { Name = "rollover test panel", CommandCallback = p => panel = (Plugin)p });
            panel.CurrentSymbol = symbol;
            return panel;
        }

        /// <summary>Opens the screen and checks the connection in its connections menu.</summary>
        private static NativeWindow OpenRollover(Connection connection)
        {
            var window = Open<RolloverScreen>();
            Assert.Equal(S("NoSelectedConnectionsError"), window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.LabelViewController>().First(c => c.ElementId == "error").Text);
            Click(window, "selectedConnections");
            window.ContextMenu.Items.Single(i => i.Tag == connection).Click();
            return window;
        }

        [Fact]
        public void FuturesRolloverRollsTheWorkspacePanelsOfTheSelectedConnectionToTheNextContract()
        {
            var connection = Futures(("ESZ6", new DateTime(2026, 12, 18)), ("ESH7", new DateTime(2027, 3, 19)), ("ESM7", new DateTime(2027, 6, 18)));
            var panel = OpenPanel(Find(connection, "ESZ6"));
            var window = OpenRollover(connection);

            // "All to next contract" (the fourth method), then Rollover: the panel takes the next contract by expiration.
            Assert.True(window.Browser.RaiseEvent("rolloverMethod_value", "change", "3"));
            var shown = Application.Instance.Notifications.MessageBoxes;
            Click(window, "command");
            Assert.Equal("ESH7", panel.CurrentSymbol.Name);
            Assert.Contains($"{S("RolloverResultTitle")}{S("ResultSeparator")}1 {S("SymbolsRolledMessage")}",
                Application.Instance.Notifications.MessageBoxes.Except(shown).Select(b => b.Message));
        }

        [Fact]
        public void FuturesRolloverTakesOnlyTheSymbolsTheMethodAllowsAndRollsBackwardWhenAsked()
        {
            var now = Core.Instance.TimeUtils.DateTimeUtcNow;
            var connection = Futures(("ESZ6", now.AddDays(10)), ("ESH7", now.AddDays(100)), ("ESU6", now.AddDays(-80)));
            var panel = OpenPanel(Find(connection, "ESZ6"));
            var window = OpenRollover(connection);

            // Expiring within 3 days (the default): ESZ6 expires in 10, so it stays.
            Assert.True(window.Browser.RaiseEvent("rolloverMethod_value", "change", "2"));
            Click(window, "command");
            Assert.Equal("ESZ6", panel.CurrentSymbol.Name);

            // Within 30 days, backward: the latest contract that expired before it.
            Assert.True(window.Browser.RaiseEvent("daysTillExpiration_value", "change", "30"));
            Assert.True(window.Browser.RaiseEvent("direction_value", "change", "1"));
            Click(window, "command");
            Assert.Equal("ESU6", panel.CurrentSymbol.Name);

            // Cancel closes the screen.
            Click(window, "cancelCommand");
            Assert.True(window.IsClosed);
        }
    }
}
