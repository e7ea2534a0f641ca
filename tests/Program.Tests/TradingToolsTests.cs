/*
 * Tests chart trading tools. One test checks that the OCO order line style's settings round-trip.
 * The others check that a chart drawn over a test broker's account shows its working order and
 * position as tools, which answer presses and drags with cancel and modify requests.
 * TradingToolsBroker answers those requests by pushing messages back, so each test checks the
 * order's state in Core after the gesture. OnChartWithTools builds and draws the chart, then hands
 * the test the renderer, a factory of left-button mouse events in the main window, the screen y of
 * the order's price and a redraw callback. Several checks read private fields by name through
 * reflection, so those names must stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Xunit;

namespace Program.Tests
{
    /// <summary>042's chart trading tools.</summary>
    public class TradingToolsTests
    {
        [Fact]
        public void OrderLineStyleTakesBackTheOcoVisibilityAndDragByLineChosenInItsSettings()
        {
            // The style type is found in the assembly by its full name; if it is absent, type is
            // null and CreateInstance throws.
            var type = typeof(TradingToolBaseStyle).Assembly.GetType("TradingPlatform.PresentationLayer.Plugins.LinesPro.OCOOrderLineStyle");
            // Constructed with "Order"; the OCO selector's setting name below begins with that
            // same text.
            var style = (TradingToolBaseStyle)System.Activator.CreateInstance(type, "Order");
            var settings = style.Settings;
            // This boolean item starts false. After it is set to true and the settings are written
            // back, MovedByLine reads true.
            Assert.False((bool)settings.GetItemByName("쓺쓁").Value);
            var oco = (SettingItemSelectorLocalized)settings.GetItemByName("Order쒌쒒");
            // The OCO selector offers three choices; the one picked below is found by comparing
            // item values as ints with Hidden.
            Assert.Equal(3, oco.Items.Count);

            settings.GetItemByName("쓺쓁").Value = true;
            oco.Value = oco.Items.First(i => (int)i.Value == (int)TradingToolBaseStyleElementVisibility.Hidden);
            // Assigning the collection back is the step whose effect the two reflected property
            // reads check.
            style.Settings = settings;

            Assert.True((bool)type.GetProperty("MovedByLine").GetValue(style));
            Assert.Equal(TradingToolBaseStyleElementVisibility.Hidden, type.GetProperty("OCOVisibility").GetValue(style));
        }

        /// <summary>A broker with one symbol of one-minute bars at 100, one account, a working limit order at 98 and a long
        /// position opened at 100; it modifies working orders (price, stop loss) as asked.</summary>
        private sealed class TradingToolsBroker : Vendor
        {
            /// <summary>
            /// The one order that both GetPendingOrders and ModifyOrder use, so a modify changes
            /// and re-pushes the same object.
            /// </summary>
            private readonly MessageOpenOrder limit = new MessageOpenOrder("TT")
            {
                OrderId = "L1", AccountId = "A1", Status = OrderStatus.Opened, OrderTypeId = OrderType.Limit, TimeInForce = TimeInForce.GTC, Side = Side.Buy, TotalQuantity = 1, Price = 98,
            };

            /// <summary>
            /// Tick size 0.25, so the test prices 97 and 98 fall exactly on ticks.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("TT") { Name = "TT", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1, HistoryType = HistoryType.Last },
            };

            public override IList<MessageAccount> GetAccounts(CancellationToken token) => new List<MessageAccount> { new MessageAccount { AccountId = "A1", AccountName = "A1", AssetId = "USD", Balance = 1000 } };

            public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType> { new LimitOrderType(TimeInForce.GTC) };

            public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token) => new List<MessageOpenOrder> { this.limit };

            public override IList<MessageOpenPosition> GetPositions(CancellationToken token) => new List<MessageOpenPosition>
            {
                new MessageOpenPosition("TT") { PositionId = "P1", AccountId = "A1", Side = Side.Buy, Quantity = 1, OpenPrice = 100 },
            };

            /// <summary>
            /// Every bar gets the same values whatever its time, keeping prices around 100 inside
            /// the 96 to 102 range set later.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters request) => MinuteBars.Over(request, _ => (100, 100.5, 99.5, 100, 1));

            public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
            {
                // Cancel answers by pushing a close message for the order id, then reports
                // success; the tests poll Core until the order is gone.
                this.PushMessage(new MessageCloseOrder { OrderId = parameters.Order.Id });
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.Order.Id);
            }

            public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
            {
                // Takes price and stop loss from the request. A null stop loss clears the list,
                // and the whole order is then pushed back as an update.
                this.limit.Price = parameters.Price;
                this.limit.StopLossItems = parameters.StopLoss == null ? new List<SlTpHolder>() : new List<SlTpHolder> { parameters.StopLoss };
                this.PushMessage(this.limit);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, parameters.OrderId);
            }
        }

        /// <summary>A chart of the broker's symbol and account with its trading tools, drawn in the main window (prices 96
        /// to 102 over 400 px); the test gets the renderer, a mouse event at a place, the order's row and draws again.</summary>
        private static void OnChartWithTools(Action<ChartTradingToolsRenderer, Func<int, int, ChartMouseNativeEventArgs>, int, Action> test)
        {
            // A new GUID gives each call its own vendor name, so registering never meets a name
            // already in use.
            string name = "trading tools " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new TradingToolsBroker());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            try
            {
                var chart = new Chart();
                chart.Model.Account = Core.Instance.Accounts.First(a => a.Connection == connection);
                chart.Model.Symbol = Core.Instance.Symbols.First(s => s.Connection == connection);
                chart.RefreshChart();
                var renderer = chart.TerceraChartTradingToolsRenderer;
                var window = chart.MainWindow;
                // A fixed range of 96 to 102 makes price-to-screen conversions repeatable; over
                // 400 px, each price unit spans about 67 px.
                window.MaxPrice = 102;
                window.MinPrice = 96;
                var draw = new ChartRendererDrawingAdvancedParams { EvnorixChart = chart, MainPriceRenderer = new ChartMainPriceRenderer { Series = chart.MainCashItemSeries } };
                draw.Tag[ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType] = ChartToolRendererDrawingType.Foreground;
                void Draw()
                {
                    // Draws into a throwaway bitmap the size of the window, so the tools lay out
                    // their plates and hit areas as if painted.
                    using (var bitmap = new Bitmap(window.Width, window.Height))
                    using (var graphics = Graphics.FromImage(bitmap))
                        renderer.Draw(graphics, window, chart.windowsContainer, draw);
                }
                // The first draw runs before the test, so hit testing has laid-out plates to work
                // on.
                Draw();
                // Every event is a left-button event in the main window. The third argument is the
                // screen y of the limit order's price, 98.
                test(renderer, (x, y) => new ChartMouseNativeEventArgs { Location = new Point(x, y), Button = NativeMouseButtons.Left, Window = window },
                    (int)window.PointsConverter.GetScreenY(98), Draw);
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void AChartPanelPaintsThePlatesOfTheAccountItIsHandedAndAPressOnAnOrdersCloseGlyphCancelsIt()
        {
            string name = "trading tools " + Guid.NewGuid().ToString("N");
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => new TradingToolsBroker());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            try
            {
                // The platform hands the panel its account and symbol, as it hands them to linked panels.
                var window = PluginWindows.Open<global::ChartPanel.ChartPanel>();
                var panel = (global::ChartPanel.ChartPanel)window.Plugin;
                panel.CurrentAccount = Core.Instance.Accounts.First(a => a.Connection == connection);
                panel.CurrentSymbol = Core.Instance.Symbols.First(s => s.Connection == connection);
                // The panel's chart is private and is read by field name.
                var chart = (Chart)typeof(global::ChartPanel.ChartPanel).GetField("chart", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
                // Laying out the windows gives MainWindow its size before the bitmap is sized from
                // it and the price range is set.
                chart.windowsContainer.LayoutWindows();
                chart.MainWindow.MaxPrice = 102;
                chart.MainWindow.MinPrice = 96;
                using (var bitmap = new Bitmap(chart.MainWindow.Width, chart.MainWindow.Height))
                using (var graphics = Graphics.FromImage(bitmap))
                    chart.Paint(graphics);

                var tool = chart.TerceraChartTradingToolsRenderer.Tools.OfType<TradingToolViewBase>().Single(t => t.ID == "L1");
                object plate = tool.GetType().GetField("plate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool);
                var close = ((TradingTextRectangle)plate.GetType().GetField("closeGlyphController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plate)).Rectangle;
                var control = window.RenderingControls.First(c => c.Id == "ChartMetaPackageResource");
                // Press and release 3 px inside the close glyph's corner, sent through the panel's
                // rendering control so that the panel routes them.
                control.RaiseMouseDown(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, close.X + 3, close.Y + 3, 0));
                control.RaiseMouseUp(new NativeMouseEventArgs(NativeMouseButtons.Left, 1, close.X + 3, close.Y + 3, 0));

                // The cancel completes through the broker's pushed close message; this waits up to
                // 5 s for the order to leave Core.
                Assert.True(SpinWait.SpinUntil(() => Core.Instance.GetOrderById("L1", connection.Id) == null, TimeSpan.FromSeconds(5)));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        [Fact]
        public void ChartShowsTheAccountsOrdersAndPositionsAsToolsAndAnOrderDraggedToAnotherPriceIsModified() => OnChartWithTools((renderer, at, from, draw) =>
        {
            var tools = renderer.Tools.OfType<TradingToolViewBase>().ToList();
            // Tool prices match the broker's data: the limit order at 98, the position opened at
            // 100.
            Assert.Equal(98, tools.Single(t => t.ID == "L1").Price);
            Assert.Equal(100, tools.Single(t => t.ID == "P1").Price);

            // The order's plate (its description, right of its glyph) dragged from 98 to 97.
            int to = (int)renderer.Chart.MainWindow.PointsConverter.GetScreenY(97);
            // x 30 lands on the plate's description. The press must be taken by the renderer, or
            // no drag follows.
            Assert.True(renderer.ProcessMouseDown(at(30, from)));
            renderer.ProcessMouseMove(at(30, to));
            renderer.ProcessMouseUp(at(30, to));

            // Releasing at 97 sends a modify request, which the broker applies and pushes back to
            // Core.
            Assert.Equal(97, Core.Instance.GetOrderById("L1", renderer.CurrentSymbol.Connection.Id).Price);
        });

        [Fact]
        public void AnOrdersPlateShowsItsQuantityAndDescriptionAndAPressOnItsGlyphOnTheChartCollapsesItsTexts() => OnChartWithTools((renderer, at, from, draw) =>
        {
            var tool = renderer.Tools.OfType<TradingToolViewBase>().Single(t => t.ID == "L1");
            object plate = tool.GetType().GetField("plate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool);
            // Reads one of the plate's private text rectangles by field name.
            TradingTextRectangle Part(string name) => (TradingTextRectangle)plate.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plate);
            var quantity = Part("quantityRectangle");
            var description = Part("descriptionRectangle");
            Assert.Equal("1", quantity.Text);
            // The description names the order's side, Buy.
            Assert.Contains("Buy", description.Text);
            Assert.True(quantity.IsVisible && description.IsVisible);

            // x 5 lands on the order's glyph. Press and release go through the chart rather than
            // the renderer, so the chart routes them.
            renderer.Chart.ProcessMouseDown(at(5, from));
            renderer.Chart.ProcessMouseUp(at(5, from));
            Assert.True(tool.Collapsed);
            Assert.False(quantity.IsVisible || description.IsVisible);

            // Redraws the collapsed plate before the second press, so that press is tested against
            // the layout as drawn collapsed.
            draw();
            renderer.Chart.ProcessMouseDown(at(5, from));
            renderer.Chart.ProcessMouseUp(at(5, from));
            Assert.False(tool.Collapsed);
            Assert.True(quantity.IsVisible && description.IsVisible);
        });

        [Fact]
        public void AStopLossPreviewDraggedFromAnOrdersPlateToAPriceModifiesTheOrderWithThatStopLoss() => OnChartWithTools((renderer, at, from, draw) =>
        {
            var tool = renderer.Tools.OfType<TradingToolViewBase>().Single(t => t.ID == "L1");
            object plate = tool.GetType().GetField("plate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tool);
            // The field is declared on TradingObjectControl, so it is looked up through that type
            // rather than the plate's runtime type.
            var preview = (TradingSlTpPreviewController)typeof(TradingObjectControl).GetField("slPreviewController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plate);
            // A point 3 px inside the preview button's top-left corner.
            var button = new Point(preview.Rectangle.X + 3, preview.Rectangle.Y + 3);
            void DragTo(double price)
            {
                int y = (int)renderer.Chart.MainWindow.PointsConverter.GetScreenY(price);
                // Hovers over the button, then presses at the same point; the renderer must take
                // the press for the drag to start.
                renderer.ProcessMouseMove(at(button.X, button.Y));
                Assert.True(renderer.ProcessMouseDown(at(button.X, button.Y)));
                renderer.ProcessMouseMove(at(button.X, y));
                // Redraws after the move and after the release, so the preview's layout follows
                // each step of the drag.
                draw();
                renderer.ProcessMouseUp(at(button.X, y));
                draw();
            }

            // Released below the buy's price, the order is modified with that stop loss.
            DragTo(97);
            var order = Core.Instance.GetOrderById("L1", renderer.CurrentSymbol.Connection.Id);
            // The stop loss is at 97, below the buy's 98, and the limit price stays at 98 because
            // ModifyOrder writes both fields from the request.
            Assert.Equal(97, order.StopLoss.Price);
            Assert.Equal(98, order.Price);
        });
    }
}
