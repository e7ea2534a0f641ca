/*
 * Models one point on a forward curve and its pricing figures. A Future item reads its expiry and
 * price from its symbol; any other item type uses a custom date and price stored on the item.
 * Every spot-relative figure (basis, fair price, premium and their annualized forms) compares that
 * price with a spot symbol, and returns NaN when no spot is attached. SetSymbol and SetLoadedSpot
 * both unsubscribe, change state, then resubscribe, so NewLast handlers always stay on the current
 * symbols. The history fields are set from outside and turned into basis percentages the same way.
 */
using System;
using System.Linq;
using ForwardCurvePanel.BusinessObjects;
using TradingPlatform.BusinessLayer;

namespace ForwardCurvePanel.BusinessObjects
{
    internal partial class ForwardCurveExpDateItem : IDisposable
    {
        public ForwardCurveExpDateItemType ItemType { get; private set; }
        public Symbol Symbol { get; private set; }
        /// <summary>
        /// Empty without a symbol; a Future shows the symbol's own text, and any other type shows
        /// its root plus ExpDate as a short date.
        /// </summary>
        public string Name
        {
            get
            {
                if (Symbol == null)
                    return String.Empty;

                if (ItemType == ForwardCurveExpDateItemType.Future)
                    return Symbol.ToString();
                else
                    return Symbol.Root + " : " + ExpDate.ToShortDateString();
            }
        }

        public Symbol SpotSymbol { get; private set; }

        /// <summary>
        /// Futures truncate the symbol's expiration to UTC midnight. Other types return the custom
        /// date, which stays DateTime.MinValue until set, and DaysToExpire treats that as unknown.
        /// </summary>
        public DateTime ExpDate
        {
            get
            {
                if (ItemType == ForwardCurveExpDateItemType.Future)
                    return GetClearDate(Symbol.ExpirationDate);
                
                return _customExpDate;
            }
        }

        public double Price
        {
            get
            {
                if (ItemType == ForwardCurveExpDateItemType.Future)
                    return Symbol.Last;
                
                return _customPrice;
            }
        }

        /// <summary>
        /// Returns -1 for an unset date; otherwise counts days left including the expiry day, e.g.
        /// 10.25 days ahead gives 11.25, rounded to 11. Math.Round uses banker's rounding on exact
        /// halves.
        /// </summary>
        public int DaysToExpire
        {
            get
            {
                if (ExpDate == DateTime.MinValue)
                    return -1;

                return (int)Math.Round((ExpDate - Core.Instance.TimeUtils.DateTimeUtcNow).TotalDays + 1.0);
            }
        }

        /// <summary>
        /// Year fraction on a 365-day basis, e.g. 73 days gives 0.2. Negative days, including the
        /// -1 sentinel, give NaN, and that NaN flows into every annualized property.
        /// </summary>
        public double t
        {
            get
            {
                if (DaysToExpire < 0)
                    return double.NaN;

                return (double)DaysToExpire / 365.0;
            }
        }

        /// <summary>
        /// Delegates to the GetFairPrice extension, using the resolved spot and the current day
        /// count.
        /// </summary>
        public double FairPrice
        {
            get => this.Symbol.GetFairPrice(SpotSymbol, DaysToExpire);
        }

        /// <summary>
        /// Basis spread per remaining day, e.g. a basis of 12 over 30 days gives 0.4.
        /// </summary>
        public double Theta
        {
            get => Basis / DaysToExpire;
        }

        /// <summary>
        /// Absolute gap between this item's price and the spot's last price.
        /// </summary>
        public double Basis
        {
            get
            {
                if (this.SpotSymbol == null)
                    return double.NaN;

                return Price - SpotSymbol.Last;
            }
        }
        /// <summary>
        /// Relative gap in percent, e.g. price 105 against spot 100 gives 5.
        /// </summary>
        public double BasisPercent
        {
            get
            {
                if (this.SpotSymbol == null)
                    return double.NaN;

                return 100.0 * (Price / SpotSymbol.Last - 1.0);
            }
        }

