using System;
using System.Collections.Generic;
using System.Linq;
using OrderEntryPanel;
using PlatformHost;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using Xunit;

namespace Program.Tests
{
    /// <summary>The order entry's screens (037) opened as the platform opens them, on the 103 connection.</summary>
    public class OrderEntryTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public OrderEntryTests(SyteNoFixture fixture) => this.f = fixture;

        /// <summary>The module's own name of a parameter or setting (its Values).</summary>
        private static string Value(string name) => (string)typeof(ModifyPositionScreen).Assembly.GetType("OrderEntryPanel.Values").GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);

        private void Place(Side side, string orderTypeId, double quantity, double trigger = double.NaN)
        {
            var result = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters
            {
                Symbol = this.f.Symbol, Account = this.f.Account, Side = side, OrderTypeId = orderTypeId, Quantity = quantity, TriggerPrice = trigger,
            });
            Assert.Equal(TradingOperationResultStatus.Success, result.Status);
        }

        [Fact]
        public void ModifyPositionScreenShowsThePositionAndCloses()
        {
            Application.Instance.Settings.SetSettingValue(Value("DisplayQuantityInLots"), false);
            Place(Side.Buy, OrderType.Market, 2);
            SyteNoFixture.WaitFor(() => Core.Instance.Positions.Any(p => p.Symbol == this.f.Symbol && p.Quantity == 2));
            var position = Core.Instance.Positions.Single(p => p.Symbol == this.f.Symbol);

            var window = NativeWindow.Open(Application.Instance.FindPlugin(Application.Instance.RegisterPlugin(typeof(ModifyPositionScreen))),
                new PluginParameters { [Value("PositionParamKey")] = position });
            window.Pump();
            // The info rows show the position as its screen opens (rows in the view's order).
            HtmlElementState Row(string label) => window.Browser[window.Browser.Elements.Single(e => e.Key.EndsWith("_label") && e.Value.Values.GetValueOrDefault("InnerHtml") == label).Key.Replace("_label", "_value")];
            Assert.Equal(new[] { "DEMO-7", position.Id, "ESZ6", "buy", "2" },
                new[] { "Account:", "Order Id:", "Symbol:", "Side:", "Position:" }.Select(l => Row(l).Values["InnerHtml"]));
            Assert.Contains("blue", Row("Side:").Classes);
            Assert.True(window.Browser.RaiseEvent("cancelButton", "click"));
            Assert.True(window.IsClosed);
        }
    }
}
