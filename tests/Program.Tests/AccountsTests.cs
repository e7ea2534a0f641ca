using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using CurrencyExposure = global::CurrencyExposurePanel.CurrencyExposurePanel;

namespace Program.Tests
{
    /// <summary>
    /// The account panels (issue 16), each opened from its GetInfo() in a stand-in window, on the 103 connection against
    /// its stand-in server.
    /// </summary>
    public class AccountsTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public AccountsTests(SyteNoFixture fixture) => this.f = fixture;

        private Position[] Positions() => Core.Instance.Positions.Where(p => p.Connection == this.f.Connection).ToArray();

        private void Buy(double quantity)
        {
            int count = this.Positions().Length;
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, Quantity = quantity, OrderTypeId = OrderType.Market });
            SyteNoFixture.WaitFor(() => this.Positions().Sum(p => p.Quantity) > 0 && this.Positions().Length >= System.Math.Max(count, 1));
        }

        [Fact]
        public void CurrencyExposureShowsTheAccountsPositionsPerCurrencyAndDropsAClosedOne()
        {
            this.Buy(2);
            var window = NativeWindow.Open(typeof(CurrencyExposure));
            window.Plugin.CurrentAccount = this.f.Account;
            // The totals are recalculated on the platform's timer.
            window.Plugin.OnAsyncTimer();

            var row = Assert.Single(window.Plugin.Table().RowsArray);
            Assert.Equal(this.f.Symbol.QuotingCurrency, row.Cells[0].Value);
            // Buying the symbol pays its quoting currency: the amount is the quantity at the open price, negative.
            var position = this.Positions().Single();
            Assert.Equal(-position.Quantity * position.OpenPrice, (double)row.Cells[1].Value);

            position.Close();
            SyteNoFixture.WaitFor(() => window.Plugin.Table().RowsArray.Count == 0);
            window.Close();
        }
    }

    internal static class PanelExtensions
    {
        public static TradingPlatform.PresentationLayer.Renderers.Table.Table Table(this Plugin plugin) => ((ITablePlugin)plugin).Table;
    }
}
