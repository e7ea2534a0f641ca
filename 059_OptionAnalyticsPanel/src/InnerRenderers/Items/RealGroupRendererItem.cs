/*
 * Builds one table row from a live trading Position. The greeks base class gets the position's
 * symbol, its quantity signed negative for any side other than buy, and its open price. The
 * constructor attaches handlers to position updates, quotes for the position's symbol and
 * platform-wide order additions, and each handler calls OnUpdate. Dispose detaches all three
 * before disposing the base class. GetCellValue maps column indexes to a raw value and display
 * text, read mostly from the position, and ends with the same fallback formatting step as the
 * paper row.
 */
using global::OptionAnalyticsPanel.Localization;
using System;
using global::OptionAnalyticsPanel.Business;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using global::OptionAnalyticsPanel.InnerRenderers;

namespace OptionAnalyticsPanel.InnerRenderers.Items
{
    class RealGroupRendererItem : global::OptionAnalyticsPanel.Columns.AbstractTabularColumns.GreeksTableItem
    {
        /// <summary>
        /// Virtual group
        /// </summary>
        public const string VirtualGroupName = "#88888888 Real positions";
        /// <summary>
        /// Set once in the constructor and also stored as the base DataObject. Every handler and
        /// cell reads from it.
        /// </summary>
        protected readonly Position position;
        /// <summary>
        /// The setter ignores assignments, so the account always follows the position.
        /// </summary>
        public override Account CurrentAccount
        {
            get => position?.Account;
            set { }
        }
        public override Symbol CurrentSymbol
        {
            get => position?.Symbol;
            set { }
        }
        protected override Symbol GetSymbolForGreeksCalculation => position.Symbol;
        /// <summary>
        /// Non-buy positions count as negative exposure. For example, a sell of 5 gives -5 and a
        /// buy of 5 gives 5.
        /// </summary>
        protected override double GetQuontityForGreeksCalculation
        {
            get
            {
                if (position.Side != Side.Buy)
                {
                    return -position.Quantity;
                }
                return position.Quantity;
            }
        }
        /// <summary>
        /// Greeks for a live position are priced at its open price, not at the current quote.
        /// </summary>
        protected override double GetPriceForGreeksCalculation { get => position.OpenPrice; }
        /// <summary>
        /// Subscribes to position updates, quotes of its symbol and all order additions
        /// platform-wide; Dispose detaches these handlers.
        /// </summary>
        public RealGroupRendererItem(Position position)
        {
            this.position = position;
            base.DataObject = position;
            position.Updated += OnPositionUpdated;
            // Assumes the position has a symbol, since the quote handler is attached to it without
            // a null check.
            position.Symbol.NewQuote += OnNewQuote;
            Core.Instance.OrderAdded += OnOrderAdded;
        }
        /// <summary>
        /// Because OrderAdded fires for every order on the platform, only orders with the same
        /// connection id and position id as this position trigger a refresh.
        /// </summary>
        private void OnOrderAdded(Order order)
        {
            {
                if (position.ConnectionId == order.ConnectionId && position.Id == order.PositionId)
                {
                    OnUpdate();
                }
            }
        }
        /// <summary>
        /// Every new quote for the symbol refreshes the row, so greeks and prices follow the
        /// market.
        /// </summary>
        private void OnNewQuote(Symbol symbol, Quote quote)
        {
            OnUpdate();
        }
        private void OnPositionUpdated(Position updatedPosition)
        {
            OnUpdate();
        }
        /// <summary>
        /// Removes exactly the three handlers the constructor added. Until OrderAdded is detached,
        /// Core.Instance holds a reference to this item through the delegate.
        /// </summary>
        public override void Dispose()
        {
            position.Updated -= OnPositionUpdated;
            position.Symbol.NewQuote -= OnNewQuote;
            Core.Instance.OrderAdded -= OnOrderAdded;
            base.Dispose();
        }

        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;
            if (position == null)
                return (value, formattedValue);
            // This switch has no default case. Columns without a case, such as 21 to 23, 31 and
            // 33, return null for both parts.
            switch (columnIndex)
            {
                // Only the real row fills column 0, with the owning account's name.
                case 0:
                    {
                        value = position.Account.Name;
                    }
                    break;
                case 1:
                    {
                        value = position.Symbol.Name;
                    }
                    break;
                case 2:
                    {
                        value = position.Symbol.Description;
                    }
                    break;
                case 3:
                    {
                        value = position.Symbol.SymbolType;
                    }
                    break;
                case 4:
                    {
                        // The text shows the expiration converted to the selected time zone. The
                        // value is the date part of the unconverted expiration, so near midnight
                        // the two can differ by a day. An unset expiration gives empty text.
                        if (position.Symbol.ExpirationDate == default(DateTime))
                        {
                            formattedValue = string.Empty;
                        }
                        else
                        {
                            formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(position.Symbol.ExpirationDate).ToShortDateString();
                        }
                        value = position.Symbol.ExpirationDate.Date;
                    }
                    break;
                case 5:
                    {
                        // A strike of zero shows empty text but keeps 0 as the value.
                        if (position.Symbol.StrikePrice == 0)
                        {
                            formattedValue = string.Empty;
                        }
                        value = position.Symbol.StrikePrice;
                    }
                    break;
                case 6:
                    {
                        // Any side other than Buy is labelled Short.
                        formattedValue = position.Side == Side.Buy ? loc._(Strings.Long(), null, Strings.RealLocalizationContext()) : loc._(Strings.Short(), null, Strings.RealLocalizationContext());
                        value = position.Side;
                    }
                    break;
                case 7:
                    {
                        // Shows the same signed quantity that the greeks use, formatted by the
                        // symbol.
                        double quantity = position.Side == Side.Buy ? position.Quantity : -position.Quantity;
                        value = quantity;
                        formattedValue = position.Symbol.FormatQuantity(quantity, true, false);
                    }
                    break;
                case 8:
                    {
                        value = position.OpenPrice;
                        // The open price uses maximum precision, while column 9 formats the
                        // current price with the symbol's normal precision.
                        formattedValue = position.Symbol.FormatPriceWithMaxPrecision(position.OpenPrice);
                    }
                    break;
                case 9:
                    {
                        double price = position.CurrentPrice;
                        value = price;
                        formattedValue = position.Symbol.FormatPrice(price);
                    }
                    break;
                case 10:
                    {
                        // A missing PnL amount shows empty text, and the value is the column's
                        // default from the base class. Columns 11, 12 and 16 follow the same rule
                        // for fees, net PnL and swaps.
                        if (position.GrossPnL == null)
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            formattedValue = position.GrossPnL.Format();
                            value = position.GrossPnL.Value;
                        }
                    }
                    break;
                case 11:
                    {
                        if (position.Fee == null)
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            formattedValue = position.Fee.Format();
                            value = position.Fee.Value;
                        }
                    }
                    break;
                case 12:
                    {
                        if (position.NetPnL == null)
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            formattedValue = position.NetPnL.Format();
                            value = position.NetPnL.Value;
                        }
                    }
                    break;
                case 13:
                    {
                        // Ticks are shown only when a gross PnL exists, even though they are read
                        // from GrossPnLTicks.
                        if (position.GrossPnL == null)
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            double ticks = position.GrossPnLTicks;
                            value = ticks;
                            formattedValue = position.Symbol.FormatOffset(ticks, Strings.Ticks());
                        }
                    }
                    break;
                case 14:
                    {
                        // The stop loss column shows the stop order's trigger price, while the
                        // take profit column below shows its limit Price.
                        var sl = position.StopLoss;
                        if (sl != null)
                        {
                            value = sl.TriggerPrice;
                            formattedValue = position.Symbol.FormatPrice(sl.TriggerPrice);
                        }
                        else
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                    }
                    break;
                case 15:
                    {
                        var tp = position.TakeProfit;
                        if (tp != null)
                        {
                            value = tp.Price;
                            formattedValue = position.Symbol.FormatPrice(tp.Price);
                        }
                        else
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                    }
                    break;
                case 16:
                    {
                        if (position.Swaps == null)
                        {
                            formattedValue = String.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            formattedValue = position.Swaps.Format();
                            value = position.Swaps.Value;
                        }
                    }
                    break;
                case 17:
                    {
                        // Column 17 values the position at its open price and column 18 at its
                        // current price, both with its side and unsigned quantity.
                        var val = position.Symbol.CalculateValue(position.Side, position.OpenPrice, position.Quantity);
                        formattedValue = position.Symbol.QuotingCurrency.FormatPriceWithCurrency(val, true);
                        value = val;
                    }
                    break;
                case 18:
                    {
                        var val = position.Symbol.CalculateValue(position.Side, position.CurrentPrice, position.Quantity);
                        formattedValue = position.Symbol.QuotingCurrency.FormatPriceWithCurrency(val, true);
                        value = val;
                    }
                    break;
                case 19:
                    {
                        // An unset open time shows empty text. Otherwise the value is converted to
                        // the selected time zone, and the fallback step at the end turns it into
                        // text with ToString.
                        if (position.OpenTime == default(DateTime))
                        {
                            formattedValue = string.Empty;
                            value = GetDefaultValueForColumn(columnIndex);
                        }
                        else
                        {
                            value = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(position.OpenTime);
                        }
                    }
                    break;
                case 20:
                    {
                        value = position.Id;
                    }
                    break;
                case 24:
                    {
                        // IV is a fraction shown times 100 with a percent suffix, for example
                        // 0.2534 as 25.34. A NaN is left to the fallback step, which shows it as
                        // empty text.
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
                        // Days to expiry need an expiration date, which non-option symbols may
                        // lack. Without one, the value is 0 with empty text.
                        if (position.Symbol != null && position.Symbol.ExpirationDate != default(DateTime))
                        {
                            value = OptionMath.CalculateDaysToExpire(position.Symbol.ExpirationDate);
                        }
                        else
                        {
                            value = 0;
                            formattedValue = string.Empty;
                        }
                    }
                    break;
                // A localized upper-case label that marks the row as a real position.
                case 32:
                    {
                        value = loc._(Strings.Real(), null, Strings.RealLocalizationContext()).ToUpper();
                    }
                    break;
                // Real positions never belong to a strategy, so column 34 always shows the
                // no-strategy text.
                case 34:
                    {
                        value = Strings.NoStrategy();
                    }
                    break;
            }
            // Fills in missing text only on request. A double that is NaN or default shows as
            // empty text, and any other value uses ToString, as for the position id in column 20.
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
    }
}
