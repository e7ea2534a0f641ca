/*
 * Draws a horizontal strip of position-information cells for one account and instrument pair, and
 * exposes the settings for that strip. Setting Account or Instrument moves event subscriptions to
 * the new object, picks the cells that suit the current netting type, and recomputes overall
 * visibility. One shared data object holds the figures that every cell reads. That object also
 * raises a count-change event that feeds back into visibility. Recalculate refreshes the figures,
 * Draw lays the visible cells out side by side inside ControlBounds and paints them, and the mouse
 * handlers track hover and open a right-click menu that chooses which single profit-and-loss cell
 * is shown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer
{
    /// <summary>
    /// Hosts the cells, their settings and their localization, and detaches in Dispose the
    /// instrument and data-object handlers it attached.
    /// </summary>
    public class PositionInfoRenderer : ICustomizable, ILocalizable, IDisposable
    {
        /// <summary>
        /// Backing field for Account; the setter is the only place that subscribes to or
        /// unsubscribes from the account's Updated event.
        /// </summary>
        private Account _account;
        public Account Account
        {
            get { return this._account; }
            // The old account's handler is removed before the field is replaced, so a renderer
            // switched to another account stops reacting to the previous one. The cell layout is
            // recalculated only for a non-null account, but visibility is always reapplied, so
            // assigning null hides the strip.
            set
            {
                if (_account != null)
                    _account.Updated -= OnAccountUpdate;
                this._account = value;
                if (_account != null)
                {
                    _account.Updated += OnAccountUpdate;
                    CalculateActualPositionsInfoDisplay();
                }
                this.ApplyVisibility();
            }
        }
        private Symbol _instrument;
        public Symbol Instrument
        {
            get { return this._instrument; }
            // Mirrors the Account setter for the instrument's trading symbol quotes. Cell
            // selection is recalculated before the quote handler is attached, and visibility is
            // reapplied even when the new value is null.
            set
            {
                if (this._instrument != null)
                {
                    this._instrument.GetTradingSymbol().NewQuote -= OnTableNewQuote;
                }
                this._instrument = value;
                if (this._instrument != null)
                {
                    CalculateActualPositionsInfoDisplay();
                    this._instrument.GetTradingSymbol().NewQuote += OnTableNewQuote;
                }

                this.ApplyVisibility();
            }
        }

        /// <summary>
        /// The instrument's netting type wins unless it is NotSet; otherwise the account's is used,
        /// and NotSet results when neither gives one. Example: an instrument with NotSet on a Gross
        /// account yields Gross.
        /// </summary>
        private NettingType CurrentNettingType => _instrument is { NettingType: not NettingType.NotSet } ? _instrument.NettingType : _account?.NettingType ?? NettingType.NotSet;


        /// <summary>
        /// Raised only from ApplyVisibility, and only when the effective visibility actually flips.
        /// </summary>
        public event Action VisabilityChanged;
        /// <summary>
        /// Holds the effective result computed by ApplyVisibility, not the value the user last
        /// asked for.
        /// </summary>
        private bool visible = true;
        public PositionInfoDisplayMode DisplayMode { get; private set; }
        public bool Visible
        {
            get { return this.visible; }
            // The request is stored in userVisibility and forced to false in Hide mode. Because
            // the getter returns the combined result, setting true can still read back false, for
            // example when no account is set.
            set
            {
                var visible = value;
                if (this.DisplayMode == PositionInfoDisplayMode.Hide)
                    visible = false;
                this.userVisibility = visible;
                this.ApplyVisibility();
            }
        }
        /// <summary>
        /// The user's last request; ApplyVisibility combines it with the account, instrument, rule
        /// and display-mode checks.
        /// </summary>
        private bool userVisibility = true;
        public int Height
        {
            // Uses the height of the first cell in sort order, and falls back to the control
            // height less 4 only when the list is empty.
            get { return this.contentItems.FirstOrDefault()?.Height ?? ControlBounds.Height - 4; }
        }

        /// <summary>
        /// Kept sorted by SortIndex, which sets both the left-to-right drawing order and the order
        /// in which CurrentPnlDisplayType finds the first visible profit-and-loss cell.
        /// </summary>
        private readonly List<PositionInfoItem> contentItems;
        /// <summary>
        /// The profit-and-loss cell types that are treated as mutually exclusive: ShowPnlItem
        /// leaves at most one of them visible.
        /// </summary>
        private readonly PositionInfoTypeEnum[] pnlDisplayTypes;
        /// <summary>
        /// A single instance is handed to every cell, so one Recalculate call updates all of them.
        /// </summary>
        private readonly PositionInfoDataObject dataObject;
        /// <summary>
        /// Set by the host; Draw fills it as background and ActualizePlRects divides its width
        /// among the visible cells.
        /// </summary>
        public Rectangle ControlBounds;

        /// <summary>
        /// Rebuilt on every ThemeChanged call; Draw needs it to be non-null.
        /// </summary>
        private SolidBrush mainBackgroundBrush;

        public PositionInfoRenderer()
        {
            this.dataObject = new PositionInfoDataObject();

            // The literal order here does not matter, because the list is sorted by SortIndex just
            // below.
            this.contentItems = new List<PositionInfoItem>
                                {
                                    new PositionInfoItem(PositionInfoTypeEnum.AverageOpenPrice, this.dataObject, 10,true),
                                    new PositionInfoItem(PositionInfoTypeEnum.BreakEven, this.dataObject,20),
                                    new PositionInfoItem(PositionInfoTypeEnum.NetQTY, this.dataObject,30,true),
                                    new PositionInfoItem(PositionInfoTypeEnum.LongShortQty, this.dataObject,40),
                                    new PositionInfoItem(PositionInfoTypeEnum.LongQTY, this.dataObject,50),
                                    new PositionInfoItem(PositionInfoTypeEnum.ShortQTY, this.dataObject,60),
                                    new PositionInfoItem(PositionInfoTypeEnum.PLByCurrency, this.dataObject,70,true),
                                    new PositionInfoItem(PositionInfoTypeEnum.PLByTicks, this.dataObject,80),
                                    new PositionInfoItem(PositionInfoTypeEnum.PLByCurrencyGross, this.dataObject,90),
                                    new PositionInfoItem(PositionInfoTypeEnum.PLByCurrencyNet, this.dataObject,100),
                                    new PositionInfoItem(PositionInfoTypeEnum.PLByPoints, this.dataObject,110),
                                    new PositionInfoItem(PositionInfoTypeEnum.LiquidationPrice, this.dataObject,120)
                                };
            this.pnlDisplayTypes = [
                PositionInfoTypeEnum.PLByCurrency,
                PositionInfoTypeEnum.PLByCurrencyGross,
                PositionInfoTypeEnum.PLByCurrencyNet,
                PositionInfoTypeEnum.PLByTicks,
                PositionInfoTypeEnum.PLByPoints
            ];

            // Sorting once here fixes the drawing order and the order the menu and settings read
            // from.
            this.contentItems.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
            // The default mode means nothing shows until an account and an instrument are set and
            // the data object reports at least one position.
            this.DisplayMode = PositionInfoDisplayMode.DisplayWhenPosition;
            // Lets a change in the position count re-run the visibility check without any Account
            // or Instrument assignment.
            this.dataObject.PositionsCountChanged += this.ApplyVisibility;

            // Creates the background brush and item colours before the first Draw; passing true
            // also applies the theme to each cell.
            this.ThemeChanged(true);
        }

        /// <summary>
        /// Does nothing while hidden. Cell rectangles are rebuilt on every draw, so changes to the
        /// bounds or to which cells are visible take effect on the next paint.
        /// </summary>
        public void Draw(Graphics gr)
        {
            if (!this.Visible) return;
            this.ActualizePlRects();
            //draw background
            gr.FillRectangle(this.mainBackgroundBrush, this.ControlBounds);

            // Each visible cell paints itself over the background just filled, using the rectangle
            // ActualizePlRects gave it.
            foreach (var item in this.contentItems.Where(a => a.Visible).ToList())
                item.Draw(gr);
        }

        /// <summary>
        /// Every base condition must hold: both objects set, the same connection on each, a
        /// trading-restriction rule status of None, and a mode other than Hide. After that,
        /// DisplayAlways adds the user's request, while DisplayWhenPosition also needs
        /// PositionsCount above zero.
        /// </summary>
        private void ApplyVisibility()
        {
            bool actual = this.Account != null
                          && this.Instrument != null
                          && this.Account.ConnectionId == this.Instrument.ConnectionId
                          && Core.Instance.RulesManager.IsAllowedByTradingRestrictionRule(this.Account, this.Instrument).Status == TradingOperationStatus.None
                          && this.DisplayMode != PositionInfoDisplayMode.Hide;

            if (actual)
            {
                switch (this.DisplayMode)
                {
                    case PositionInfoDisplayMode.DisplayAlways:
                        actual = actual && this.userVisibility;
                        break;
                    case PositionInfoDisplayMode.DisplayWhenPosition:
                        actual = actual && this.userVisibility && this.dataObject.PositionsCount > 0;
                        break;
                }
            }

            //No changes
            if (actual == this.visible) return;
            // The field is updated before the event fires, so handlers that read Visible see the
            // new value.
            this.visible = actual;
            this.VisabilityChanged?.Invoke();
        }

        /// <summary>
        /// Netting and Gross show the average open price and net quantity and hide break-even and
        /// the separate long and short quantities. Any other type, NotSet included, does the
        /// reverse. LongShortQty is never touched here.
        /// </summary>
        private void CalculateActualPositionsInfoDisplay()
        {
            if (CurrentNettingType is NettingType.Netting or NettingType.Gross)
            {
                this.ShowAverageOpenPricePositionsInfoItem();

                this.ShowQtyPositionsInfoItems();
            }
            else
            {
                this.HideAveragePriceRelatedPositionsInfoItems();
                this.ShowQuantityIndividualPositionInfoItems();
            }

            // The liquidation price cell is shown for Gross only; with Netting or NotSet it is
            // hidden.
            var liquidationInfoItem = this.contentItems.FirstOrDefault(a => a.Type == PositionInfoTypeEnum.LiquidationPrice);
            if (liquidationInfoItem != null)
            {
                liquidationInfoItem.Visible = this.CurrentNettingType == NettingType.Gross;
            }
        }

        /// <summary>
        /// Builds five checkable entries, one for each profit-and-loss type. The entry matching
        /// CurrentPnlDisplayType is checked, and choosing any entry routes through
        /// SelectPnlDisplayType.
        /// </summary>
        private NativeContextMenu GetContextMenu()
        {
            var menu = new NativeContextMenu([])
                       {
                           Items = new List<NativeMenuItem>()
                                   {
                                       new NativeMenuItem()
                                       {
                                           Text = loc._("Show value in Currency"),
                                           IsCheckable = true,
                                           Checked = this.CurrentPnlDisplayType == PositionInfoTypeEnum.PLByCurrency,
                                           Action = this.SelectCurrencyPlMenuItemOnAction
                                       },
                                       new NativeMenuItem()
                                       {
                                           Text = loc._("Show value in Currency Net"),
                                           IsCheckable = true,
                                           Checked = this.CurrentPnlDisplayType == PositionInfoTypeEnum.PLByCurrencyNet,
                                           Action = this.SelectCurrencyNetPlMenuItemOnAction
                                       },
                                       new NativeMenuItem()
                                       {
                                           Text = loc._("Show value in Currency Gross"),
                                           IsCheckable = true,
                                           Checked = this.CurrentPnlDisplayType == PositionInfoTypeEnum.PLByCurrencyGross,
                                           Action = this.SelectCurrencyGrossPlMenuItemOnAction
                                       },
                                       new NativeMenuItem()
                                       {
                                           Text = loc._("Show values in Ticks"),
                                           IsCheckable = true,
                                           Checked = this.CurrentPnlDisplayType == PositionInfoTypeEnum.PLByTicks,
                                           Action = this.SelectTicksPlMenuItemOnAction
                                       },
                                       new NativeMenuItem()
                                       {
                                           Text = loc._("Show value in Points"),
                                           IsCheckable = true,
                                           Checked = this.CurrentPnlDisplayType == PositionInfoTypeEnum.PLByPoints,
                                           Action = this.SelectPointsPlMenuItemOnAction
                                       }
                                   }
                       };
            return menu;
        }

        private PositionInfoTypeEnum CurrentPnlDisplayType
        {
            get
            {
                // Takes the first visible profit and loss item in column order; with none visible
                // the result is None.
                return this.contentItems.FirstOrDefault(this.IsPnlItem)?.Type ?? PositionInfoTypeEnum.None;
            }
        }

        /// <summary>
        /// Each menu action ignores the clicked item and maps to one fixed profit-and-loss type.
        /// </summary>
        private void SelectCurrencyPlMenuItemOnAction(NativeMenuItem obj)
        {
            this.SelectPnlDisplayType(PositionInfoTypeEnum.PLByCurrency);
        }

        private void SelectCurrencyNetPlMenuItemOnAction(NativeMenuItem obj)
        {
            this.SelectPnlDisplayType(PositionInfoTypeEnum.PLByCurrencyNet);
        }

        private void SelectCurrencyGrossPlMenuItemOnAction(NativeMenuItem obj)
        {
            this.SelectPnlDisplayType(PositionInfoTypeEnum.PLByCurrencyGross);
        }

        private void SelectTicksPlMenuItemOnAction(NativeMenuItem obj)
        {
            this.SelectPnlDisplayType(PositionInfoTypeEnum.PLByTicks);
        }

        private void SelectPointsPlMenuItemOnAction(NativeMenuItem obj)
        {
            this.SelectPnlDisplayType(PositionInfoTypeEnum.PLByPoints);
        }

        /// <summary>
        /// The single entry point that the menu actions use to switch the profit-and-loss cell.
        /// </summary>
        private void SelectPnlDisplayType(PositionInfoTypeEnum type)
        {
            ShowPnlItem(type);
        }
        /// <summary>
        /// Only profit-and-loss cells are changed: the one matching type becomes visible and the
        /// others are hidden. Example: PLByTicks shows ticks and hides the four other
        /// profit-and-loss cells, while quantity and price cells keep their state. A type outside
        /// the set, such as None, hides all five.
        /// </summary>
        private void ShowPnlItem(PositionInfoTypeEnum type)
        {
            foreach (var item in this.contentItems)
            {
                if (!this.pnlDisplayTypes.Contains(item.Type))
                    continue;
                item.Visible = item.Type == type;
            }

        }
        /// <summary>
        /// Reacts only to the right button over a visible profit-and-loss cell, testing the hit
        /// against the rectangle from the last Draw. The menu opens through the NativeContextMenu
        /// plugin at the menu's own position, and the loop stops at the first hit.
        /// </summary>
        public void ProcessMouseDown(NativeMouseEventArgs e)
        {
            if (e.Button != NativeMouseButtons.Right) return;
            foreach (var item in contentItems)
            {
                if (!this.IsPnlItem(item)) continue;
                if (!item.DrawingRect.Contains(e.Location)) continue;
                {
                    var menu = this.GetContextMenu();
                    if (menu == null) return;
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                                                     {
                                                         Name = "NativeContextMenu",
                                                         Parameters = new PluginParameters("menu", menu)
                                                                      .Add("pos", menu.Position)
                                                     });
                    return;
                }
            }
        }
        /// <summary>
        /// Every cell's hover flag is refreshed on each move. The result is the type of the last
        /// hovered cell in sort order, or None when the pointer is over none of them.
        /// </summary>
        public PositionInfoTypeEnum ProcessMouseMove(NativeMouseEventArgs e)
        {
            var result = PositionInfoTypeEnum.None;
            foreach (var item in this.contentItems)
            {
                if (item.ProcessMouseMove(e))
                {
                    item.isHovered = true;
                    result = item.Type;
                }
                else
                {
                    item.isHovered = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Clears hover on all cells so none stays highlighted after the pointer leaves.
        /// </summary>
        public void ProcessMouseLeave(EventArgs e)
        {
            foreach (var item in this.contentItems)
            {
                item.isHovered = false;
            }
        }
        /// <summary>
        /// Visible cells share the width equally, with a 1-pixel gap between neighbours, and start
        /// 2 pixels below the top edge. Example: width 400 with 3 cells gives (400 - 2) / 3 = 132,
        /// so cells start at X, X+133 and X+266; the integer-division remainder stays unused at the
        /// right.
        /// </summary>
        private void ActualizePlRects()
        {
            var visible = this.contentItems.Where(a => a.Visible).ToList();
            if (visible.Count == 0) return;
            var width = (this.ControlBounds.Width - (visible.Count - 1)) / visible.Count;
            var cy = this.ControlBounds.Y + 2;
            var cx = this.ControlBounds.X;


            foreach (var item in visible)
            {
                item.DrawingRect = new Rectangle(cx, cy, width, item.Height);
                cx = cx + width + 1;
            }
        }

        /// <summary>
        /// Skipped in Hide mode. Otherwise the shared data object recomputes from the current
        /// instrument and account, and that can raise PositionsCountChanged and so re-run
        /// ApplyVisibility.
        /// </summary>
        public void Recalculate()
        {
            if (this.DisplayMode == PositionInfoDisplayMode.Hide) return;
            this.dataObject.Recalculate(this.Instrument, this.Account);
        }

        /// <summary>
        /// Takes the background from the selected theme's primary back colour and passes the flag
        /// on to each cell.
        /// </summary>
        public void ThemeChanged(bool applyToTable)
        {
            this.mainBackgroundBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryBackColor);

            foreach (var reportRow in this.contentItems)
                reportRow.ThemeChanged(applyToTable);
        }

        /// <summary>
        /// Used for Netting and Gross. First always finds both types because the constructor adds
        /// them.
        /// </summary>
        private void ShowAverageOpenPricePositionsInfoItem()
        {
            var grossInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.AverageOpenPrice);
            var nettedInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.BreakEven);

            if (grossInfoItem != null)
            {
                grossInfoItem.Visible = true;
            }

            if (nettedInfoItem != null)
            {
                nettedInfoItem.Visible = false;
            }
        }

        /// <summary>
        /// The opposite of ShowAverageOpenPricePositionsInfoItem, used for netting types other than
        /// Netting and Gross.
        /// </summary>
        private void HideAveragePriceRelatedPositionsInfoItems()
        {
            var averageOpenPriceInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.AverageOpenPrice);
            var breakEvenInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.BreakEven);

            if (averageOpenPriceInfoItem != null)
            {
                averageOpenPriceInfoItem.Visible = false;
            }

            if (breakEvenInfoItem != null)
            {
                breakEvenInfoItem.Visible = true;
            }
        }

        /// <summary>
        /// A single net quantity for Netting and Gross, with the separate long and short cells
        /// hidden.
        /// </summary>
        private void ShowQtyPositionsInfoItems()
        {
            var netQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.NetQTY);
            var longQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.LongQTY);
            var shortQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.ShortQTY);
            if (netQtyInfoItem != null)
            {
                netQtyInfoItem.Visible = true;
            }

            if (longQtyInfoItem != null)
            {
                longQtyInfoItem.Visible = false;
            }

            if (shortQtyInfoItem != null)
            {
                shortQtyInfoItem.Visible = false;
            }
        }

        /// <summary>
        /// Separate long and short quantities for other netting types, with the net quantity
        /// hidden.
        /// </summary>
        private void ShowQuantityIndividualPositionInfoItems()
        {
            var netQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.NetQTY);
            var longQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.LongQTY);
            var shortQtyInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.ShortQTY);
            if (netQtyInfoItem != null)
            {
                netQtyInfoItem.Visible = false;
            }

            if (longQtyInfoItem != null)
            {
                longQtyInfoItem.Visible = true;
            }

            if (shortQtyInfoItem != null)
            {
                shortQtyInfoItem.Visible = true;
            }
        }
        /// <summary>
        /// Changes only the ticks and currency cells. Unlike ShowPnlItem, it leaves the net, gross
        /// and points cells as they were.
        /// </summary>
        public void ChangeToPLByCurrency()
        {
            var ticksInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.PLByTicks);
            var valueInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.PLByCurrency);
            if (ticksInfoItem != null)
            {
                ticksInfoItem.Visible = false;
            }

            if (valueInfoItem != null)
            {
                valueInfoItem.Visible = true;
            }
        }
        /// <summary>
        /// The counterpart of ChangeToPLByCurrency, again changing only the ticks and currency
        /// cells.
        /// </summary>
        public void ChangeToPLByTicks()
        {
            var valInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.PLByCurrency);
            var plInfoItem = this.contentItems.First(a => a.Type == PositionInfoTypeEnum.PLByTicks);

            if (valInfoItem != null)
            {
                valInfoItem.Visible = false;
            }

            if (plInfoItem != null)
            {
                plInfoItem.Visible = true;
            }
        }

        /// <summary>
        /// A null or empty map changes nothing, and each of the four keys is applied only when
        /// present. Color1 becomes the text colour and Color2 the background colour of every cell.
        /// The keys match the names the Settings getter uses.
        /// </summary>
        private void SetTableColors(Dictionary<string, PairColor> colorPairs)
        {
            if (colorPairs == null || colorPairs.Count <= 0)
                return;
            var exits = colorPairs.TryGetValue("Best Bid", out var BestBidPairColor);
            var exist1 = colorPairs.TryGetValue("Best Offer", out var BestOfferPairColor);
            var exist2 = colorPairs.TryGetValue("Profit", out var ProfitPairColor);
            var exist3 = colorPairs.TryGetValue("Loss", out var LossPairColor);
            foreach (var positionInfoItem in contentItems)
            {
                if (exits)
                {
                    positionInfoItem.BuyTextColor = BestBidPairColor.Color1;
                    positionInfoItem.BuyBackgroundColor = BestBidPairColor.Color2;
                }
                if (exist1)
                {
                    positionInfoItem.SellTextColor = BestOfferPairColor.Color1;
                    positionInfoItem.SellBackgroundColor = BestOfferPairColor.Color2;
                }
                if (exist2)
                {
                    positionInfoItem.ProfitTextColor = ProfitPairColor.Color1;
                    positionInfoItem.ProfitBackgroundColor = ProfitPairColor.Color2;
                }
                if (exist3)
                {
                    positionInfoItem.LossTextColor = LossPairColor.Color1;
                    positionInfoItem.LossBackgroundColor = LossPairColor.Color2;
                }
            }
        }

        /// <summary>
        /// Passes localization on to each cell so their labels follow the current language.
        /// </summary>
        public void Localize()
        {
            if (this.contentItems != null && this.contentItems.Count > 0)
            {
                foreach (var positionInfoItem in this.contentItems)
                {
                    positionInfoItem.Localize();
                }
            }
        }

        /// <summary>
        /// Removes the quote handler from the current instrument and the count handler from the
        /// shared data object.
        /// </summary>
        public void Dispose()
        {
            if (this._instrument != null)
            {
                this._instrument.GetTradingSymbol().NewQuote -= OnTableNewQuote;
            }
            if (this.dataObject != null)
            {
                this.dataObject.PositionsCountChanged -= this.ApplyVisibility;
            }
        }

        /// <summary>
        /// The getter reads shared options from the first cell and the setter writes them to every
        /// cell, so the getter relies on all cells holding the same values.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                // Options that use this relation are enabled when the DisplayMode setting holds
                // either of the values 0 or 1.
                var visible = new SettingItemRelationEnability(nameof(this.DisplayMode), [0, 1])
                              {
                                  MultipleRelationCondition = MultipleRelationCondition.Or
                              };

                var displayModeItems = new List<SelectItem>()
                                       {
                                           new SelectItem(PositionInfoDisplayMode.DisplayAlways.GetDescription(), (int)PositionInfoDisplayMode.DisplayAlways),
                                           new SelectItem(PositionInfoDisplayMode.DisplayWhenPosition.GetDescription(), (int)PositionInfoDisplayMode.DisplayWhenPosition),
                                           new SelectItem(PositionInfoDisplayMode.Hide.GetDescription(), (int)PositionInfoDisplayMode.Hide),
                                       };

                // The display-mode selector comes first, and the font, colour and label options
                // depend on it through the relation above.
                var items = new List<SettingItem>()
                            {
                                new SettingItemSelectorLocalized(nameof(this.DisplayMode), (int)this.DisplayMode, displayModeItems, 0)
                                {
                                    Text = loc._("Show Position Info")
                                }
                            };
                // Cell-dependent settings are added only when at least one cell exists.
                var firstContentItem = this.contentItems.FirstOrDefault();


                if (firstContentItem != null)
                {
                    //add content items Settings with relation to DisplayMode
                    items.AddRange(new List<SettingItem>()
                                   {
                                       new SettingItemFont("LayerFont", firstContentItem.LabelFont)
                                       {
                                           Text = loc._("Layer Font"),
                                           Relation = visible,
                                       },
                                       new SettingItemFont("ValueFont", firstContentItem.ValueFont)
                                       {
                                           Text = loc._("Value Font"),
                                           Relation = visible,
                                       },
                                       new SettingItemPairColor($"Best Bid",new PairColor(firstContentItem.BuyTextColor, firstContentItem.BuyBackgroundColor, loc._("Text"), loc._("Backcolor")),10)
                                       {
                                           Text = loc._("Long"),
                                           Relation = visible,
                                       },
                                       new SettingItemPairColor($"Best Offer",new PairColor(firstContentItem.SellTextColor, firstContentItem.SellBackgroundColor, loc._("Text"), loc._("Backcolor")),20)
                                       {
                                           Text = loc._("Short"),
                                           Relation = visible,
                                       },
                                       new SettingItemPairColor($"Profit",new PairColor(firstContentItem.ProfitTextColor, firstContentItem.ProfitBackgroundColor, loc._("Text"), loc._("Backcolor")),30)
                                       {
                                           Text = loc._("Profit Value"),
                                           Relation = visible,
                                       },
                                       new SettingItemPairColor($"Loss",new PairColor(firstContentItem.LossTextColor, firstContentItem.LossBackgroundColor, loc._("Text"), loc._("Backcolor")),40)
                                       {
                                           Text = loc._("Loss Value"),
                                           Relation = visible,
                                       },
                                       new SettingItemBoolean("ShowLabel",firstContentItem.ShowLabel)
                                       {
                                           Text = loc._("Show Label"),
                                           Relation = visible,
                                       }, new SettingItemBoolean("ShowUnit",firstContentItem.ShowUnit)
                                       {
                                           Text = loc._("Show Unit"),
                                           Relation = visible,
                                       }
                                   });

                    // Each cell then adds its own settings after the shared ones.
                    foreach (var contentItem in this.contentItems)
                        items.AddRange(contentItem.Settings);

                    var pnlDisplayChoices = new List<SelectItem>();

                    foreach (var pnlDisplayType in this.pnlDisplayTypes)
                        pnlDisplayChoices.Add(new SelectItem(loc._(pnlDisplayType.GetDescription()), (int)pnlDisplayType));

                    // Offers the profit-and-loss types in pnlDisplayTypes order, preselecting the
                    // one currently visible.
                    items.Add(new SettingItemSelectorLocalized("PLDisplayType", pnlDisplayChoices.GetItemByValue((int)this.CurrentPnlDisplayType), pnlDisplayChoices)
                              {
                                  Text = loc._("PL Value Display")
                              });
                }

                return items;
            }
            // DisplayMode is applied first so that visibility reflects the new mode. Colours are
            // collected along the way and applied last through SetTableColors, so they win over
            // any colour the cells' own settings may set.
            set
            {
                var color = new Dictionary<string, PairColor>();
                var settings = new SettingsHolder(value);
                if (settings.TryGetValue(nameof(this.DisplayMode), out var visibility))
                {
                    // The value is cast directly to SelectItem, which is the form the getter
                    // produces.
                    this.DisplayMode = (PositionInfoDisplayMode)(((SelectItem)visibility.Value).Value);
                    this.ApplyVisibility();
                }

                if (settings.TryGetValue("LayerFont", out var nameFont))
                {
                    var nameFontValue = nameFont.Value;
                    if (nameFontValue is Font font)
                    {
                        this.contentItems.ForEach(r => r.LabelFont = font);
                    }
                }

                if (settings.TryGetValue("ValueFont", out var valueFont))
                {
                    var valueFontValue = valueFont.Value;
                    if (valueFontValue is Font font1)
                    {
                        this.contentItems.ForEach(r => r.ValueFont = font1);
                    }
                }

                if (settings.TryGetValue($"Best Bid", out var BestBidPairColor))
                {
                    color.Add("Best Bid", (PairColor)BestBidPairColor.Value);
                }
                if (settings.TryGetValue($"Best Offer", out var BestOfferPairColor))
                {
                    color.Add("Best Offer", (PairColor)BestOfferPairColor.Value);
                }
                if (settings.TryGetValue($"Profit", out var Profit))
                {
                    color.Add("Profit", (PairColor)Profit.Value);
                }
                if (settings.TryGetValue($"Loss", out var Loss))
                {
                    color.Add("Loss", (PairColor)Loss.Value);
                }

                // Each cell receives the full list and picks out its own entries.
                foreach (var contentItem in this.contentItems)
                    contentItem.Settings = value;

                // Goes through ShowPnlItem, so loading settings leaves only the saved
                // profit-and-loss cell visible.
                if (settings.TryGetValue("PLDisplayType", out var displayTypeSetting))
                {
                    if (displayTypeSetting.Value is SelectItem displayType)
                        this.ShowPnlItem((PositionInfoTypeEnum)displayType.Value);
                }
                if (settings.TryGetValue("ShowLabel", out var showLable))
                {
                    var showLableValue = showLable.Value;
                    if (showLableValue is bool show)
                    {
                        this.contentItems.ForEach(r => r.ShowLabel = show);
                    }
                }
                if (settings.TryGetValue("ShowUnit", out var showUnit))
                {
                    var showUnitValue = showUnit.Value;
                    if (showUnitValue is bool show)
                    {
                        this.contentItems.ForEach(r => r.ShowUnit = show);
                    }
                }
                SetTableColors(color);

            }
        }

        /// <summary>
        /// An account update can change the netting type, so the choice of cells is recomputed.
        /// </summary>
        private void OnAccountUpdate(Account account)
        {
            if (this._account != null)
                this.CalculateActualPositionsInfoDisplay();
        }

        private void OnTableNewQuote(Symbol symbol, Quote quote)
        {
        }

        /// <summary>
        /// True only for a cell that is both one of the profit-and-loss types and currently
        /// visible. It drives right-click hit tests and CurrentPnlDisplayType.
        /// </summary>
        bool IsPnlItem(PositionInfoItem item)
        {
            return pnlDisplayTypes.Contains(item.Type) && item.Visible;
        }

    }
}
