/*
 * Runs the Bollinger band strategy, created from its module by name with text inputs, against a
 * test connection whose symbol history holds only closes at 100. Each test starts the strategy,
 * pushes a quote away from 100 through the fake exchange, waits for the symbol to see that print,
 * then sends it again in the next one-second bar. It checks the market position that follows and
 * always stops the strategy in finally. The buy test shares the class fixture, and the sell test
 * opens its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PlatformHost;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using Xunit;

namespace Program.Tests
{
    /// <summary>The 103 connection with forty one-second bars closing at 100, the last two seconds ago.</summary>
    public sealed class StrategyFixture : SyteNoFixture
    {
        /// <summary>
        /// Forty closes all at 100 give a history with no spread, which the buy and sell tests'
        /// prints at 105 and 95 move away from.
        /// </summary>
        public StrategyFixture() : base(1, 2, Enumerable.Repeat(100.0, 40).ToArray())
        {
        }
    }

    /// <summary>The Bollinger band strategy (126) run as the start runs it, on the 103 connection.</summary>
    public class StrategyTests : IClassFixture<StrategyFixture>
    {
        private readonly StrategyFixture f;

        public StrategyTests(StrategyFixture fixture) => this.f = fixture;

        private Strategy Create(Dictionary<string, string> inputs)
        {
            // A fresh registry with only the strategy's assembly; the strategy is then looked up
            // by its registered name, "BolingerBandStrategy".
            var registry = new ModuleRegistry();
            registry.Register(typeof(StrategySimpleMovingAverageCross.BolingerBandStrategy).Assembly);
            return ConnectionCommands.CreateStrategy(registry, "BolingerBandStrategy", inputs, this.f.Connection);
        }

        [Fact]
        public void ACloseAboveTheUpperBandBuysAtMarket()
        {
            // "Start Time" and "Stop Time" cover the whole day, so the strategy's trading hours
            // don't block an entry whatever time the test runs.
            var strategy = this.Create(new()
            {
                ["Symbol"] = SyteNoFixture.Es,
                ["Account"] = "DEMO-7",
                ["Period"] = nameof(Period.SECOND1),
                ["Start Time"] = "00:00:00",
                ["Stop Time"] = "23:59:59.999",
            });
            strategy.Run();
            try
            {
                Assert.Equal(StrategyState.Working, strategy.State);
                // A print at 105 makes a new bar; once the next second's bar begins, that bar is the previous one
                // and closes above the upper band of the closes at 100.
                int prints = 0;
                // The handler runs on another thread, so the count is raised with Interlocked.
                SymbolLastHandler onLast = (s, l) => Interlocked.Increment(ref prints);
                this.f.Symbol.NewLast += onLast;
                // The quote is sent again on each poll until the symbol has received a last print,
                // so the 105 bar exists before the wait below.
                SyteNoFixture.WaitFor(() =>
                {
                    this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 104.75, Ask = 105, Last = 105 });
                    return prints > 0;
                });
                this.f.Symbol.NewLast -= onLast;
                // Waits past one second so that the next print falls in a new one-second bar and
                // the 105 bar becomes the previous, closed one.
                Thread.Sleep(1100);
                this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 104.75, Ask = 105, Last = 105 });
                SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Side == Side.Buy && p.Quantity == 1));
                // The strategy's metrics report "waitDayTpReset" as false after the entry.
                Assert.Contains(strategy.GetMetrics(), m => m.Name == "waitDayTpReset" && false.Equals(m.Value));
            }
            finally
            {
                strategy.Stop();
            }
            Assert.Equal(StrategyState.Stopped, strategy.State);
        }

        [Fact]
        public void ACloseBelowTheLowerBandSellsAtMarketWithoutAnEarlierBuy()
        {
            // Its own connection, so the position that the buy test leaves open does not hold this entry back.
            using var f = new StrategyFixture();
            var registry = new ModuleRegistry();
            registry.Register(typeof(StrategySimpleMovingAverageCross.BolingerBandStrategy).Assembly);
            var strategy = ConnectionCommands.CreateStrategy(registry, "BolingerBandStrategy", new Dictionary<string, string>
            {
                ["Symbol"] = SyteNoFixture.Es,
                ["Account"] = "DEMO-7",
                ["Period"] = nameof(Period.SECOND1),
                ["Start Time"] = "00:00:00",
                ["Stop Time"] = "23:59:59.999",
            }, f.Connection);
            strategy.Run();
            try
            {
                int prints = 0;
                SymbolLastHandler onLast = (s, l) => Interlocked.Increment(ref prints);
                f.Symbol.NewLast += onLast;
                SyteNoFixture.WaitFor(() =>
                {
                    f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 95, Ask = 95.25, Last = 95 });
                    return prints > 0;
                });
                f.Symbol.NewLast -= onLast;
                Thread.Sleep(1100);
                f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 95, Ask = 95.25, Last = 95 });
                // A one-lot short opens with no buy before it on this connection.
                SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == f.Symbol && p.Side == Side.Sell && p.Quantity == 1));
            }
            finally
            {
                strategy.Stop();
            }
        }

        [Fact]
        public void WithoutItsAccountItLogsAnErrorAndItsStopThrowsNothing()
        {
            // No "Account" input is given, which is the case this test covers.
            var strategy = this.Create(new() { ["Symbol"] = SyteNoFixture.Es, ["Period"] = nameof(Period.SECOND1) });
            strategy.Run();
            // Run logs its error at once, without any wait.
            Assert.Contains(strategy.GetLogs(), l => l.Level == StrategyLoggingLevel.Error);
            // Its stop skips the bars that it never loaded.
            strategy.Stop();
            // Stop must not log a null reference exception, even though no bars were ever loaded.
            Assert.DoesNotContain(strategy.GetLogs(), l => l.Message.Contains(nameof(System.NullReferenceException)));
            Assert.Equal(StrategyState.Stopped, strategy.State);
        }
    }
}
