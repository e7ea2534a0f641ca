/*
 * Each test builds an order placing strategy by name from a registry that holds the
 * OrdersGridPlacingStrategy assembly and places one buy request on the fixture's symbol and
 * account. It then waits for the strategy to complete and checks the strategy's state, its logs
 * and the orders on the fixture's connection. Tests that leave orders behind cancel them and wait
 * until none remain, because WorkingOrders reads the process-wide Core.Instance order list.
 */
using System.Collections.Generic;
using System.Linq;
using PlatformHost;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using Xunit;

namespace Program.Tests
{
    /// <summary>Order placing strategies on the 103 connection, created and set as the start does.</summary>
    public class PlacingStrategyTests : IClassFixture<SyteNoFixture>
    {
        /// <summary>
        /// Through IClassFixture, one instance is shared by every test in the class; it supplies
        /// the symbol, account, connection and exchange the tests use.
        /// </summary>
        private readonly SyteNoFixture f;

        public PlacingStrategyTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>
        /// Builds a new registry on every call, so each strategy is created from its own registry.
        /// </summary>
        private static ModuleRegistry Registry()
        {
            var registry = new ModuleRegistry();
            registry.Register(typeof(OrdersGridPlacingStrategy.OrdersGridPlacingStrategy).Assembly);
            return registry;
        }

        /// <summary>
        /// Settings are passed as strings keyed by setting name, and the side is always Buy. The
        /// call fails the test if Completion has not finished within 10 seconds, and it returns the
        /// strategy so callers can read its State and logs.
        /// </summary>
        private OrderPlacingStrategy PlaceWith(string name, Dictionary<string, string> settings, string orderTypeId, double quantity, double price)
        {
            var strategy = ConnectionCommands.CreatePlacingStrategy(Registry(), name, settings);
            strategy.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, OrderTypeId = orderTypeId, Quantity = quantity, Price = price });
            Assert.True(strategy.Completion.Wait(10000));
            return strategy;
        }

        /// <summary>
        /// Only orders on the fixture's connection count, so orders on other connections in
        /// Core.Instance are ignored.
        /// </summary>
        private Order[] WorkingOrders() => Core.Instance.Orders.Where(o => o.Connection == this.f.Connection).ToArray();

        [Fact]
        public void OrdersGridPlacesItsLevelsAndAStopLossBeyondTheLast()
        {
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100, Ask = 100.25 });
            // The 6 lots are spread over 3 levels, so each buy order is asserted to carry 2.
            // Levels step down from the price in 0.25 gaps: 99, 98.75 and 98.5.
            var strategy = this.PlaceWith("OrdersGridPlacingStrategy", new() { ["ordersCount"] = "3", ["isStopLossEnabled"] = "True", ["stopLossOffset"] = "4" }, OrderType.Limit, 6, 99);

            Assert.Equal(OrderPlacingStrategyState.Finished, strategy.State);
            SyteNoFixture.WaitFor(() => this.WorkingOrders().Length == 4);
            var orders = this.WorkingOrders();
            Assert.Equal(new[] { 98.5, 98.75, 99 }, orders.Where(o => o.Side == Side.Buy).Select(o => o.Price).OrderBy(p => p));
            Assert.All(orders.Where(o => o.Side == Side.Buy), o => Assert.Equal(2, o.TotalQuantity));
            var stopLoss = orders.Single(o => o.Side == Side.Sell);
            // The trigger is 1.0 below the lowest level of 98.5, which is four of the 0.25 gaps
            // between levels, and the stop covers the full 6.
            Assert.Equal(97.5, stopLoss.TriggerPrice);
            Assert.Equal(6, stopLoss.TotalQuantity);
            foreach (var order in orders)
                order.Cancel();
            SyteNoFixture.WaitFor(() => this.WorkingOrders().Length == 0);
        }

        [Fact]
        public void OrdersGridRefusesMarketOrdersAndQuantitiesItCannotSpread()
        {
            // A market request carries no price (NaN here), and the strategy is expected to end
            // Failed.
            var market = this.PlaceWith("OrdersGridPlacingStrategy", new() { ["ordersCount"] = "3" }, OrderType.Market, 6, double.NaN);
            Assert.Equal(OrderPlacingStrategyState.Failed, market.State);
            // Three lots cannot be spread over five orders with this distribution, so the strategy
            // fails and logs at Error level.
            var tooSmall = this.PlaceWith("OrdersGridPlacingStrategy", new() { ["ordersCount"] = "5", ["quantityDistribution"] = "1" }, OrderType.Limit, 3, 99);
            Assert.Equal(OrderPlacingStrategyState.Failed, tooSmall.State);
            Assert.Contains(tooSmall.GetLogs(), l => l.Level == StrategyLoggingLevel.Error);
            // Neither refusal may leave an order working.
            Assert.Empty(this.WorkingOrders());
        }

        [Fact]
        public void OrdersGridPyramidPutsTheLargerQuantitiesFurtherAndKeepsTheTotal()
        {
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100, Ask = 100.25 });
            // With 12 lots, 3 levels and a slope of 2, the test checks only that the total is kept
            // and that the order nearest the price is smaller than the furthest.
            this.PlaceWith("OrdersGridPlacingStrategy", new() { ["ordersCount"] = "3", ["quantityDistribution"] = "1", ["pyramidSlope"] = "2" }, OrderType.Limit, 12, 99);
            SyteNoFixture.WaitFor(() => this.WorkingOrders().Length == 3);
            var byPrice = this.WorkingOrders().OrderByDescending(o => o.Price).Select(o => o.TotalQuantity).ToArray();
            Assert.Equal(12, byPrice.Sum());
            Assert.True(byPrice[0] < byPrice[2]);
            foreach (var order in this.WorkingOrders())
                order.Cancel();
            SyteNoFixture.WaitFor(() => this.WorkingOrders().Length == 0);
        }
    }
}
