/*
 * Builds one table row from a paper order request. It gives the greeks base class the request's
 * symbol, its quantity and a price chosen from the order type's behavior, and turns column indexes
 * into a pair of raw value and display text. Subscribe attaches one handler to the symbol's last,
 * quote and day bar events, and that handler calls OnUpdate so the row refreshes. ReplaceSymbol
 * unsubscribes from the old symbol, assigns the new one and then subscribes again. Dispose
 * unsubscribes before the base class disposes.
 */
using System;
using global::OptionAnalyticsPanel.Localization;
using TradingPlatform.BusinessLayer;
using global::OptionAnalyticsPanel.Business;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using global::OptionAnalyticsPanel.InnerRenderers;

namespace OptionAnalyticsPanel.InnerRenderers.Items
{
    class PaperGroupRendererItem : global::OptionAnalyticsPanel.Columns.AbstractTabularColumns.GreeksTableItem
    {
        /// <summary>
        /// Virtual group
        /// </summary>
        public const string VirtualGroupName = "#99999999 Paper positions";
        private PaperModifyRequest request;
        /// <summary>
        /// Set to true by Subscribe. While it is false, Unsubscribe does nothing, so calling
        /// Unsubscribe before any Subscribe is harmless.
        /// </summary>
        private bool subscribed;
        public PaperModifyRequest Request
        {
            get
            {
                return request;
            }
            private set
            {
                request = value;
            }
        }
        /// <summary>
        /// Yields null when there is no request, which leaves the greeks without a symbol.
        /// </summary>
        protected override Symbol GetSymbolForGreeksCalculation => Request?.Symbol;
        public override Symbol CurrentSymbol
        {
            get => this.Request?.Symbol;
            set { }
        }
        /// <summary>
        /// Passes the request quantity unchanged whatever the side, unlike the real position row,
        /// which negates non-buy quantities.
        /// </summary>
        protected override double GetQuontityForGreeksCalculation => Request.Quantity;
        /// <summary>
        /// A request with a StrategyId counts as a strategy item, and column 34 then shows that id
        /// instead of the deleted text.
        /// </summary>
        public bool IsStrategyItem => Request.StrategyId != null;
        /// <summary>
        /// Picks the price the greeks are computed at. Market orders use the live CurrentPrice,
        /// stop orders use TriggerPrice, and limit and trailing stop orders use Price. A missing
        /// request, a missing order type or an unspecified behavior gives NaN.
        /// </summary>
        protected override double GetPriceForGreeksCalculation
        {
            get
            {
                if (Request == null) return double.NaN;
                if (Request.OrderType == null) return double.NaN;
                switch (Request.OrderType.Behavior)
                {
                    case OrderTypeBehavior.Market:
                        return CurrentPrice;
                    case OrderTypeBehavior.Stop:
                        return Request.TriggerPrice;
                    case OrderTypeBehavior.Limit:
                    case OrderTypeBehavior.TrailingStop:
                        return Request.Price;
                    case OrderTypeBehavior.Unspecified:
                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// A buy reads the symbol's Bid and a sell reads its Ask. A missing symbol or quote falls
        /// back to NaN.
        /// </summary>
        private double CurrentPrice => (Request.Side == Side.Buy ? Request.Symbol?.Bid : Request.Symbol?.Ask) ?? double.NaN;
        /// <summary>
        /// This is the reverse of CurrentPrice: a sell reads Bid and a buy reads Ask. For example,
        /// with Bid 1.20 and Ask 1.25, a market buy prices its greeks at 1.20, while column 8 shows
        /// an open price of 1.25.
        /// </summary>
        private double PaperOpenPrice => (Request.Side == Side.Sell ? Request.Symbol?.Bid : Request.Symbol?.Ask) ?? double.NaN;
        public PaperGroupRendererItem(PaperModifyRequest r)
        {
            Request = r;
        }

        /// <summary>
        /// Returns the raw value and the display text for one column. When RequireFormattedValue is
        /// true, a missing display text is filled in from the value at the end. Without a request,
        /// both parts are null.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;
            if (Request == null)
                return (value, formattedValue);
            // Column indexes are shared with the real position row. Indexes with no case here,
            // such as 0, 16, 18 to 20 and 23, leave both parts null.
            switch (columnIndex)
            {
                case 1:
                    {
                        if (Request.Symbol != null)
                            value = Request.Symbol.Name;
                    }
                    break;
                case 2:
                    {
                        if (Request.Symbol != null)
                            value = Request.Symbol.Description;
                    }
                    break;
                case 3:
                    {
                        if (Request.Symbol != null)
                            value = Request.Symbol.SymbolType;
                    }
                    break;
                case 4:
                    {
                        // With no expiration, the value is NaN. The fallback step at the end then
                        // shows it as empty text.
                        if (Request.Symbol != null && Request.Symbol.ExpirationDate != default(DateTime))
                        {
                            value = Request.Symbol.ExpirationDate.ToShortDateString();
                        }
                        else
                        {
                            value = double.NaN;
                        }
                    }
                    break;
                case 5:
                    {
                        // A strike of zero is shown as empty text by the fallback step, because
                        // zero counts as a default double.
                        value = Request.Symbol.StrikePrice;
                    }
                    break;
                case 6:
                    {
                        value = Request.Side;
                    }
                    break;
                case 7:
                    {
                        value = Request.Quantity;
                    }
                    break;
                case 8:
                    {
                        // Non-market orders show their own Price. Market orders have no fixed
                        // price, so they show PaperOpenPrice, the side of the quote they would
                        // fill against.
                        var openPrice = Request.Price;
                        if (Request.OrderType != null && Request.OrderType.Behavior == OrderTypeBehavior.Market)
                        {
                            openPrice = PaperOpenPrice;
                        }
                        value = openPrice;
                        formattedValue = Request.Symbol.FormatPrice(openPrice);
                    }
                    break;
                case 9:
                    {
                        // Columns 9 to 15 have no data for a paper request, so they report zero
                        // with empty text.
                        value = 0d;
                        formattedValue = string.Empty;
                    }
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    {
                        value = 0d;
                        formattedValue = string.Empty;
                    }
                    break;
                case 17:
                    {
                        // Values the request at the same price the greeks use. If that price is
                        // NaN, the text stays null, and the fallback step then turns the NaN into
                        // empty text.
                        var val = Request.Symbol.CalculateValue(Request.Side, GetPriceForGreeksCalculation, Request.Quantity);
                        value = val;
                        if (!double.IsNaN(val))
                            formattedValue = Request.Symbol.QuotingCurrency?.FormatPriceWithCurrency(val, true);
                    }
                    break;
                case 21:
                    {
                        value = Request.OrderTypeId;
                        // The value is the raw order type id, while the text is the formatted name
                        // resolved with the request's connection and position.
                        formattedValue = OrderType.Format(Request.OrderTypeId, Request.ConnectionId, Request.PositionId, null);
                    }
                    break;
                case 22:
                    {
                        value = Request.TriggerPrice;
                        formattedValue = Request.Symbol.FormatPrice(Request.TriggerPrice);
                    }
                    break;
                case 24:
                    {
                        // IV is stored as a fraction and shown scaled by 100 with a percent
                        // suffix. For example, 0.2534 becomes 25.34 before formatting. A NaN
                        // leaves the text to the fallback step, which shows it as empty.
                        value = IV;
                        if (!double.IsNaN(this.IV))
                        {
                            formattedValue = (100.0 * IV)
                                       .Format(2, false) + Strings.Percent();
                        }
                    }
                    break;
                case 25:
                    {
                        value = Delta;
                        if (!double.IsNaN(Delta))
                        {
                            formattedValue = OptionDeskHelper.FormatGreek(Delta);
                        }
                    }
                    break;
                case 26:
                    {
                        value = Gamma;
                        if (!double.IsNaN(Gamma))
                        {
                            formattedValue = OptionDeskHelper.FormatGreek(Gamma);
                        }
                    }
                    break;
                case 27:
                    {
                        value = Theta;
                        if (!double.IsNaN(Theta))
                        {
                            formattedValue = OptionDeskHelper.FormatGreek(Theta);
                        }
                    }
                    break;
                case 28:
                    {
                        value = Vega;
                        if (!double.IsNaN(Vega))
                        {
                            formattedValue = OptionDeskHelper.FormatGreek(Vega);
                        }
                    }
                    break;
                case 29:
                    {
                        value = Rho;
                        if (!double.IsNaN(Rho))
                        {
                            formattedValue = OptionDeskHelper.FormatGreek(Rho);
                        }
                    }
                    break;
                case 30:
                    {
                        if (Request.Symbol != null && Request.Symbol.ExpirationDate != default(DateTime))
                        {
                            // Days to expiry are computed only when an expiration date is set.
                            // Otherwise the value is 0 with empty text.
                            value = OptionMath.CalculateDaysToExpire(Request.Symbol.ExpirationDate);
                        }
                        else
                        {
                            value = 0;
                            formattedValue = string.Empty;
                        }
                    }
                    break;
                case 31:
                    {
                        value = Request.IsSelected;
                    }
                    break;
                case 32:
                    {
                        // Columns 32 and 33 are localized labels in upper case, read in the paper
                        // localization context.
                        value = loc._(Strings.Paper(), null, Strings.PaperLocalizationContext()).ToUpper();
                    }
                    break;
                case 33:
                    {
                        value = loc._(Strings.Yellow(), null, Strings.PaperLocalizationContext()).ToUpper();
                    }
                    break;
                case 34:
                    {
                        // Strategy items show their strategy id, and all other items show the
                        // deleted text.
                        value = this.IsStrategyItem ? Request.StrategyId : Strings.Deleted();
                    }
                    break;
                // Column 0, the account column in the real row, has nothing to show for a paper
                // request.
                case 0:
                default:
                    {
                    }
                    break;
            }
            // Fills in the text only when the caller asks for it and no case has set it. A double
            // that is NaN or default shows as empty text, and any other value uses ToString. For
            // example, a quantity of 0 shows blank and a Side shows its enum name.
            if (RequireFormattedValue && formattedValue == null && value != null)
            {
                if (value is double val && val.IsNanOrDefault())
                {
                    formattedValue = string.Empty;
                }
                else
                {
                    formattedValue = value.ToString();
                }
            }
            return (value, formattedValue);
        }
        /// <summary>
        /// Replaces the request without calling Unsubscribe or Subscribe, so any handlers stay on
        /// the symbol they were attached to.
        /// </summary>
        internal void UpdateRequest(PaperModifyRequest r)
        {
            Request = r;
        }
        /// <summary>
        /// Requires both a request and a symbol, or no handlers are attached. Each call adds the
        /// handlers again, so calling it twice without Unsubscribe makes every event call OnUpdate
        /// twice.
        /// </summary>
        public virtual void Subscribe()
        {
            if (Request == null || Request.Symbol == null)
            {
                return;
            }
            Request.Symbol.NewLast += OnSymbolData;
            Request.Symbol.NewQuote += OnSymbolData;
            Request.Symbol.NewDayBar += OnSymbolData;
            subscribed = true;
        }
        public virtual void Unsubscribe()
        {
            if (Request != null && Request.Symbol != null && subscribed)
            {
                Request.Symbol.NewLast -= OnSymbolData;
                Request.Symbol.NewQuote -= OnSymbolData;
                Request.Symbol.NewDayBar -= OnSymbolData;
            }
        }
        /// <summary>
        /// Order matters here: Unsubscribe must run before the assignment, because it reads
        /// Request.Symbol to find the old symbol's events.
        /// </summary>
        public void ReplaceSymbol(Symbol symbol)
        {
            Unsubscribe();
            Request.Symbol = symbol;
            Subscribe();
        }
        /// <summary>
        /// One handler serves the last, quote and day bar events. It ignores its arguments and just
        /// asks the base class to refresh.
        /// </summary>
        private void OnSymbolData(Symbol symbol, MessageQuote quote)
        {
            OnUpdate();
        }
        /// <summary>
        /// Detaches the symbol handlers first, so a disposed row no longer receives symbol updates.
        /// </summary>
        public override void Dispose()
        {
            Unsubscribe();
            base.Dispose();
        }
    }
}
