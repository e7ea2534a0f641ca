/*
 * Drives the SL/TP box of the order panel. It holds bound stop-loss and take-profit lists, the
 * symbol and the order quantity, turns each list into a BracketsContainer and shows a summary on a
 * popup button. A click opens the multiple-brackets screen with the current containers, symbol and
 * quantity, plus a callback. That callback rebuilds both lists from the edited containers while a
 * flag stops the setters from rebuilding them again. A change of quantity re-derives both
 * containers, and each side keeps its own percentage or quote-currency measurement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OrderEntryPanel.ViewControllers.Brackets.Multiple
{
    public sealed class MultipleBracketsViewController : ButtonViewController
    {
        /// <summary>
        /// CSS class added to the popup button while at least one SL or TP item exists.
        /// </summary>
        private const string ClassReady = "ready";

        [Bindable("symbol")]
        private Symbol Symbol
        {
            get => mSymbol;
            set => SetValue(ref mSymbol, value, null, "symbol");
        }
        private Symbol mSymbol;

        [Bindable("stopLossItems")]
        private IList<SlTpHolder> StopLossItems
        {
            get => mStopLossItems;
            set
            {
                // When SetValue reports no change, nothing is recomputed.
                if (!SetValue(ref mStopLossItems, value, null, "stopLossItems"))
                    return;

                // During the popup callback the container and measurement are assigned directly,
                // so the setter must not infer them or rebuild.
                if (mDisableChangeOfParameters)
                    return;

                // The measurement becomes quote currency when every item lacks a percentage, and
                // percentage when any item has one. An empty list counts as quote currency,
                // because All is true for an empty sequence.
                if (StopLossItems != null)
                    mSlMeasurement = StopLossItems.All(v => double.IsNaN(v.QuantityPercentage)) ? QuantityMeasurement.QuoteCurrency : QuantityMeasurement.Percentage;

                // UpdateSLTP calls Any on the list, so the list must not be null here.
                UpdateSLTP(ref mSlContainer, StopLossItems, mSlMeasurement);
                UpdateTitle();
            }
        }

        private IList<SlTpHolder> mStopLossItems;

        [Bindable("takeProfitItems")]
        private IList<SlTpHolder> TakeProfitItems
        {
            get => mTakeProfitItems;
            set
            {
                if (!SetValue(ref mTakeProfitItems, value, null, "takeProfitItems"))
                    return;

                if (mDisableChangeOfParameters)
                    return;

                if (TakeProfitItems != null)
                    mTpMeasurement = TakeProfitItems.All(v => double.IsNaN(v.QuantityPercentage)) ? QuantityMeasurement.QuoteCurrency : QuantityMeasurement.Percentage;

                UpdateSLTP(ref mTpContainer, TakeProfitItems, mTpMeasurement);
                UpdateTitle();
            }
        }

        private IList<SlTpHolder> mTakeProfitItems;

        [Bindable("quantity")]
        private double Quantity
        {
            get => mQuantity;
            set
            {
                if (!SetValue(ref mQuantity, value, null, "quantity"))
                    return;

                // Both sides are rebuilt with their current measurement, so in percentage mode
                // items without a stored percentage get one derived from the new quantity.
                UpdateSLTP(ref mSlContainer, StopLossItems, mSlMeasurement);
                UpdateSLTP(ref mTpContainer, TakeProfitItems, mTpMeasurement);
                UpdateTitle();
            }
        }

        private double mQuantity;

        protected override string MainElementId => ElementId;

        private readonly ButtonViewController mPopupButton;
        private BracketsContainer mSlContainer;
        private BracketsContainer mTpContainer;
        private readonly string mMarker;
        private QuantityMeasurement mSlMeasurement;
        private QuantityMeasurement mTpMeasurement;
        private bool mDisableChangeOfParameters;

        public MultipleBracketsViewController(IHtmlBindable bindedObject) : base(bindedObject, "slTpBox")
        {
            // A second button on the same "slTpBox" element; its text and CSS class show the SL/TP
            // summary, and its Click opens the screen.
            mPopupButton = new ButtonViewController(BindedObject, "slTpBox");

            // Sent as the Marker of every open-plugin command from this controller.
            mMarker = Guid.NewGuid().ToString("N");

            mSlMeasurement = QuantityMeasurement.Percentage;
            mTpMeasurement = QuantityMeasurement.Percentage;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            mPopupButton.Initialize();
            mPopupButton.Click += OnPopupButtonClicked;

            // These go through the setters: the empty lists infer quote currency, in place of the
            // constructor's percentage, and produce disabled containers. The title stays "SL/TP".
            StopLossItems = new List<SlTpHolder>();
            TakeProfitItems = new List<SlTpHolder>();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            mPopupButton.Populate();
        }

        protected override void UpdateVisibility()
        {
            base.UpdateVisibility();

            // The controller is repopulated each time it becomes visible.
            if (Visible)
                Populate();
        }

        /// <summary>
        /// In percentage mode a missing percentage is derived from the absolute quantity: holder
        /// quantity 1 with order quantity 4 gives 25. When the order quantity is 0 the stored
        /// percentage, possibly NaN, is returned unchanged.
        /// </summary>
        private double GetQuantityOrPercentageOrDefaultValue(QuantityMeasurement quantityMeasurement, SlTpHolder slTpHolder)
        {
            if (quantityMeasurement != QuantityMeasurement.Percentage) return slTpHolder.Quantity;
            if (double.IsNaN(slTpHolder.QuantityPercentage) && Quantity != default)
                return slTpHolder.Quantity / Quantity * 100;
            return slTpHolder.QuantityPercentage;
        }

        private void OnPopupButtonClicked(object sender, EventArgs e)
        {
            // Called by the brackets screen with its edited containers; finally clears the flag
            // even if building the lists throws.
            void callback(BracketsContainer slBrackets, BracketsContainer tpBrackets)
            {
                try
                {
                    mDisableChangeOfParameters = true;

                    mSlContainer = slBrackets;
                    // A null container keeps the previous measurement, while the stored container
                    // itself becomes null; a null or disabled container yields an empty list.
                    mSlMeasurement = slBrackets?.QuantityMeasurement ?? mSlMeasurement;
                    // The measurement is assigned first because CreateStopLossSlTpHolder reads
                    // mSlMeasurement to choose which quantity field gets the bracket's Qty.
                    StopLossItems = slBrackets?.Enabled == true
                        ? slBrackets.ItemsList.Select(CreateStopLossSlTpHolder).ToList()
                        : [];

                    mTpContainer = tpBrackets;
                    mTpMeasurement = tpBrackets?.QuantityMeasurement ?? mTpMeasurement;
                    TakeProfitItems = tpBrackets?.Enabled == true
                        ? tpBrackets.ItemsList.Select(CreateTakeProfitSlTpHolder).ToList()
                        : [];

                    UpdateTitle();
                }
                finally
                {
                    mDisableChangeOfParameters = false;
                }
            }

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = Values.MultipleBracketsScreen,
                Parameters = new PluginParameters("callback", (Action<BracketsContainer, BracketsContainer>)callback)
                    .Add("slItems", mSlContainer)
                    .Add("tpItems", mTpContainer)
                    .Add("symbol", Symbol)
                    .Add("quantity", Quantity),
                Marker = mMarker
            });
        }

        private void UpdateTitle()
        {
            bool sl = StopLossItems?.Any() == true;
            bool tp = TakeProfitItems?.Any() == true;

            if (sl || tp)
            {
                string title = string.Empty;
                // Each item is shown as price then quantity, with percentages to at most two
                // decimals (33.3333 shows as 33.33%), and items are joined by commas.
                if (sl) title += "SL: " + GetTextForItems(mSlMeasurement, StopLossItems);
                if (tp) title += "TP: " + GetTextForItems(mTpMeasurement, TakeProfitItems);

                mPopupButton.Text = title;
                mPopupButton.AddClass(ClassReady);
            }
            else
            {
                mPopupButton.Text = "SL/TP";
                mPopupButton.RemoveClass(ClassReady);
            }
        }

        private void UpdateSLTP(ref BracketsContainer outBracketsContainer, IList<SlTpHolder> slTpHolders, QuantityMeasurement initialQtyMeasurement)
        {
            QuantityMeasurement qtyMeasure = initialQtyMeasurement;

            // Computed percentages are written back into the holders, so later rebuilds reuse the
            // stored percentage instead of deriving it again.
            if (qtyMeasure == QuantityMeasurement.Percentage)
            {
                foreach (var item in slTpHolders)
                    item.QuantityPercentage = GetQuantityOrPercentageOrDefaultValue(qtyMeasure, item);
            }

            // The container is enabled only when the list has items; each bracket's Qty holds a
            // percentage or an absolute quantity, depending on the measurement.
            outBracketsContainer = new BracketsContainer
            {
                Enabled = slTpHolders.Any(),
                QuantityMeasurement = qtyMeasure,
                ItemsList = slTpHolders.Select(b => new Bracket { Price = b.Price, Qty = GetQuantityOrPercentageOrDefaultValue(qtyMeasure, b), Trailing = b.IsTrailing }).ToList()
            };
        }

        private string GetTextForItems(QuantityMeasurement quantityMeasurement, IEnumerable<SlTpHolder> slTpHolders)
        {
            return string.Join(", ", slTpHolders.Select(b =>
            {
                // Formatting goes through Symbol, so a symbol must be set whenever items exist and
                // the title is built.
                string price = b.PriceMeasurement == PriceMeasurement.Offset ? Symbol.FormatOffset(b.Price) : Symbol.FormatPrice(b.Price);
                string separator = " ";
                string qtyValue = quantityMeasurement == QuantityMeasurement.Percentage ? $"{b.QuantityPercentage:0.##}%" : Symbol.FormatQuantity(b.Quantity);

                return $"{price}{separator}{qtyValue}";
            }));
        }

        private SlTpHolder CreateStopLossSlTpHolder(Bracket bracket)
        {
            // The price is always treated as an offset; only the quantity argument that matches
            // the measurement gets bracket.Qty and the other gets NaN. Only stop losses carry the
            // trailing flag.
            return SlTpHolder.CreateSL(bracket.Price, PriceMeasurement.Offset, bracket.Trailing, mSlMeasurement == QuantityMeasurement.QuoteCurrency ? bracket.Qty : double.NaN, mSlMeasurement == QuantityMeasurement.Percentage ? bracket.Qty : double.NaN);
        }

        private SlTpHolder CreateTakeProfitSlTpHolder(Bracket bracket)
        {
            return SlTpHolder.CreateTP(bracket.Price, PriceMeasurement.Offset, mTpMeasurement == QuantityMeasurement.QuoteCurrency ? bracket.Qty : double.NaN, mTpMeasurement == QuantityMeasurement.Percentage ? bracket.Qty : double.NaN);
        }
    }
}
