/*
 * Tests the price-action scanner by driving its window through browser events and reading element
 * values and the results table. A vendor supplies two futures instruments. The instruments and a
 * pattern reach the screen through the Callback parameters of the open-plugin commands the screen
 * sends. Open builds the connection, the command capture and the window, and returns a close
 * action that each test must run. AddInstrumentsAndPattern must run before Run is clicked. The
 * last test calls the pivot price helpers directly with fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PriceActionPlugin;
using PriceActionPlugin.Patterns;
using PriceActionPlugin.PivotZones;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using Xunit;
using Screen = PriceActionPlugin.PriceActionPlugin;

namespace Program.Tests
{
    /// <summary>The price-action scanner (080): instruments and patterns given through the plug-ins it opens, the
    /// scan on a background task, its results table and its stop.</summary>
    public class PriceActionTests
    {
        /// <summary>
        /// One exchange and two futures symbols, PA1 and PA2, so a full scan of the connection's
        /// instruments yields exactly two rows.
        /// </summary>
        private sealed class ScannerVendor : Vendor
        {
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "EX", ExchangeName = "EX" } };

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new[] { "PA1", "PA2" }
                .Select(id => new MessageSymbol(id) { Name = id, ExchangeId = "EX", SymbolType = SymbolType.Futures }).ToList();
        }

        /// <summary>A pattern as the pattern setup gives it: it finds a hit of the given probability on every instrument,
        /// or, when it waits, runs until the scan is cancelled.</summary>
        private sealed class FoundPattern : AbstractPattern
        {
            /// <summary>
            /// When true, every CalculateProbability call keeps running until its token is
            /// cancelled, which gives the stop test a scan in progress.
            /// </summary>
            public bool Wait;

            public override PatternType PatternType => PatternType.PricePivotZone;

            /// <summary>
            /// Polls the token every 50 ms rather than blocking on it, so clearing Wait also ends
            /// the loop. After the loop a cancelled token throws, so a cancelled scan returns no
            /// result. An uncancelled call returns a breakout hit of probability 42 for the
            /// instrument.
            /// </summary>
            public override Task<PatternResult> CalculateProbability(Symbol instrument, CancellationToken token) => Task.Run(() =>
            {
                while (this.Wait && !token.IsCancellationRequested)
                    token.WaitHandle.WaitOne(50);
                token.ThrowIfCancellationRequested();
                return new PatternResult { Instrument = instrument, period = this.period, Probability = 42, ActionType = ActionType.Breakout, PatternType = this.PatternType };
            });
        }

        /// <summary>
        /// Registers a vendor and a connection under the given name, so each test uses its own, and
        /// records every open-plugin command sent. The list is read and written under its own lock.
        /// The returned action unsubscribes, closes the window and disconnects, in that order, and
        /// belongs in a finally block.
        /// </summary>
        private static (Connection, NativeWindow, Table, List<ApplicationCommandOpenPlugin>, Action) Open(string name)
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new ScannerVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            var opened = new List<ApplicationCommandOpenPlugin>();
            Action<ApplicationCommand> onCommand = c => { if (c is ApplicationCommandOpenPlugin open) lock (opened) opened.Add(open); };
            Application.Instance.CommandSent += onCommand;
            var window = PluginWindows.Open<Screen>();
            // Single throws unless the window renders exactly one table; the scan's hits are read
            // from that table.
            var table = window.RenderingControls.Select(c => c.Renderer).OfType<Table>().Single();
            return (connection, window, table, opened, () => { Application.Instance.CommandSent -= onCommand; window.Close(); connection.Disconnect(); });
        }

        /// <summary>The user adds the connection's instruments and a pattern, each through the plug-in the screen opens.</summary>
        private static void AddInstrumentsAndPattern(NativeWindow window, Connection connection, List<ApplicationCommandOpenPlugin> opened, AbstractPattern pattern)
        {
            // Each click makes the screen send an open-plugin command. The test plays the opened
            // plug-in by calling the Callback parameter that command carries: first with the
            // symbols of this test's connection only, then with the pattern.
            Assert.True(window.Browser.RaiseEvent("AddInstruments", "click"));
            lock (opened)
                opened.Single(c => c.Name == "HistorySymbolSelect").Parameters.GetValue<Action<IList<Symbol>>>("Callback")(Core.Instance.Symbols.Where(s => s.Connection == connection).ToList());
            Assert.True(window.Browser.RaiseEvent("AddPattern", "click"));
            lock (opened)
                opened.Single(c => c.Name == "PatternSetup").Parameters.GetValue<Action<AbstractPattern>>("Callback")(pattern);
        }

        [Fact]
        public void RunScansEveryInstrumentForThePatternAndListsTheHits()
        {
            var (connection, window, table, opened, close) = Open("PriceActionScan");
            try
            {
                AddInstrumentsAndPattern(window, connection, opened, new FoundPattern());
                Assert.Equal("2", window.Browser["Instruments"].Values["SetInnerHtml"]);
                Assert.Equal("False", window.Browser["Run"].Values["SetDisabled"]);

                // The scan runs in the background, so the test polls for up to five seconds until
                // Run is enabled again and both instruments have a row.
                Assert.True(window.Browser.RaiseEvent("Run", "click"));
                Assert.True(SpinWait.SpinUntil(() => window.Browser["Run"].Values["SetDisabled"] == "False" && table.RowsArray.Count == 2, TimeSpan.FromSeconds(5)));
                // Names are sorted before comparing, so the check does not depend on the order in
                // which the rows arrive.
                Assert.Equal(new[] { "PA1", "PA2" }, table.RowsArray.Select(r => ((PatternResult)r.item.DataObject).Instrument.Name).OrderBy(n => n));
                Assert.Equal("2", window.Browser["Patterns"].Values["SetInnerHtml"]);
                Assert.Equal("True", window.Browser["Stop"].Values["SetDisabled"]);

                // The row menu's trading item does nothing while no row is selected.
                table.ContextMenuItems.Single(i => i.Text.Contains(global::PriceActionPlugin.loc.CancelOrder)).Click();
                // The trading item was clicked with no row selected, so no command named after the
                // trading-panel prompt may have been sent.
                Assert.DoesNotContain(opened, c => c.Name == global::PriceActionPlugin.loc.PromtTradingPanel);
            }
            finally
            {
                close();
            }
        }

        [Fact]
        public void StopCancelsARunningScanOnlyOnYes()
        {
            var (connection, window, table, opened, close) = Open("PriceActionStop");
            // Wait keeps every pattern task running until cancellation, so Stop finds a scan that
            // is still running.
            var pattern = new FoundPattern { Wait = true };
            try
            {
                AddInstrumentsAndPattern(window, connection, opened, pattern);
                Assert.True(window.Browser.RaiseEvent("Run", "click"));
                Assert.Equal("False", window.Browser["Stop"].Values["SetDisabled"]);

                Assert.True(window.Browser.RaiseEvent("Stop", "click"));
                // Stop asks for confirmation in a message box. Answering No must leave the scan
                // running and Stop still enabled.
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.No);
                Assert.Equal("False", window.Browser["Stop"].Values["SetDisabled"]);
                Assert.True(window.Browser.RaiseEvent("Stop", "click"));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
                // Only Yes cancels. Stop turns disabled within five seconds, and no row is added
                // because cancelled pattern tasks throw before returning.
                Assert.True(SpinWait.SpinUntil(() => window.Browser["Stop"].Values["SetDisabled"] == "True", TimeSpan.FromSeconds(5)));
                Assert.Empty(table.RowsArray);
            }
            finally
            {
                // Cleared before closing, so any pattern task that did not see cancellation leaves
                // its loop.
                pattern.Wait = false;
                close();
            }
        }

        [Fact]
        public void APriceBeyondThePivotsAtrBandIsInsideOrOutsideAndWithinItUndefined()
        {
            // Worked numbers: a zone at 100 spanning 99 to 101, with an ATR of 2. Prices of 97.5
            // and 102.5 lie 2.5 from 100, beyond the band, and come out Inside below and Outside
            // above. A price of 101 lies 1 away, within the band, and is Undefined.
            var zone = new PivotZone { Price = 100, Top = 101, Bottom = 99 };
            Assert.Equal(Pivot.Inside, PriceCheckHelper.CheckTouchIntersectionBreakout(97.5, zone, 2));
            Assert.Equal(Pivot.Outside, PriceCheckHelper.CheckTouchIntersectionBreakout(102.5, zone, 2));
            Assert.Equal(Pivot.Undefined, PriceCheckHelper.CheckTouchIntersectionBreakout(101, zone, 2));
            // An ATR of NaN gives Undefined even for a price as far off as 110.
            Assert.Equal(Pivot.Undefined, PriceCheckHelper.CheckTouchRangeBreakout(110, zone, double.NaN));
            // A bar from 99.5 to 100.5 overlaps the 99 to 101 zone and touches it. A bar from 97
            // to 98 stays below the zone's bottom of 99 and does not.
            Assert.True(PriceCheckHelper.IsTouchedByBar(100.5, 99.5, zone));
            Assert.False(PriceCheckHelper.IsTouchedByBar(98, 97, zone));
        }
    }
}