        /// <summary>
        /// Same percentage, but computed from the model fair price instead of the market price.
        /// </summary>
        public double BasisPercentFair
        {
            get
            {
                if (this.SpotSymbol == null)
                    return double.NaN;

                return 100.0 * (FairPrice / SpotSymbol.Last - 1.0);
            }
        }

        /// <summary>
        /// Annualizes by dividing by t, e.g. 5 percent with t of 0.25 gives 20.
        /// </summary>
        public double BasisPercentPA
        {
            get => BasisPercent / t;
        }

        public double BasisPercentPAFair
        {
            get => BasisPercentFair / t;
        }

        /// <summary>
        /// Market price minus model fair price; NaN whenever the fair price is NaN.
        /// </summary>
        public double Premium
        {
            get => Price - FairPrice;
        }

        public double PremiumPercent
        {
            get => 100.0 * (Price / FairPrice - 1.0);
        }

        public double PremiumPercentPA
        {
            get => PremiumPercent / t;
        }

        /// <summary>
        /// Price implied by an annual rate given in percent; decimal arithmetic keeps the product
        /// free of binary rounding noise. Returns 0, not NaN, when there is no spot, and NaN when t or
        /// the spot's last price is NaN, which decimal cannot hold.
        /// </summary>
        public double GetHipoPrice(double Tasa)
        {
            if (SpotSymbol != null && (double.IsNaN(t * Tasa) || double.IsNaN(SpotSymbol.Last)))
                return double.NaN;
            // Example: t 0.5 and a rate of 4 give (2/100 + 1) * 100 = 102 for a spot at 100.
            if (SpotSymbol != null)
                return (double)(((decimal)(t * Tasa) / 100m + 1m) * (decimal)SpotSymbol.Last);
            else
                return (0.0);
        }

        /// <summary>
        /// The history slots start as NaN, so history percentages stay NaN until both the value and
        /// its matching last value are assigned.
        /// </summary>
        private double historyValue1 = double.NaN;
        private double historyValue2 = double.NaN;
        private double historyValue3 = double.NaN;

        private double historyLastValue1 = double.NaN;
        private double historyLastValue2 = double.NaN;
        private double historyLastValue3 = double.NaN;

        /// <summary>
        /// ItemType is set before SetSymbol, so the item subscribes to its symbol and resolves its
        /// spot during construction.
        /// </summary>
        public ForwardCurveExpDateItem(ForwardCurveExpDateItemType itemType, Symbol symbol)
        {
            ItemType = itemType;
            SetSymbol(symbol);
        }

        /// <summary>
        /// The chained constructor subscribes first, then stores the date truncated to UTC midnight
        /// along with the price; Future items ignore both values.
        /// </summary>
        public ForwardCurveExpDateItem(ForwardCurveExpDateItemType itemType, Symbol symbol, DateTime expDate, double price) : this(itemType, symbol)
        {
            _customExpDate = GetClearDate(expDate);
            _customPrice = price;
        }

        private void SpotSymbol_NewLast(Symbol symbol, Last last)
        {
            
        }

        private void Symbol_NewLast(Symbol symbol, Last last)
        {
            
        }

        /// <summary>
        /// Detaches the handlers and clears SpotSymbol; Symbol itself stays assigned.
        /// </summary>
        public void Dispose()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Does nothing without a symbol. A loaded spot takes priority over the one found from the
        /// symbol's additional info. If neither is found, SpotSymbol stays null, because
        /// Unsubscribe already cleared it.
        /// </summary>
        private void Subscribe()
        {
            if (Symbol == null)
                return;

            Symbol.NewLast += Symbol_NewLast;

            Symbol spot = LoadedSpotSymbol ?? Symbol.GetSpot();

            if (spot != null)
            {
                SpotSymbol = spot;
                SpotSymbol.NewLast += SpotSymbol_NewLast;
            }
        }

        /// <summary>
        /// Must run before Symbol or LoadedSpotSymbol changes, so handlers are removed from the
        /// same instances they were added to. Clearing SpotSymbol lets the next Subscribe resolve
        /// the spot again.
        /// </summary>
        private void Unsubscribe()
        {
            if (Symbol != null)
                Symbol.NewLast -= Symbol_NewLast;

            if (SpotSymbol != null)
            {
                SpotSymbol.NewLast -= SpotSymbol_NewLast;
                SpotSymbol = null;
            }
        }

