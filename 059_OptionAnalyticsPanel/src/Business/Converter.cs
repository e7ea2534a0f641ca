/*
 * Static helpers that build combo-box item lists for stock and option trade buttons,
 * price-spectrum choices and server response layouts, and that turn raw values into display or
 * trading values. These cover quantity sign to side, expiration dates to labelled strings and back
 * to display ids, price to decimal places, a symbol to a usable underlier price, and a futures
 * symbol to its underlying. The helpers keep no state; only FormatPrice calls
 * GetDecimalPlaceFromPrice and only TrimDate calls GetExpirationDate.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Options;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.Business
{
    internal class Converter
    {
        public static List<ComboItem> StockButtonTypes()
        {
            return new List<ComboItem>()
            {
                new ComboItem(loc.key(Loc.BuyStock), StockButtonType.BuyStock),
                new ComboItem(loc.key(Loc.SellStock), StockButtonType.SellStock),
                new ComboItem(loc.key(Loc.CloseStock), StockButtonType.CloseStock),
            };
        }

        public static List<ComboItem> OptionButtonTypes()
        {
            return new List<ComboItem>()
            {
                new ComboItem(loc.key(Loc.BuyCall), OptionButtonType.BuyCall),
                new ComboItem(loc.key(Loc.SellCall), OptionButtonType.SellCall),
                new ComboItem(loc.key(Loc.CloseCall), OptionButtonType.CloseCall),
                new ComboItem(loc.key(Loc.BuyPut), OptionButtonType.BuyPut),
                new ComboItem(loc.key(Loc.SellPut), OptionButtonType.SellPut),
                new ComboItem(loc.key(Loc.ClosePut), OptionButtonType.ClosePut),
            };
        }

        public static List<ComboItem> PriceSpectrumVariables()
        {
            return new List<ComboItem>()
            {
                new ComboItem(Loc.PriceSpectrum500, 4),
                new ComboItem(Loc.PriceSpectrum250, 8),
                new ComboItem(Loc.PriceSpectrum125, 12),
                new ComboItem(Loc.PriceSpectrum75, 16),
                new ComboItem(Loc.PriceSpectrum38, 32),
                new ComboItem(Loc.PriceSpectrum25, 64),
                new ComboItem(Loc.PriceSpectrum19, 128),
                new ComboItem(Loc.PriceSpectrum1, int.MaxValue),
            };
        }

        internal static List<ComboItem> ServerResponseOptionVariables()
        {
            return new List<ComboItem>()
            {
                new ComboItem(loc.key(Loc.ServerResponseOptionArray), 0),
                new ComboItem(loc.key(Loc.ServerResponseOptionTable), 1),
            };
        }

        internal static Side GetSideByQuantity(double qty)
        {
            // A zero quantity counts as a buy.
            return qty >= 0 ? Side.Buy : Side.Sell;
        }

        internal static string TrimDate(DateTime time)
        {
            // Puts the date's tick count in front of the expiration label from GetExpirationDate,
            // so two dates that share a day label still give distinct strings.
            return string.Format(Loc.ControlUniqueIdSplittingFormat, time.Ticks, GetExpirationDate(time));
        }

        internal static string GetExpirationDate(DateTime time)
        {
            // The label joins the date, formatted with the strategy panel pattern, and the days
            // left as computed by OptionMath.
            return string.Format(Loc.StrategyToolbarDaysToExpirationFormat, time.ToString(Loc.StrategyPanelDatePathFormat),
                OptionMath.CalculateDaysToExpire(time));
        }

        internal static string GetDisplayUniqueId(string name)
        {
            // Only the first marker counts, and a name without one is returned unchanged.
            var index = name.IndexOf(Loc.ControlUniqueIdSplitting);
            if (index != -1)
            {
                // Skips past the marker by as many characters as the current tick count has
                // digits, plus one. For example, with the marker at index 5 and an 18-digit tick
                // count, the result starts at index 24.
                return name.Substring(index + DateTime.Now.Ticks.ToString().Length + 1);
            }

            return name;
        }

        internal static int GetDecimalPlaceFromPrice(double price, int minimumDecimalPlace, int maximumDecimalPlace = -1)
        {
            // Zero and NaN return 0 at once, before any maximum is applied.
            if (price == 0 || double.IsNaN(price))
            {
                return 0;
            }

            price = Math.Abs(price);
            // d is the whole-number base-10 exponent, truncated toward zero, so 12.5 gives 1 and
            // 0.005 gives -2.
            var d = (int)Math.Log10(price);
            if (d > 0)
            {
                // For prices of 10 or more, the places come from the fractional part. For 12.5 the
                // remainder is 0.5, Log10 truncates to 0, and d becomes minimumDecimalPlace; for
                // 12.0 the remainder is 0 and d is 0.
                var remain = price % (int)price;
                if (remain != 0)
                {
                    d = Math.Abs((int)Math.Log10(remain)) + minimumDecimalPlace;
                }
                else
                {
                    d = 0;
                }
            }
            else
            {
                // Prices below 10 get their leading zeros plus the minimum: 0.005 with minimum 2
                // gives 4, and 5.5 gives 2.
                d = Math.Abs(d) + minimumDecimalPlace;
            }

            // d is returned only when no maximum is passed or d exceeds it; otherwise the maximum
            // itself is returned.
            if (maximumDecimalPlace == -1 || maximumDecimalPlace < d)
            {
                return d;
            }
            else
            {
                return maximumDecimalPlace;
            }
        }

        internal static string FormatPrice(double price)
        {
            // With minimum 2 and maximum 5, any nonzero, non-NaN price ends up formatted with at
            // least 5 places, and zero or NaN with 0.
            return price.Format(GetDecimalPlaceFromPrice(price, 2, 5));
        }

        internal static double GetUnderlierPrice(Symbol underlier)
        {
            if (underlier == null)
            {
                return default;
            }

            // Falls back from bid to ask to last to previous close, skipping any value that
            // IsNanOrDefault rejects, and returns 0 when none is usable.
            if (!underlier.Bid.IsNanOrDefault())
            {
                return underlier.Bid;
            }

            if (!underlier.Ask.IsNanOrDefault())
            {
                return underlier.Ask;
            }

            if (!underlier.Last.IsNanOrDefault())
            {
                return underlier.Last;
            }

            if (!underlier.PrevClose.IsNanOrDefault())
            {
                return underlier.PrevClose;
            }

            return 0.0;
        }

        internal static Symbol GetUnderlying(Symbol futures)
        {
            // The underlying is found by the id string stored under "UnderlyingInstrument" and
            // looked up on the futures symbol's own connection. A missing item or a non-string
            // value gives null.
            if (futures.AdditionalInfo != null && futures.AdditionalInfo.TryGetItem("UnderlyingInstrument", out var underlyingItem))
            {
                if (underlyingItem.Value is string underlyingId)
                {
                    return Core.Instance.GetSymbol(new()
                    {
                        SymbolId = underlyingId,
                    }, futures.ConnectionId);
                }
            }

            return null;
        }
    }
}
