using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;
using Card = SyntheticsScreenPlugin.Controllers.SyntheticCardController;
using Screen = SyntheticsScreenPlugin.SyntheticsScreenPlugin;

namespace Program.Tests
{
    /// <summary>The synthetics screen (043): its cards, the legs they are made of and the synthetics in Core.</summary>
    public class SyntheticsTests
    {
        /// <summary>A broker with two symbols that it quotes.</summary>
        private sealed class LegsVendor : Vendor
        {
            public void Push(Message message) => this.PushMessage(message);

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new[] { "LEGA", "LEGB" }
                .Select(id => new MessageSymbol(id) { Name = id, SymbolType = SymbolType.Futures, VariableTickList = new List<VariableTick> { new VariableTick(0.01, 0.01) } })
                .ToList();
        }

        private static string S(string getter) => PlatformHost.DialogCommands.Resolve(typeof(Screen), "@" + getter);

        private static (Connection, LegsVendor, NativeWindow) Open(string name)
        {
            var vendor = new LegsVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => vendor);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            // The platform's general setting whether quantities are in lots (the leg rows' trade ratio step).
            Application.Instance.Settings.SetSettingValue(S("쒈"), true);
            return (connection, vendor, PluginWindows.Open<Screen>());
        }

        /// <summary>The user presses "create", picks a leg in the new card's first row and accepts it.</summary>
        private static Card CreateAndAccept(NativeWindow window, Connection connection, string legId, double coefficient)
        {
            var before = window.Browser.ViewControllers.OfType<Card>().ToList();
            Assert.True(window.Browser.RaiseEvent(S("쑻"), "click"));
            var card = window.Browser.ViewControllers.OfType<Card>().Except(before).Single();
            var leg = window.Browser.ViewControllers.OfType<SyntheticsScreenPlugin.SyntheticItemViewController>().Last();
            Assert.True(window.Browser.RaiseEvent(leg.ElementId + S("쒭") + "_value", "change", Core.Instance.Symbols.Single(s => s.Connection == connection && s.Id == legId).Id));
            leg.SyntheticItem.Coefficient = coefficient;
            Assert.True(window.Browser.RaiseEvent(card.ElementId + "_accept", "click"));
            return card;
        }

        [Fact]
        public void AcceptedCardAddsTheSyntheticToCoreAndShowsItsPriceFromTheLegsQuotes()
        {
            var (connection, vendor, window) = Open("SyntheticsLegs");
            try
            {
                var card = CreateAndAccept(window, connection, "LEGA", 2);
                var synthetic = card.Synthetic;
                Assert.Contains(synthetic, Core.Instance.Synthetics);
                Assert.Equal("LEGA", Assert.Single(synthetic.Items).Symbol.Id);

                // A quote of the leg prices the synthetic (a new card multiplies its legs: the leg squared) and the card
                // shows it.
                vendor.Push(new Quote("LEGA", 10, 1, 10.5, 1, DateTime.UtcNow));
                Assert.Equal((100.0, 110.25), (synthetic.Bid, synthetic.Ask));
                Assert.Equal("110.25", window.Browser[card.ElementId + "_ask"].Values.Values.First());

                // A new group name alone is a change: accept shows and applies it.
                Assert.True(window.Browser.RaiseEvent(card.ElementId + "_infoMessageNewState_value", "input", "Spreads"));
                Assert.True(window.Browser.ViewControllers.OfType<TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController>().Single(b => b.ElementId == card.ElementId + "_accept").Visible);
                Assert.True(window.Browser.RaiseEvent(card.ElementId + "_accept", "click"));
                Assert.Equal("Spreads", synthetic.Group?.GroupName);
            }
            finally
            {
                window.Close();
                foreach (var s in Core.Instance.Synthetics.Where(s => s.Items.Any(i => i.Symbol?.Connection == connection)).ToList())
                    Core.Instance.RemoveSynthetic(s);
                connection.Disconnect();
            }
        }

        [Fact]
        public void CardsMenuOpensAToolForTheSyntheticAndItsCancelRemovesItOnlyOnYes()
        {
            var (connection, vendor, window) = Open("SyntheticsMenu");
            var commands = new List<ApplicationCommand>();
            Action<ApplicationCommand> onCommand = c => { lock (commands) commands.Add(c); };
            Application.Instance.CommandSent += onCommand;
            try
            {
                var card = CreateAndAccept(window, connection, "LEGB", 1);

                // The card's right click shows the tools for the synthetic; the first asks the platform to open one for it.
                Assert.True(window.Browser.RaiseEvent(card.ElementId, "contextmenu"));
                window.ContextMenu.Items[0].Click();
                lock (commands)
                    Assert.Same(card.Synthetic, commands.OfType<ApplicationCommandOpenPlugin>().Single(c => c.Name == S("쓤")).Parameters.GetValue<Symbol>(S("쒛")));

                // Cancel on an accepted synthetic asks first: No keeps it, Yes removes it from Core.
                Assert.True(window.Browser.RaiseEvent(card.ElementId + "_cancel", "click"));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.No);
                Assert.Contains(card.Synthetic, Core.Instance.Synthetics);
                Assert.True(window.Browser.RaiseEvent(card.ElementId + "_cancel", "click"));
                Application.Instance.Notifications.Answer(Application.Instance.Notifications.MessageBoxes.Last(), MessageBoxResult.Yes);
                Assert.DoesNotContain(card.Synthetic, Core.Instance.Synthetics);
            }
            finally
            {
                Application.Instance.CommandSent -= onCommand;
                window.Close();
                connection.Disconnect();
            }
        }

        [Fact]
        public void ASecondCardWithTheSameNameIsWarnedAndAChainSyntheticAddsItsLegs()
        {
            var (connection, vendor, window) = Open("SyntheticsNames");
            try
            {
                Assert.True(window.Browser.RaiseEvent(S("쑻"), "click"));
                Assert.True(window.Browser.RaiseEvent(S("쑻"), "click"));
                var cards = window.Browser.ViewControllers.OfType<Card>().ToList();
                Assert.NotEqual(cards[0].Synthetic.Name, cards[1].Synthetic.Name);

                // Renaming the second card to the first one's name warns on it.
                Assert.True(window.Browser.RaiseEvent(cards[1].ElementId + "_legsContainer_value", "input", cards[0].Text));
                Assert.Equal(cards[0].Text, cards[1].Text);
                Assert.False(string.IsNullOrEmpty(cards[1].ErrorMessage));
                Assert.True(string.IsNullOrEmpty(cards[0].ErrorMessage));

                var legs = Core.Instance.Symbols.Where(s => s.Connection == connection).OrderBy(s => s.Id).ToList();
                var spread = new Synthetic("Spread", SyntheticPriceModifierType.Chain, new List<SyntheticItem>
                {
                    new SyntheticItem { Symbol = legs[0] }, new SyntheticItem { Symbol = legs[1], Coefficient = -1 },
                });
                vendor.Push(new Quote("LEGA", 9, 1, 10, 1, DateTime.UtcNow));
                vendor.Push(new Quote("LEGB", 4, 1, 5, 1, DateTime.UtcNow));
                // Bought leg minus sold leg: the bid sells the first at its bid and buys the second at its ask.
                Assert.Equal((9 - 5.0, 10 - 4.0), (spread.Bid, spread.Ask));
            }
            finally
            {
                window.Close();
                connection.Disconnect();
            }
        }
    }
}