        /// <summary>
        /// Keeps the input's calendar day and marks it as UTC midnight without converting time
        /// zones, so a late-evening local value keeps its own day.
        /// </summary>
        private static DateTime GetClearDate(DateTime expDate)
        {
            return new DateTime(expDate.Year, expDate.Month, expDate.Day, 0, 0, 0, DateTimeKind.Utc);
        }

        public void SetSymbol(Symbol symbol)
        {
            this.Unsubscribe();
            this.Symbol = symbol;
            Subscribe();
        }

        private DateTime _customExpDate = default;
        private double _customPrice = default;
        private Symbol LoadedSpotSymbol;

        /// <summary>
        /// A null argument lets the spot fall back to the symbol's own spot lookup on resubscribe.
        /// </summary>
        public void SetLoadedSpot(Symbol symbol)
        {
            Unsubscribe();
            LoadedSpotSymbol = symbol;
            Subscribe();
        }
        /// <summary>
        /// Allowed only on Custom items; every other type throws, because its price comes from the
        /// symbol.
        /// </summary>
        public void SetCustomPrice(double price)
        {
            if (ItemType != ForwardCurveExpDateItemType.Custom)
                throw new InvalidOperationException(Language.IncorrectForwardCurveItemType);

            _customPrice = price;
        }
        /// <summary>
        /// Same type rule as the price; the date is stored truncated to UTC midnight.
        /// </summary>
        public void SetCustomExpDate(DateTime expDate)
        {
            if (ItemType != ForwardCurveExpDateItemType.Custom)
                throw new InvalidOperationException(Language.IncorrectForwardCurveItemType);

            _customExpDate = GetClearDate(expDate);
        }

        public double HistoryValue1
        {
            get => historyValue1;
            set { historyValue1 = value; }
        }
        public double HistoryValue2
        {
            get => historyValue2;
            set { historyValue2 = value; }
        }
        public double HistoryValue3
        {
            get => historyValue3;
            set { historyValue3 = value; }
        }

        public double HistoryLastValue1
        {
            get => historyLastValue1;
            set { historyLastValue1 = value; }
        }
        public double HistoryLastValue2
        {
            get => historyLastValue2;
            set { historyLastValue2 = value; }
        }
        public double HistoryLastValue3
        {
            get => historyLastValue3;
            set { historyLastValue3 = value; }
        }

        /// <summary>
        /// Also NaN when no spot is attached, e.g. a value of 102 against a last value of 100 gives
        /// 2.
        /// </summary>
        public double HistoryBasisPercent1
        {
            get
            {
                if (this.SpotSymbol != null && !double.IsNaN(HistoryValue1) && !double.IsNaN(HistoryLastValue1))
                    return 100.0 * (HistoryValue1 / HistoryLastValue1 - 1.0);
                else
                    return double.NaN;
            }
        }
        /// <summary>
        /// Same rule as slot 1, applied to the second pair.
        /// </summary>
        public double HistoryBasisPercent2
        {
            get
            {
                if (this.SpotSymbol != null && !double.IsNaN(HistoryValue2) && !double.IsNaN(HistoryLastValue2))
                    return 100.0 * (HistoryValue2 / HistoryLastValue2 - 1.0);
                else
                    return double.NaN;
            }
        }
        public double HistoryBasisPercent3
        {
            get
            {
                if (this.SpotSymbol != null && !double.IsNaN(HistoryValue3) && !double.IsNaN(HistoryLastValue3))
                    return 100.0 * (HistoryValue3 / HistoryLastValue3 - 1.0);
                else
                    return double.NaN;
            }
        }

        /// <summary>
        /// Annualized by t, so these are NaN whenever the expiry is unknown.
        /// </summary>
        public double HistoryBasisPercentPA1
        {
            get => HistoryBasisPercent1 / t;
        }
        public double HistoryBasisPercentPA2
        {
            get => HistoryBasisPercent2 / t;
        }
        public double HistoryBasisPercentPA3
        {
            get => HistoryBasisPercent3 / t;
        }
    }
}
