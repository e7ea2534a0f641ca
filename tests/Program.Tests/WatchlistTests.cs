/*
 * Drives the screener watchlist panel against a shared fixture's connection, exchange, account and
 * symbol. Quotes are pushed through the exchange until the rows show them. A market order is
 * placed and closed to check the position column, which refreshes on the timer. Host input goes in
 * through Populate to append or reset symbols and to add operand columns, and selection and
 * row-button clicks come back out through EventRaised. Each test opens its own window with the
 * fixture's symbol and closes it at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;
using WatchlistPanel.ScreenerWatchlist;
using Xunit;
using static Program.Tests.PluginWindows;

namespace Program.Tests
{
    /// <summary>089: the screener watchlist on the 103 connection's symbols: rows that follow the live quotes, the host's
    /// symbols and operand columns, and the row selection and row buttons handed to the host.</summary>
    public class WatchlistTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// Created once for the class by IClassFixture, so its positions and quotes carry over from
        /// test to test; the position test closes what it opens.
        /// </summary>
        private readonly SyteNoFixture f;

        public WatchlistTests(SyteNoFixture f) => this.f = f;

        /// <summary>
        /// Looked up by id on the fixture's connection each time it is read.
        /// </summary>
        private Symbol Xx => Core.Instance.GetSymbol(new GetSymbolRequestParameters { ConnectionId = this.f.Connection.Id, SymbolId = "CON.XX.Z26" });

        private static object[] Column(ScreenerWatchlistPanel panel, int column)
        {
            // Copies one column's values while holding the rows array's monitor, so the snapshot
            // is taken under the same lock as any other code that locks that array.
            lock (panel.Table.RowsArray)
                return panel.Table.RowsArray.Select(r => r.Cells[column].Value).ToArray();
        }

        [Fact]
        public void RowsFollowTheConnectionsQuotes()
        {
            var window = Open<ScreenerWatchlistPanel>(new PluginParameters().Add("Symbols", new List<Symbol> { this.f.Symbol }));
            var panel = (ScreenerWatchlistPanel)window.Plugin;
            // Column 0 shows the symbol's name.
            Assert.Equal(new object[] { SyteNoFixture.Es }, Column(panel, 0));

            // The connection may join the symbol's prints after the first one: the exchange prints again until the row shows it.
            bool shown() => Equals(Column(panel, 9)[0], 101d) && Equals(Column(panel, 11)[0], 101.5) && Equals(Column(panel, 6)[0], 101.25);
            // Each failed check republishes the quote, so a print sent before the connection
            // joined cannot leave the wait stuck; columns 9, 11 and 6 must show bid 101, ask 101.5
            // and last 101.25.
            SyteNoFixture.WaitFor(() =>
            {
                if (!shown())
                    this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 101, Ask = 101.5, Last = 101.25, LastSize = 3 });
                return shown();
            });
            var row = panel.Table.RowsArray[0];
            Assert.Equal("101.00", row.Cells[9].FormattedValue);
            // Column 13 is ask minus bid: 101.5 − 101 = 0.5.
            Assert.Equal(0.5, (double)row.Cells[13].Value, 6);
            window.Close();
        }

        [Fact]
        public void RowShowsTheSymbolsPositionAndItsProfitOnTheTimer()
        {
            var window = Open<ScreenerWatchlistPanel>(new PluginParameters().Add("Symbols", new List<Symbol> { this.f.Symbol }));
            var panel = (ScreenerWatchlistPanel)window.Plugin;
            Position Held() => Core.Instance.Positions.SingleOrDefault(p => p.Symbol == this.f.Symbol);
            // A bid is in place so the market sell has a price to fill against.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100, Ask = 100.25 });
            Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
            {
                Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Sell, Quantity = 2, OrderTypeId = OrderType.Market,
            }).Status);
            // The platform's position reports quantity 2 here, while the row shows the short as
            // −2.
            SyteNoFixture.WaitFor(() => Held()?.Quantity == 2);

            // A short position is negative, with its profit beside it.
            panel.OnAsyncTimer();
            Assert.Equal(-2d, Column(panel, 37)[0]);
            Assert.NotEqual(string.Empty, panel.Table.RowsArray[0].Cells[38].FormattedValue);

            Assert.Equal(TradingOperationResultStatus.Success, Held().Close().Status);
            SyteNoFixture.WaitFor(() => Held() == null);
            panel.OnAsyncTimer();
            // Once the position is gone, the cell holds NaN rather than zero.
            Assert.True(double.IsNaN((double)Column(panel, 37)[0]));
            window.Close();
        }

        [Fact]
        public void ScreenerTakesItsHostsSymbolsAndColumnsAndRelaysSelectionAndButtons()
        {
            var window = Open<ScreenerWatchlistPanel>(new PluginParameters().Add("Symbols", new List<Symbol> { this.f.Symbol }));
            var panel = (ScreenerWatchlistPanel)window.Plugin;
            var events = new List<(string Name, object[] Arguments)>();
            panel.EventRaised += (_, name, argument) => events.Add((name, (object[])argument));

            // Symbols are appended; a reset first empties the list.
            panel.Populate(new PluginParameters().Add("Symbols", new List<Symbol> { this.Xx }));
            // Without ResetItems, Symbols adds rows after the existing ones.
            Assert.Equal(new object[] { SyteNoFixture.Es, "XXZ6" }, Column(panel, 0));
            panel.Populate(new PluginParameters().Add("ResetItems", true).Add("Symbols", new List<Symbol> { this.Xx }));
            Assert.Equal(new object[] { "XXZ6" }, Column(panel, 0));

            // The host's operand values become columns (one per operand with data), replaced on the next results.
            int own = panel.Table.columns.Count;
            // Only RSI has data, so ATR gets no column; the second round replaces 30.5 with 40 in
            // the same column rather than adding one.
            foreach (double rsi in new[] { 30.5, 40 })
                panel.Populate(new PluginParameters()
                    .Add("OperandNames", new[] { "RSI", "ATR" })
                    .Add("Data", new Dictionary<string, IDictionary<string, object>> { [this.Xx.Id] = new Dictionary<string, object> { ["RSI"] = rsi } }));
            Assert.Equal(own + 1, panel.Table.columns.Count);
            Assert.Equal("RSI", panel.Table.columns[own].HeaderText);
            Assert.Equal(new object[] { 40d }, Column(panel, own));
            Assert.Equal("40", panel.Table.RowsArray[0].Cells[own].FormattedValue);

            // The selected row's symbol and a row button's click go to the host.
            panel.Table.SelectRow(panel.Table.RowsArray[0]);
            // Selecting the row raises exactly one event, carrying the row's symbol as its only
            // argument.
            Assert.Equal("RowSelected", events.Single().Name);
            Assert.Same(this.Xx, events.Single().Arguments.Single());
            // Returns true when the cell's button is clicked; the resulting event names the action
            // and passes PluginParameters holding the row's symbol.
            Assert.True(panel.Table.ClickCellButton(panel.Table.RowsArray[0], WatchlistTableItem.COLUMN_AddTrendLine));
            var (name, arguments) = events.Last();
            Assert.Equal("RecalculateRequest", name);
            Assert.Equal("AddTrendLine", arguments[0]);
            Assert.Same(this.Xx, ((PluginParameters)arguments[1])["Symbol"]);
            window.Close();
        }
    }
}
