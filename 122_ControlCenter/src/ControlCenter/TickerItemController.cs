/*
 * Renders one ticker entry from a template: the symbol name, a price text and a change value, with
 * a colour class on the price element. UpdateData reads the provider's symbol and pushes values
 * through the PriceText, ChangeValue and PriceColorClass setters. Each setter writes to its child
 * element only when the value differs from the cached one. The lastPrice, lastBid, lastAsk and
 * lastChange fields remember the numbers last shown so unchanged ticks skip formatting, and a fake
 * symbol resets them and shows placeholder text. Dispose removes the element from the page.
 */
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter
{
    internal sealed class TickerItemController : TemplateViewController
    {
        private const string DefaultTemplateId = "tickerItem";
        private const string NoDataText = "No data";
        private const string GreenClass = "green";
        private const string RedClass = "red";
        private const string NoDataClass = "nodata";
        private string priceText;
        private string priceColorClass;
        private string changeValue;
        private SymbolDataProvider dataProvider;
        private TickerValueType additionalValueType;
        /// <summary>
        /// Values last shown; null means nothing has been shown yet, so the first value never
        /// passes the unchanged check.
        /// </summary>
        private double? lastChange;
        private double? lastPrice;
        private double? lastBid;
        private double? lastAsk;

        /// <summary>
        /// Write-only: the name is pushed to a child element whose id is ElementId plus a suffix,
        /// and it is not stored.
        /// </summary>
        public string Name
        {
            set
            {
                base.BindedObject.UpdateHtml(base.ElementId + a.n.쓢쓂(), HtmlAction.SetText, value);
            }
        }

        public string PriceText
        {
            get
            {
                return priceText;
            }
            set
            {
                if (priceText != value)
                {
                    priceText = value;
                    base.BindedObject.UpdateHtml(base.ElementId + a.n.쓢쒽(), HtmlAction.SetText, value);
                }
            }
        }

        public string PriceColorClass
        {
            get
            {
                return priceColorClass;
            }
            set
            {
                if (priceColorClass != value)
                {
                    // The old class is removed before the new one is added, so at most one class
                    // set through this property stays on the element; null or empty clears it.
                    if (!string.IsNullOrEmpty(priceColorClass))
                    {
                        base.BindedObject.UpdateHtml(base.ElementId + a.n.쓢쒽(), HtmlAction.RemoveClass, priceColorClass);
                    }
                    priceColorClass = value;
                    if (!string.IsNullOrEmpty(value))
                    {
                        base.BindedObject.UpdateHtml(base.ElementId + a.n.쓢쒽(), HtmlAction.AddClass, value);
                    }
                }
            }
        }

        public string ChangeValue
        {
            get
            {
                return changeValue;
            }
            set
            {
                if (changeValue != value)
                {
                    changeValue = value;
                    base.BindedObject.UpdateHtml(base.ElementId + a.n.쓢쓨(), HtmlAction.SetText, value);
                }
            }
        }

        public SymbolDataProvider DataProvider
        {
            get
            {
                return dataProvider;
            }
            private set
            {
                dataProvider = value;
            }
        }

        public TickerValueType AdditionalValueType
        {
            get
            {
                return additionalValueType;
            }
            private set
            {
                additionalValueType = value;
            }
        }

        /// <summary>
        /// Dispose does not dispose the provider passed here.
        /// </summary>
        public TickerItemController(IHtmlBindable bindable, SymbolDataProvider dataProvider, TickerValueType additionalValueType, string templateId = "tickerItem", string parentId = null) : base(bindable, templateId, parentId)
        {
            DataProvider = dataProvider;
            AdditionalValueType = additionalValueType;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            Name = DataProvider.Symbol.Name;
            UpdateData();
        }

        public override void Dispose()
        {
            // Removes the element itself from the page before the base cleanup.
            base.BindedObject.UpdateHtml(base.ElementId, HtmlAction.Remove, string.Empty);
            base.Dispose();
        }

        public void UpdateData()
        {
            // Symbols in states other than Normal or Fake leave the displayed values untouched.
            if (DataProvider.Symbol.State == BusinessObjectState.Normal)
            {
                if (DataProvider.Symbol.HistoryType == HistoryType.Last)
                {
                    UpdatePrice(DataProvider.Symbol.Last);
                }
                else if (DataProvider.Symbol.HistoryType == HistoryType.Mark)
                {
                    UpdatePrice(DataProvider.Symbol.Mark);
                }
                else
                {
                    UpdatePrice(DataProvider.Symbol.Bid, DataProvider.Symbol.Ask);
                }
                switch (AdditionalValueType)
                {
                    case TickerValueType.ChangePercentage:
                        // Colour follows the sign: one class for positive, one for negative and a
                        // third for zero. NaN compares false both ways, so it also gets the third
                        // class along with an empty change text.
                        if (ShouldUpdateChange(DataProvider.Symbol.ChangePercentage))
                        {
                            if (double.IsNaN(DataProvider.Symbol.ChangePercentage))
                            {
                                ChangeValue = string.Empty;
                            }
                            else
                            {
                                ChangeValue = DataProvider.Symbol.ChangePercentage.Format(2, false) + a.n.쓢쒎();
                            }
                            if (DataProvider.Symbol.ChangePercentage > 0.0)
                            {
                                PriceColorClass = a.n.쓢쓔();
                            }
                            else if (DataProvider.Symbol.ChangePercentage < 0.0)
                            {
                                PriceColorClass = a.n.쓢쓓();
                            }
                            else
                            {
                                PriceColorClass = a.n.쓢쓫();
                            }
                        }
                        break;
                    case TickerValueType.Change:
                        if (ShouldUpdateChange(DataProvider.Symbol.Change))
                        {
                            if (double.IsNaN(DataProvider.Symbol.Change))
                            {
                                ChangeValue = string.Empty;
                            }
                            else
                            {
                                // The absolute change uses the symbol's own price formatting,
                                // unlike the percentage branch.
                                ChangeValue = DataProvider.Symbol.FormatPrice(DataProvider.Symbol.Change);
                            }
                            if (DataProvider.Symbol.Change > 0.0)
                            {
                                PriceColorClass = a.n.쓢쓔();
                            }
                            else if (DataProvider.Symbol.Change < 0.0)
                            {
                                PriceColorClass = a.n.쓢쓓();
                            }
                            else
                            {
                                PriceColorClass = a.n.쓢쓫();
                            }
                        }
                        break;
                }
            }
            else if (DataProvider.Symbol.State == BusinessObjectState.Fake)
            {
                // Clearing the cached prices makes the next Normal update redraw the price even if
                // it equals the value shown before.
                lastAsk = (lastBid = (lastPrice = null));
                PriceText = a.n.쓢쑼();
                ChangeValue = string.Empty;
                PriceColorClass = a.n.쓢쓫();
            }
        }

        private void UpdatePrice(double price)
        {
            double? previous = lastPrice;
            // A second call with 101.5 returns here; a first call, with lastPrice null, continues.
            if ((previous.GetValueOrDefault() == price) && previous.HasValue)
            {
                return;
            }
            bool isNaN = double.IsNaN(price);
            // NaN never equals itself, so repeated NaN prices get past the check above; this check
            // stops them once the placeholder is already shown.
            if (isNaN && PriceText == a.n.쓢쑼())
            {
                return;
            }
            lastPrice = price;
            if (isNaN)
            {
                PriceText = a.n.쓢쑼();
            }
            else
            {
                PriceText = DataProvider.Symbol.FormatPrice(price);
            }
        }

        private void UpdatePrice(double bid, double ask)
        {
            bool isNaN;
            double? previous = lastBid;
            // Returns early only when bid and ask both match and the placeholder is not shown. A
            // repeated bid 1.10 and ask 1.11 returns, but a changed ask redraws.
            if ((previous.GetValueOrDefault() == bid) && previous.HasValue)
            {
                previous = lastAsk;
                if ((previous.GetValueOrDefault() == ask) && previous.HasValue && PriceText != a.n.쓢쑼())
                {
                    return;
                }
            }
            // The placeholder is used only when both sides are NaN; with just the ask NaN the bid
            // is still formatted.
            isNaN = (double.IsNaN(bid) && double.IsNaN(ask));
            if (isNaN && PriceText == a.n.쓢쑼())
            {
                return;
            }
            lastBid = bid;
            lastAsk = ask;
            if (isNaN)
            {
                PriceText = a.n.쓢쑼();
                return;
            }
            // The displayed price is the bid, with fallback text if formatting yields null; the
            // ask only takes part in change detection.
            PriceText = DataProvider.Symbol.FormatPrice(bid) ?? a.n.쒽();
        }

        private bool ShouldUpdateChange(double change)
        {
            double? previous = lastChange;
            // Unchanged values are skipped unless the text was cleared, and NaN stops once the
            // text is already empty. Otherwise the new value is cached and the caller redraws.
            if ((previous.GetValueOrDefault() == change) && previous.HasValue && ChangeValue != string.Empty)
            {
                return false;
            }
            if (double.IsNaN(change) && ChangeValue == string.Empty)
            {
                return false;
            }
            lastChange = change;
            return true;
        }
    }
}
