/*
 * Builds one row of the option analytics table from a request passed to the base renderer item.
 * GetCellValue maps each column code to a raw value and a display string. It draws on the
 * request's Symbol, the Greek and IV values exposed by the base class, trade statistics held in
 * AdditionalInfo, and a related symbol in _option that the constructor resolves. Subscribe and
 * Unsubscribe attach and detach a handler on _option's Last, Quote and DayBar events, so the row
 * calls OnUpdate when that related symbol's market data changes. Subscribe must run before
 * Unsubscribe does any detaching, because the flag field records whether the handlers were
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using global::OptionAnalyticsPanel.Business;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.PresentationLayer.Plugins.WatchlistPanel;
using TradingPlatform.PresentationLayer.Renderers.Table;
using global::OptionAnalyticsPanel.Common;
using TradingPlatform.BusinessLayer.Utils;
using global::OptionAnalyticsPanel.Localization;

namespace OptionAnalyticsPanel
{
    /// <summary>
    /// Row item for paper requests that adds underlier, trade-statistics and button columns to the
    /// behaviour it inherits from PaperGroupRendererItem.
    /// </summary>
    class OptionAnalyticsPanelItem: global::OptionAnalyticsPanel.InnerRenderers.Items.PaperGroupRendererItem
    {
        /// <summary>
        /// The base constructor runs first and sets up CurrentSymbol. If CurrentSymbol is null, the
        /// body returns at once, so DataObject, AdditionalInfo and Buttons keep their defaults and
        /// _option stays null.
        /// </summary>
        public OptionAnalyticsPanelItem(PaperModifyRequest request, TradeStatisticsAdditionalInfo additionalInfo
            , WatchlistPanelButtonAction[] buttons) : base(request)
        {
            // With no current symbol the row has nothing to resolve, and every later assignment is
            // skipped.
            if (CurrentSymbol == null)
                return;
            DataObject = request;
            AdditionalInfo = additionalInfo;
            Buttons = buttons;
            // For a futures symbol, _option comes from GetOption(). For an options symbol that
            // this call leaves unset, the next block falls back to the symbol's Underlier.
            if (CurrentSymbol.SymbolType is SymbolType.Futures)
            {
                _option = CurrentSymbol.GetOption();
            }

            // The _option == null test lets a value already found above take precedence. Because
            // the two symbol types differ, at most one branch actually assigns.
            if (_option == null && CurrentSymbol.SymbolType is SymbolType.Options && CurrentSymbol.Underlier != null)
            {
                _option = CurrentSymbol.Underlier;
            }
        }

        /// <summary>
        /// Column layout is shared by every row through OptionAnalyticsPanelDefaultValues, and
        /// GetCellValue's columnIndex is read as an OptionAnalyticsPanelColumnCodes value from that
        /// layout.
        /// </summary>
        public override List<TableColumnDefinition> ColumnsDefinition => OptionAnalyticsPanelDefaultValues.ColumnsDefinition; 
        /// <summary>
        /// Returns the raw value, used for sorting and the like, together with the text to show.
        /// Each case sets value and sometimes formattedValue. Any case that leaves formattedValue
        /// null is finished by the fallback after the switch, but only when RequireFormattedValue
        /// is true and value is not null.
        /// </summary>
        public override (object, string) GetCellValue(int columnIndex, bool RequireFormattedValue = true)
        {
            string formattedValue = null;
            object value = null;

            // Without a request every column yields (null, null), and the fallback is not reached.
            if (Request == null)
                return (value, formattedValue);
            switch (columnIndex)
            {
                case (int)OptionAnalyticsPanelColumnCodes.Symbol:
                    if (Request.Symbol != null)
                    {
                        value = Request.Symbol.Name;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Description:
                    if (Request.Symbol != null)
                    {
                        value = Request.Symbol.Description;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Type:
                    if (Request.Symbol != null)
                    {
                        value = Request.Symbol.SymbolType;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Expiration:
                    // An ExpirationDate equal to default(DateTime) means no expiry is known, and
                    // the cell is treated as empty.
                    if (Request.Symbol != null && Request.Symbol.ExpirationDate != default)
                    {
                        value = Core.Instance.TimeUtils.GetFormatedDate(Request.Symbol.ExpirationDate);
                    }
                    else
                    {
                        // NaN is the placeholder here. The fallback after the switch turns a NaN
                        // double into an empty string, so a symbol without expiry shows a blank
                        // cell.
                        value = double.NaN;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.DTE:
                    // Days to expiry is worked out by OptionMath from the same expiration date
                    // that the Expiration column checks.
                    if (Request.Symbol != null && Request.Symbol.ExpirationDate != default)
                    {
                        value = OptionMath.CalculateDaysToExpire(Request.Symbol.ExpirationDate);
                    }
                    else
                    {
                        // The value here is a boxed int, not a double, so the fallback's
                        // NaN-or-default test would not blank it. The empty string is therefore
                        // set explicitly.
                        value = 0;
                        formattedValue = string.Empty;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Strike:
                    value = Request.Symbol.StrikePrice;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Side:
                    value = Request.Side;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Size:
                    value = Request.Quantity;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.IV:

                    // IV, Delta, Gamma, Theta, Vega and Rho come from the base item. A NaN leaves
                    // formattedValue null, and the fallback then renders it as empty.
                    value = IV;
                    if (!double.IsNaN(IV))
                    {
                        // IV is stored as a fraction and shown as a percentage with two decimals.
                        // For example, 0.2534 becomes 25.34 and then "25.34%".
                        formattedValue =  (100 * IV).Format(2) +"%";
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Delta:

                    // The Greeks share one formatter, OptionDeskHelper.FormatGreek, so their
                    // precision is set in a single place.
                    value = Delta;
                    if (!double.IsNaN(Delta))
                    {
                        formattedValue = OptionDeskHelper.FormatGreek(Delta);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Gamma:
                    value = Gamma;
                    if (!double.IsNaN(Gamma))
                    {
                        formattedValue = OptionDeskHelper.FormatGreek(Gamma);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Theta:
                    value = Theta;
                    if (!double.IsNaN(Theta))
                    {
                        formattedValue = OptionDeskHelper.FormatGreek(Theta);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Vega:
                    value = Vega;
                    if (!double.IsNaN(Vega))
                    {
                        formattedValue = OptionDeskHelper.FormatGreek(Vega);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Rho:
                    value = Rho;
                    if (!double.IsNaN(Rho))
                    {
                        formattedValue = OptionDeskHelper.FormatGreek(Rho);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Exchange:
                    // The null-conditional chain yields null when the symbol or exchange is
                    // missing. A null value skips the fallback, so formattedValue stays null.
                    value = Request.Symbol?.Exchange?.ExchangeName;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Last:
                    // Price columns follow one pattern: a NaN price gives an empty string, and any
                    // other price is formatted with the symbol's own FormatPrice. The raw double
                    // is always returned as the value.
                    if (double.IsNaN(Request.Symbol.Last))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.Last);
                    }

                    value = Request.Symbol.Last;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.LastSize:
                    if (double.IsNaN(Request.Symbol.LastSize))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        // Size-like columns go through FormatQuantity with the
                        // DisplayQuantityInLots and AbbreviateVolumes settings, so lot display and
                        // abbreviation match the other quantity columns.
                        formattedValue = Request.Symbol.FormatQuantity(Request.Symbol.LastSize, DisplayQuantityInLots, AbbreviateVolumes);
                    }

                    value = Request.Symbol.LastSize;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.LastTime:
                    // The last trade time is shown converted from UTC into the user's selected
                    // time zone. A default DateTime means no trade has happened yet.
                    if (Request.Symbol.LastDateTime == default)
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Request.Symbol.LastDateTime).ToString();
                    }

                    value = Request.Symbol.LastDateTime;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.QuoteTime:
                    // Blank only when both the last-trade time and the quote time are unset, or
                    // when there is no symbol.
                    if (Request.Symbol == null || (Request.Symbol.LastDateTime == default && Request.Symbol.QuoteDateTime == default))
                    {
                        formattedValue = string.Empty;
                        value = default(DateTime);
                        break;
                    }
                    // Takes the later of the last-trade and quote timestamps by comparing ticks.
                    // For example, a trade at 10:00:05 and a quote at 10:00:07 give 10:00:07,
                    // which is then shown as a long time string.
                    value = new DateTime(Math.Max(Request.Symbol.LastDateTime.Ticks,
                        Request.Symbol.QuoteDateTime.Ticks));
                    formattedValue = Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone((DateTime)value).ToLongTimeString();
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Bid:
                    if (double.IsNaN(Request.Symbol.Bid))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.Bid);
                    }

                    value = Request.Symbol.Bid;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.BidSize:
                    if (double.IsNaN(Request.Symbol.BidSize))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatQuantity(Request.Symbol.BidSize, DisplayQuantityInLots, AbbreviateVolumes);
                    }

                    value = Request.Symbol.BidSize;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Ask:
                    if (double.IsNaN(Request.Symbol.Ask))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.Ask);
                    }

                    value = Request.Symbol.Ask;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.AskSize:
                    if (double.IsNaN(Request.Symbol.AskSize))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatQuantity(Request.Symbol.AskSize, DisplayQuantityInLots, AbbreviateVolumes);
                    }

                    value = Request.Symbol.AskSize;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Spread:
                    // The spread is shown with Format(0), while the spread percentage below uses
                    // two decimals.
                    double d = Request.Symbol.Spread;
                    if (double.IsNaN(d))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = d.Format(0);
                    }

                    value = d;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.SpreadPerc:
                    double d1 = Request.Symbol.SpreadPercentage;
                    if (double.IsNaN(d1))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = d1.Format(2);
                    }

                    value = d1;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Open:
                    if (double.IsNaN(Request.Symbol.Open))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.Open);
                    }

                    value = Request.Symbol.Open;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.High:
                    if (double.IsNaN(Request.Symbol.High))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.High);
                    }

                    value = Request.Symbol.High;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Low:
                    if (double.IsNaN(Request.Symbol.Low))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.Low);
                    }

                    value = Request.Symbol.Low;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.PrevClose:
                    if (double.IsNaN(Request.Symbol.PrevClose))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.PrevClose);
                    }

                    value = Request.Symbol.PrevClose;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.PrevSettlement:
                    if (double.IsNaN(Request.Symbol.PrevSettlement))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.PrevSettlement);
                    }

                    value = Request.Symbol.PrevSettlement;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Volume:
                    // Volume uses IsNanOrDefault rather than IsNaN, so a zero volume also shows as
                    // an empty cell.
                    if (Request.Symbol.Volume.IsNanOrDefault())
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatQuantity(Request.Symbol.Volume, DisplayQuantityInLots, AbbreviateVolumes);
                    }

                    value = Request.Symbol.Volume;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.OpenInterest:
                    if (double.IsNaN(Request.Symbol.OpenInterest))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatQuantity(Request.Symbol.OpenInterest, DisplayQuantityInLots, AbbreviateVolumes);
                    }

                    value = Request.Symbol.OpenInterest;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.AverageTradedPrice:
                    if (double.IsNaN(Request.Symbol.AverageTradedPrice))
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.FormatPrice(Request.Symbol.AverageTradedPrice);
                    }

                    value = Request.Symbol.AverageTradedPrice;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Trades:
                    // A trade count of zero is shown as blank. Ticks below follow the same rule.
                    if (Request.Symbol.Trades == 0)
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.Trades.ToString();
                    }

                    value = Request.Symbol.Trades;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Ticks:
                    if (Request.Symbol.Ticks == 0)
                    {
                        formattedValue = string.Empty;
                    }
                    else
                    {
                        formattedValue = Request.Symbol.Ticks.ToString();
                    }

                    value = Request.Symbol.Ticks;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.OpenQuantity:
                    // Open quantity needs both the statistics object and a symbol, because the
                    // formatting uses CurrentSymbol's lot settings. Otherwise value stays null and
                    // the cell gets no text.
                    if (AdditionalInfo != null && CurrentSymbol != null)
                    {
                        value = AdditionalInfo.OpenQuantity;
                        formattedValue = CurrentSymbol.FormatQuantity(AdditionalInfo.OpenQuantity, DisplayQuantityInLots, AbbreviateVolumes);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.OpenPrice:
                    if (AdditionalInfo != null)
                    {
                        value = AdditionalInfo?.OpenPrice;
                        formattedValue = CurrentSymbol.FormatPrice(AdditionalInfo.OpenPrice);
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.UnrealizedPL:

                    // Unrealized P/L is computed only when statistics exist and the symbol has a
                    // quoting currency. Any other case falls through to NaN below, which the
                    // fallback shows as blank.
                    if (AdditionalInfo != null)
                    {
                        if (CurrentSymbol?.QuotingCurrency != null)
                        {
                            // The sign of the total net quantity chooses the formula: flat, long
                            // or short.
                            var net = AdditionalInfo.TotalNetQuantity;
                            double res = 0;
                            // When flat, the whole result is realized: total sell value minus
                            // total buy value. For example, buying for 1000 and selling for 1150
                            // gives 150.
                            if (net == 0)
                            {
                                res = AdditionalInfo.TotalSellValue - AdditionalInfo.TotalBuyValue;
                            }
                            else if (net > 0)
                            {
                                // When long, the open part is marked at Bid and the closed part is
                                // valued at the sell average minus the buy average. For example,
                                // buy 5 at 10 and sell 2 at 12, leaving net 3, with Bid 11 and
                                // LotSize 100. That gives (11−10)·3·100 = 300 plus
                                // (12−10)·(5−3)·100 = 400, so 700 in total.
                                res = (CurrentSymbol.Bid - AdditionalInfo.BuyAveragePrice) *
                                    Math.Abs(net) * CurrentSymbol.LotSize + (AdditionalInfo.SellAveragePrice -
                                    AdditionalInfo.BuyAveragePrice) * (AdditionalInfo.TotalBuyQuantity - Math.Abs(net)) * CurrentSymbol.LotSize;
                            }
                            else if (net < 0)
                            {
                                // When short, the open part is marked at Ask. For example, sell 4
                                // at 20 and buy 1 at 18, leaving net −3, with Ask 19 and LotSize
                                // 1. That gives (20−19)·3 = 3 plus (20−18)·(4−3) = 2, so 5 in
                                // total.
                                res = (AdditionalInfo.SellAveragePrice - CurrentSymbol.Ask) * Math.Abs(net) * CurrentSymbol.LotSize + (AdditionalInfo.SellAveragePrice - AdditionalInfo.BuyAveragePrice) * (AdditionalInfo.TotalSellQuantity - Math.Abs(net)) * CurrentSymbol.LotSize;
                            }

                            value = res;
                            formattedValue = CurrentSymbol.QuotingCurrency.FormatPriceWithCurrency(res, true);
                            // This break is what keeps the computed result from being replaced by
                            // the NaN assignment that follows the if blocks.
                            break;
                        }
                    }
                    value = double.NaN;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.PaperPositionComment:

                    // An empty comment is treated like a missing one. In that case the value comes
                    // from GetDefaultValueForColumn and the text is forced to empty.
                    if (AdditionalInfo != null && !string.IsNullOrEmpty(AdditionalInfo.Comment))
                    {
                        value = AdditionalInfo.Comment;
                    }
                    else
                    {
                        formattedValue = string.Empty;
                        value = GetDefaultValueForColumn(columnIndex);
                    }

                    break;

                case (int)OptionAnalyticsPanelColumnCodes.Connection:
                    // Looks up the connection by the symbol's ConnectionId and shows its name. A
                    // null lookup result leaves value null, so no text is produced.
                    value = Core.Instance.Connections[Request.Symbol.ConnectionId]?.Name;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Underlying:

                    // When a related symbol was resolved in the constructor, its name is shown.
                    // Otherwise the current symbol's Root is used, and a null or empty root gives
                    // a blank cell.
                    if (_option != null)
                    {
                        value = _option.Name;
                        formattedValue = _option.Name;
                    }
                    else
                    {
                        value = CurrentSymbol.Root;
                        if (string.IsNullOrEmpty(CurrentSymbol.Root))
                        {
                            formattedValue = string.Empty;
                        }
                        else
                        {
                            formattedValue = CurrentSymbol.Root;
                        }
                    }

                    break;
                case (int)OptionAnalyticsPanelColumnCodes.UnderlyingLast:

                    // The underlier price columns return NaN when there is no _option. A NaN or
                    // default price is shown as empty, so a zero price also appears blank.
                    value = _option?.Last ?? double.NaN;
                    if (_option != null && !_option.Last.IsNanOrDefault())
                    {
                        formattedValue = _option.FormatPrice(_option.Last);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.UnderlyingBid:

                    value = _option?.Bid ?? double.NaN;
                    if (_option !=null && !_option.Bid.IsNanOrDefault())
                    {
                        formattedValue = _option.FormatPrice(_option.Bid);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.UnderlyingAsk:

                    value = _option?.Ask ?? double.NaN;
                    if (_option != null && !_option.Ask.IsNanOrDefault())
                    {
                        formattedValue = _option.FormatPrice(_option.Ask);
                    }
                    else
                    {
                        formattedValue = string.Empty;
                    }
                    break;
                // The three button columns read LocalizedCode from Buttons entries 0, 1 and 2.
                // These columns therefore need an array of at least three actions, passed to the
                // constructor.
                case (int)OptionAnalyticsPanelColumnCodes.ButtonOne:
                    value = Buttons[0].LocalizedCode;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.ButtonTwo:
                    value = Buttons[1].LocalizedCode;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.ButtonThree:
                    value = Buttons[2].LocalizedCode;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.ButtonFour:
                    // The fourth button column and the active futures column carry an empty string
                    // as both value and, through the fallback, text.
                    value = string.Empty;
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.StrategyID:
                    // Only strategy items show their StrategyId; other rows get the value from
                    // Strings.Space().
                    value = IsStrategyItem ? Request.StrategyId : Strings.Space();
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.Quantity:
                    if (CurrentSymbol != null)
                    {
                        // Quantity shows TradingQuantity, not Request.Quantity, which the Size
                        // column uses. The formatting depends on CurrentSymbol, so NaN is used
                        // when no symbol exists.
                        value = Request.TradingQuantity;
                        formattedValue = CurrentSymbol.FormatQuantity(Request.TradingQuantity, DisplayQuantityInLots, AbbreviateVolumes);
                    }
                    else
                    {
                        value = double.NaN;
                    }
                    break;
                case (int)OptionAnalyticsPanelColumnCodes.ActiveFuturesSymbols:
                    value = string.Empty;
                    break;
                // The Select column returns (null, null); a null value skips the fallback as well.
                case (int)OptionAnalyticsPanelColumnCodes.Select:
                    break;
            }
            // Fallback formatting for cases that set only a raw value. It runs only when the
            // caller asked for formatted text and there is something to format.
            if (RequireFormattedValue && formattedValue == null && value != null)
            {
                // A double that IsNanOrDefault reports as NaN or zero becomes an empty string. Any
                // other value uses ToString, so the Expiration column's NaN placeholder shows as
                // blank.
                if (value is double number && number.IsNanOrDefault())
                    formattedValue = string.Empty;
                else
                    formattedValue = value.ToString();
            }
            return (value, formattedValue);
        }



        #region ISubscribeUI implementation
        /// <summary>
        /// The base subscription runs first, and then the row listens to the related symbol as
        /// well.
        /// </summary>
        public override void Subscribe()
        {
            base.Subscribe();
            // One handler covers last trades, quotes and day bars, because each of them only needs
            // the row to redraw.
            if (_option != null)
            {
                _option.NewLast += NewInfoQuoteHandlerData;
                _option.NewQuote += NewInfoQuoteHandlerData;
                _option.NewDayBar += NewInfoQuoteHandlerData;
                // The flag records that the three handlers are attached, so Unsubscribe removes
                // them only after a matching Subscribe.
                flag = true;
            }
        }

        /// <summary>
        /// Mirrors Subscribe: the base unsubscribe runs first, then the handlers are detached from
        /// _option.
        /// </summary>
        public override void Unsubscribe()
        {
            base.Unsubscribe();
            // Without this check, calling Unsubscribe before Subscribe, or calling it twice, would
            // try to detach handlers that were never attached. Clearing the flag makes a repeat
            // call do nothing.
            if (_option != null && flag)
            {
                _option.NewLast -= NewInfoQuoteHandlerData;
                _option.NewQuote -= NewInfoQuoteHandlerData;
                _option.NewDayBar -= NewInfoQuoteHandlerData;
                flag = false;
            }
        }

        #endregion
        #region private members

        /// <summary>
        /// Related symbol set once in the constructor: GetOption() for futures, or the Underlier
        /// for options. It feeds the Underlying columns and the event subscription.
        /// </summary>
        private Symbol _option;
        /// <summary>
        /// True only between a Subscribe that attached handlers to _option and the next
        /// Unsubscribe.
        /// </summary>
        private bool flag;

        /// <summary>
        /// Ignores the symbol and message arguments and just asks the base item to refresh through
        /// OnUpdate. GetCellValue then rereads all values from the live objects.
        /// </summary>
        private void NewInfoQuoteHandlerData(Symbol symbol, MessageQuote args)
        {
            OnUpdate();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Trade statistics behind the open quantity, open price, unrealized P/L and comment
        /// columns. Left null when the constructor returns early, and every reader checks for null.
        /// </summary>
        public TradeStatisticsAdditionalInfo AdditionalInfo { get; set; }



        /// <summary>
        /// Read and write access to the comment stored in AdditionalInfo.
        /// </summary>
        public string Comment
        {
            get
            {
                // An empty string is reported as null, so callers see one "no comment" value.
                if (AdditionalInfo != null && !string.IsNullOrEmpty(AdditionalInfo.Comment))
                {
                    return AdditionalInfo.Comment;
                }
                return null;
            }
            set
            {
                // Without an AdditionalInfo the assigned comment is dropped, because there is
                // nowhere to store it.
                if (AdditionalInfo != null)
                {
                    AdditionalInfo.Comment = value;
                }
            }
        }

        /// <summary>
        /// Actions behind the button columns, set once in the constructor. Only the first three
        /// entries are read.
        /// </summary>
        private WatchlistPanelButtonAction[] Buttons { get; }
        #endregion
    }
}
