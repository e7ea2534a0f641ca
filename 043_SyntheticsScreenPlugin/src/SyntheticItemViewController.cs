/*
 * Edits one SyntheticItem as a row of HTML controls: a symbol lookup limited to synthetic symbols,
 * coefficient and trade ratio numerics, ask, bid, last and mark price labels, and a remove button.
 * Every edit writes straight into the item and then calls OnValueChanged. Choosing a symbol moves
 * the quote, last, day bar and mark subscriptions to that symbol, and those feed events refresh
 * the matching labels. OnInitialize wires the controls and OnPopulate renders them. Remove erases
 * the row and disposes it, which also detaches the symbol handlers.
 */
using System;
using System.Collections.Generic;
using App.Text;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SyntheticsScreenPlugin
{
    internal class SyntheticItemViewController : TemplateViewController
    {
        private readonly SymbolLookupViewController symbolLookup;
        private readonly NumericViewController coefficientNumeric;
        private readonly NumericViewController tradeRatioNumeric;
        private readonly PriceLabelViewController askLabel;
        private readonly PriceLabelViewController bidLabel;
        private readonly PriceLabelViewController lastLabel;
        private readonly PriceLabelViewController markLabel;
        private readonly ButtonViewController removeButton;
        private SyntheticItem syntheticItem;
        /// <summary>
        /// Mirrors the last SetErrorState value; it only drives the symbol lookup's error text.
        /// </summary>
        private bool errorState;
        /// <summary>
        /// Stays false until OnInitialize finishes, so symbol changes raised during setup do not
        /// reset the coefficient and trade ratio.
        /// </summary>
        private bool initialized;

        public string ControlId => ElementId;

        public SyntheticItem SyntheticItem
        {
            get => syntheticItem;
            private set => syntheticItem = value;
        }

        /// <summary>
        /// True shows a localized error on the symbol lookup; false clears it by passing an empty
        /// string.
        /// </summary>
        public bool SetErrorState
        {
            get => errorState;
            set
            {
                errorState = value;
                symbolLookup.SetError(value ? loc._(StringTable.쒧(), null, StringTable.쓚()) : string.Empty);
            }
        }

        /// <summary>
        /// Each child is bound to ElementId plus its own StringTable suffix, so rows stay separate
        /// on a page as long as their element ids differ. The ask and bid labels carry suffix HTML;
        /// the last and mark labels get none.
        /// </summary>
        public SyntheticItemViewController(IHtmlBindable bindable, SyntheticItem item, string elementId)
            : base(bindable, StringTable.쓣(), elementId)
        {
            SyntheticItem = item;
            symbolLookup = new SymbolLookupViewController(BindedObject, ElementId + StringTable.쒭());
            coefficientNumeric = new NumericViewController(BindedObject, ElementId + StringTable.쓇());
            tradeRatioNumeric = new NumericViewController(BindedObject, ElementId + StringTable.쒚());
            askLabel = new PriceLabelViewController(BindedObject, ElementId + StringTable.쒢(), StringTable.쓡());
            bidLabel = new PriceLabelViewController(BindedObject, ElementId + StringTable.쓒(), StringTable.쓹());
            lastLabel = new PriceLabelViewController(BindedObject, ElementId + StringTable.쓪(), string.Empty);
            markLabel = new PriceLabelViewController(BindedObject, ElementId + StringTable.쓘(), string.Empty);
            removeButton = new ButtonViewController(BindedObject, ElementId + StringTable.쒻());
        }

        /// <summary>
        /// Raised by the remove button's click, before the row erases and disposes itself.
        /// </summary>
        public event Action<SyntheticItemViewController> RemoveRequested;

        /// <summary>
        /// Labels are set to empty right after Initialize, so they start out showing only their
        /// suffix.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            askLabel.Initialize();
            askLabel.Text = string.Empty;
            bidLabel.Initialize();
            bidLabel.Text = string.Empty;
            lastLabel.Initialize();
            lastLabel.Text = string.Empty;
            markLabel.Initialize();
            markLabel.Text = string.Empty;
            symbolLookup.Initialize();
            // The handler is attached before SelectedSymbol is assigned. If that assignment raises
            // ValueChanged, the handler runs with initialized still false, so the saved
            // coefficient and trade ratio are kept while prices load and events subscribe.
            symbolLookup.ValueChanged += SymbolLookupOnValueChanged;
            symbolLookup.SelectedSymbol = SyntheticItem.Symbol;
            symbolLookup.Filtration = new SymbolLookupViewControllerFiltration
            {
                FiltrationType = SymbolLookupViewControllerFiltrationType.PluginName,
                SymbolTypelist = new List<SymbolType> { SymbolType.Synthetic }
            };
            coefficientNumeric.Initialize();
            coefficientNumeric.ValueChanged += CoefficientOnValueChanged;
            coefficientNumeric.Value = (decimal)SyntheticItem.Coefficient;
            tradeRatioNumeric.Initialize();
            tradeRatioNumeric.ValueChanged += TradeRatioOnValueChanged;
            tradeRatioNumeric.Value = (decimal)SyntheticItem.TradeRatio;
            UpdateNumericSettings();
            removeButton.Initialize();
            removeButton.Click += RemoveButtonOnClick;
            initialized = true;
        }

        /// <summary>
        /// Settings are recomputed before the values are reassigned, so the numerics show the
        /// stored values with the step and precision for the symbol's current load state.
        /// </summary>
        protected override void OnPopulate()
        {
            base.OnPopulate();
            symbolLookup.Populate();
            coefficientNumeric.Populate();
            tradeRatioNumeric.Populate();
            askLabel.Populate();
            bidLabel.Populate();
            lastLabel.Populate();
            markLabel.Populate();
            UpdateNumericSettings();
            coefficientNumeric.Value = (decimal)SyntheticItem.Coefficient;
            tradeRatioNumeric.Value = (decimal)SyntheticItem.TradeRatio;
        }

        /// <summary>
        /// Symbol events are detached first, while SyntheticItem.Symbol still names the subscribed
        /// symbol. Child handlers are removed before the children are disposed, and the base is
        /// disposed last.
        /// </summary>
        public override void Dispose()
        {
            UnsubscribeSymbol(SyntheticItem.Symbol);
            symbolLookup.ValueChanged -= SymbolLookupOnValueChanged;
            coefficientNumeric.ValueChanged -= CoefficientOnValueChanged;
            tradeRatioNumeric.ValueChanged -= TradeRatioOnValueChanged;
            removeButton.Click -= RemoveButtonOnClick;
            symbolLookup.Dispose();
            coefficientNumeric.Dispose();
            tradeRatioNumeric.Dispose();
            askLabel.Dispose();
            bidLabel.Dispose();
            lastLabel.Dispose();
            markLabel.Dispose();
            removeButton.Dispose();
            base.Dispose();
        }

        public override void Localize()
        {
            base.Localize();
            symbolLookup.Localize();
        }

        /// <summary>
        /// The value is written into the item even when it is zero. Zero only shows a localized
        /// error; any other value passes StringTable.쓊() to SetError.
        /// </summary>
        private void CoefficientOnValueChanged(ViewController sender)
        {
            SyntheticItem.Coefficient = (double)coefficientNumeric.Value;
            if (SyntheticItem.Coefficient == 0.0)
            {
                coefficientNumeric.SetError(loc._(StringTable.쓌(), null, StringTable.쓚()));
            }
            else
            {
                coefficientNumeric.SetError(StringTable.쓊());
            }
            OnValueChanged(null);
        }

        /// <summary>
        /// Follows the same rule as the coefficient: a zero value is still stored and only sets an
        /// error.
        /// </summary>
        private void TradeRatioOnValueChanged(ViewController sender)
        {
            SyntheticItem.TradeRatio = (double)tradeRatioNumeric.Value;
            if (SyntheticItem.TradeRatio == 0.0)
            {
                tradeRatioNumeric.SetError(loc._(StringTable.쓑(), null, StringTable.쓚()));
            }
            else
            {
                tradeRatioNumeric.SetError(StringTable.쓊());
            }
            OnValueChanged(null);
        }

        /// <summary>
        /// Moves the subscriptions from the old symbol to the newly selected one. The labels are
        /// cleared in between, so no price from the old symbol remains.
        /// </summary>
        private void SymbolLookupOnValueChanged(ViewController sender)
        {
            UnsubscribeSymbol(SyntheticItem.Symbol);
            ClearPrices();
            // Computed before the item's symbol is overwritten. It is true only after
            // initialization and only when the selection actually differs.
            bool flag = initialized && SyntheticItem.Symbol != symbolLookup.SelectedSymbol;
            SyntheticItem.Symbol = symbolLookup.SelectedSymbol;
            // Runs before the defaults below, so the new trade ratio uses the new symbol's step
            // and precision.
            UpdateNumericSettings();
            if (flag && SyntheticItem.Symbol != null)
            {
                // Picking a different symbol resets the coefficient to 1 and the trade ratio to
                // that symbol's MinLot.
                coefficientNumeric.Value = 1m;
                tradeRatioNumeric.Value = (decimal)SyntheticItem.Symbol.MinLot;
            }
            // Fills all three price groups at once. UpdatePrices changes nothing when the symbol
            // is null.
            UpdatePrices(updateQuote: true, updateLast: true, updateMark: true);
            SubscribeSymbol(SyntheticItem.Symbol);
            OnValueChanged(null);
        }

        /// <summary>
        /// The coefficient always allows 9 decimals in steps of 10^-9 (0.000000001). The trade
        /// ratio follows the symbol only once its State is Fully. Its step is LotStep when the
        /// boolean setting under StringTable.쒈() is true and NotionalValueStep otherwise, and its
        /// decimal places come from that step. In every other case it takes whole numbers in steps
        /// of 1.
        /// </summary>
        private void UpdateNumericSettings()
        {
            coefficientNumeric.DecimalPlaces = 9;
            coefficientNumeric.Increment = (decimal)Math.Pow(10.0, -9.0);
            if (SyntheticItem.Symbol != null && SyntheticItem.Symbol.State == BusinessObjectState.Fully)
            {
                decimal step = ((bool)TradingPlatform.PresentationLayer.Plugins.Application.Instance.Settings.GetSettingValue(StringTable.쒈()) ? (decimal)SyntheticItem.Symbol.LotStep : (decimal)SyntheticItem.Symbol.NotionalValueStep);
                tradeRatioNumeric.DecimalPlaces = TradingPlatform.BusinessLayer.Utils.CoreMath.GetValuePrecision(step);
                tradeRatioNumeric.Increment = step;
            }
            else
            {
                tradeRatioNumeric.DecimalPlaces = 0;
                tradeRatioNumeric.Increment = 1m;
            }
        }

        private void SymbolOnNewLast(Symbol symbol, Last last)
        {
            UpdatePrices(updateQuote: false, updateLast: true, updateMark: false);
        }

        private void SymbolOnNewQuote(Symbol symbol, Quote quote)
        {
            UpdatePrices(updateQuote: true, updateLast: false, updateMark: false);
        }

        /// <summary>
        /// A new day bar refreshes every label; each other feed handler refreshes only its own
        /// group.
        /// </summary>
        private void SymbolOnNewDayBar(Symbol symbol, DayBar dayBar)
        {
            UpdatePrices(updateQuote: true, updateLast: true, updateMark: true);
        }

        private void SymbolOnNewMark(Symbol symbol, Mark mark)
        {
            UpdatePrices(updateQuote: false, updateLast: false, updateMark: true);
        }

        /// <summary>
        /// Each flag selects a label group, with quote covering both ask and bid. Any exception is
        /// swallowed, so labels written before it keep their new text and the rest keep their old
        /// text.
        /// </summary>
        private void UpdatePrices(bool updateQuote, bool updateLast, bool updateMark)
        {
            try
            {
                if (SyntheticItem.Symbol == null)
                {
                    return;
                }
                if (updateQuote)
                {
                    askLabel.Text = SyntheticItem.Symbol.FormatPrice(SyntheticItem.Symbol.Ask);
                    bidLabel.Text = SyntheticItem.Symbol.FormatPrice(SyntheticItem.Symbol.Bid);
                }
                if (updateLast)
                {
                    lastLabel.Text = SyntheticItem.Symbol.FormatPrice(SyntheticItem.Symbol.Last);
                }
                if (updateMark)
                {
                    markLabel.Text = SyntheticItem.Symbol.FormatPrice(SyntheticItem.Symbol.Mark);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Listeners are notified while the row is still intact; only then does it erase its HTML
        /// and dispose itself.
        /// </summary>
        private void RemoveButtonOnClick(object sender, EventArgs e)
        {
            RemoveRequested?.Invoke(this);
            Remove();
        }

        /// <summary>
        /// Erases this row's element from the page, then disposes, which also unsubscribes from the
        /// symbol.
        /// </summary>
        public void Remove()
        {
            BindedObject.UpdateHtml(ElementId, HtmlAction.Erase, string.Empty);
            Dispose();
        }

        private void SubscribeSymbol(Symbol symbol)
        {
            if (symbol != null)
            {
                SyntheticItem.Symbol.NewQuote += SymbolOnNewQuote;
                SyntheticItem.Symbol.NewLast += SymbolOnNewLast;
                SyntheticItem.Symbol.NewDayBar += SymbolOnNewDayBar;
                SyntheticItem.Symbol.NewMark += SymbolOnNewMark;
            }
        }

        private void UnsubscribeSymbol(Symbol symbol)
        {
            if (symbol != null)
            {
                SyntheticItem.Symbol.NewQuote -= SymbolOnNewQuote;
                SyntheticItem.Symbol.NewLast -= SymbolOnNewLast;
                SyntheticItem.Symbol.NewDayBar -= SymbolOnNewDayBar;
                SyntheticItem.Symbol.NewMark -= SymbolOnNewMark;
            }
        }

        /// <summary>
        /// Empty text makes each PriceLabelViewController show only its suffix.
        /// </summary>
        private void ClearPrices()
        {
            askLabel.Text = string.Empty;
            bidLabel.Text = string.Empty;
            lastLabel.Text = string.Empty;
            markLabel.Text = string.Empty;
        }
    }
}
