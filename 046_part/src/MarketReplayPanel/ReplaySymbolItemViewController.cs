/*
 * Draws one symbol row of the replay progress view and opens a menu of trading windows for that
 * symbol. OnInitialize creates the menu button; OnPopulate writes the symbol name with its
 * connection's name and populates the button; UpdateEnability keeps the button's enabled state in
 * step with the row. A click asks the group model for a live symbol. If one comes back, the row
 * sends a command that shows a native context menu. When a menu item is chosen, it sends a second
 * command that opens a plugin with that symbol and, for some items, the model's time range.
 */
namespace MarketReplayPanel {

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using SimulationEnvironmentControls.Models;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using Localization;

    /// <summary>
    /// One symbol row in the progress view: it shows the symbol with its connection name and offers
    /// a menu of trading windows for that symbol.
    /// </summary>
    internal sealed class ReplaySymbolItemViewController(IHtmlBindable htmlBindable, SymboltemMarketReplay replaySymbolItem, MarketReplayGroupState replayModel) : TemplateViewController(htmlBindable, StringTable.쒱(), null) {

        #region Fields
        /// <summary>
        /// Hold the primary-constructor arguments; OnPopulate and IsSymbolConnection read
        /// symbolItem.Symbol directly.
        /// </summary>
        private readonly SymboltemMarketReplay symbolItem = replaySymbolItem;
        private readonly MarketReplayGroupState model = replayModel;
        /// <summary>
        /// Null until OnInitialize runs. OnPopulate and UpdateEnability both use it, so they depend
        /// on initialization having come first.
        /// </summary>
        private ButtonViewController menuButton;
        #endregion

        #region Life Cycle

        protected override void OnInitialize() {
            base.OnInitialize();

            // The button's id is the row's ElementId plus a suffix, so each row's button gets its
            // own id as long as the row ids differ.
            menuButton = new ButtonViewController(BindedObject, base.ElementId + StringTable.쓩());
            menuButton.Initialize();
            // Subscribed once, here. The handler consults the model at each click, so a click
            // after the model changes uses the model's current data.
            menuButton.Click += OnMenuButtonClick;
        }

        protected override void OnPopulate() {
            base.OnPopulate();

            // The connection is looked up by id among all connections; when none matches, a
            // fallback text is shown instead of the name.
            Connection connection = Core.Instance.Connections.All.FirstOrDefault(IsSymbolConnection);
            // The text is built in this order: symbol name, then StringTable.쓭(), then the
            // connection's name or the fallback. It is sent with HtmlAction.Add.
            BindedObject.UpdateHtml(base.ElementId + StringTable.쒅(), HtmlAction.Add,
                                    symbolItem.Symbol.Name + StringTable.쓭() + (connection?.Name ?? StringTable.쒖()));
            ((ViewController)menuButton).Populate();
        }

        /// <summary>
        /// The menu button follows the row's enabled state.
        /// </summary>
        protected override void UpdateEnability() {
            ((ViewController)menuButton).Enabled = Enabled;
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// The symbol is resolved on every click rather than once, so the row keeps only the stored
        /// item and looks the symbol up again each time.
        /// </summary>
        private void OnMenuButtonClick(object sender, EventArgs e) {
            // The model resolves the stored item to a live Symbol; when it cannot, no menu opens.
            Symbol symbol = model.GetBacktestingSymbol(symbolItem);

            // A null symbol ends the click quietly: nothing is shown or logged.
            if (symbol is null) {
                return;
            }

            ShowContextMenu(symbol);
        }

        /// <summary>
        /// Builds the whole menu at once and sends it as one ApplicationCommandOpenPlugin whose
        /// parameter is a NativeContextMenu holding eight items.
        /// </summary>
        private void ShowContextMenu(Symbol symbol) {
            // Bounds is read at click time, so the menu follows the row's current bounds.
            Rectangle bounds = Bounds;
            // The menu opens at the centre of the row. For example, bounds (10, 20, 200, 40) place
            // it at (110, 40).
            Point pos = new(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));

            // Each item's Action is a lambda, so model.From, model.To and
            // symbol.GetDefaultAccount(null) are read when the item is chosen, not when the menu
            // is built. The symbol itself is the one resolved at the click. All item texts come
            // from loc._ with null as the second argument and StringTable.쒽() as the third.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                Name = StringTable.쓶(),
                Parameters = new PluginParameters(StringTable.쓘(), new NativeContextMenu([]) {
                    Position = pos,
                    Items = new List<NativeMenuItem> {
                        new NativeMenuItem {
                            // Some entries receive model.From as a start time along with the
                            // symbol, and one receives the whole From–To range and the symbol's
                            // default account instead of the symbol. The rest receive only the
                            // symbol.
                            Text = loc._(StringTable.쓂(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒨(),
                                Parameters = new PluginParameters(StringTable.쓱(), model.From)
                                .Add(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쓨(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒡(),
                                Parameters = new PluginParameters(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쒎(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒪(),
                                Parameters = new PluginParameters(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쓔(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쓟(),
                                Parameters = new PluginParameters(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쓓(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒣(),
                                Parameters = new PluginParameters(StringTable.쓆(), new DateTimeRange(model.From, model.To))
                                .Add(StringTable.쓲(), symbol.GetDefaultAccount(null))
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쓫(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쓥(),
                                Parameters = new PluginParameters(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쑼(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒺(),
                                Parameters = new PluginParameters(StringTable.쓱(), model.From)
                                .Add(StringTable.쓃(), symbol)
                            })
                        },
                        new NativeMenuItem {
                            Text = loc._(StringTable.쒬(), null, StringTable.쒽()),
                            Action = item => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin {
                                Name = StringTable.쒧(),
                                Parameters = new PluginParameters(StringTable.쓃(), symbol)
                            })
                        }
                    }
                })
            });
        }

        /// <summary>
        /// Predicate for FirstOrDefault in OnPopulate: the first connection whose Id equals the
        /// symbol's ConnectionId is used, and any later match is ignored.
        /// </summary>
        private bool IsSymbolConnection(Connection connection) {

            // Compares by Id only; connection names play no part in the match.
            return connection.Id == symbolItem.Symbol.ConnectionId;
        }
        #endregion
    }
}
