/*
 * Runs a trading strategy on one symbol and account: on each new history bar it compares the
 * previous bar's close with Bollinger band lines and sends a market buy or sell, optionally gated
 * by MACD, ATR and a fractal-dimension estimate and limited to a daily time window. The quote and
 * trade handlers recompute the fractal estimate and track a per-day starting balance, closing this
 * symbol's positions and pausing entries once the day's profit reaches a cap. OnRun must pass its
 * checks to set startstrategy, which all three handlers test before acting; OnStop clears it and
 * detaches the handlers. The handlers share timeCurrent, fracDim, day_balance, waitDayTpReset and
 * _lastExitTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace StrategySimpleMovingAverageCross
{
    public class BolingerBandStrategy : Strategy
    {
        #region Params

        /// <summary>
        /// The constructor sets the default to 100 days before the current UTC time, and OnRun
        /// loads history from this point.
        /// </summary>
        [InputParameter("StartPoint", 200)]
        public DateTime StartPoint { get; set; }

        [InputParameter("Symbol", 10)]
        private Symbol symbol;

        [InputParameter("Account", 20)]
        public Account account;

        /// <summary>
        /// The array holds a null element when no symbol is selected.
        /// </summary>
        public override string[] MonitoringConnectionsIds => new string[] { this.symbol?.ConnectionId };

        [InputParameter("Period", 30)]
        public Period period = Period.MIN15;

        /// <summary>
        /// The value is sent unchanged as the order quantity, with an allowed range of 0 to
        /// int.MaxValue.
        /// </summary>
        [InputParameter("Quanity", 35, 0, int.MaxValue)]
        public int quantity = 1;

        [InputParameter("Bolinger Period", 40)]
        public int bol_period = 8;

        [InputParameter("Bolinger Deviation", 50)]
        public int bol_deviation = 1;

        [InputParameter("Use Atr Filter", 60)]
        public bool use_atr;

        [InputParameter("Atr Period", 70)]
        public int atr_period = 14;

        /// <summary>
        /// Both ATR rules require ATR to be above a level: longs need ATR above atr_long and shorts
        /// need ATR above atr_short, so neither is an upper bound.
        /// </summary>
        [InputParameter("Atr Long level", 72)]
        public double atr_long = 18.0;

        [InputParameter("Atr Short level", 74)]
        public double atr_short = 12.0;

        [InputParameter("Use Macd Filter", 80)]
        public bool use_macd;

        [InputParameter("Macd Fast Period", 90)]
        public int macd_fast_period = 12;

        [InputParameter("Macd Slow Period", 100)]
        public int macd_slow_period = 26;

        [InputParameter("Macd Signal Period", 110)]
        public int macd_signal_period = 9;

        [InputParameter("Use Fractal Filter", 115)]
        public bool use_fractal;

        /// <summary>
        /// N is the number of most recent bars scanned for min, max and the fractal estimate, and
        /// it also sizes PriceDBacketR in OnRun.
        /// </summary>
        [InputParameter("Fractal Dimension Length", 120)]
        public int N = 500;

        /// <summary>
        /// Long and short entries both need fracDim strictly above this value when the fractal
        /// filter is on.
        /// </summary>
        [InputParameter("Dimensione Frattale Threshold", 130)]
        public double dimThreshold = 1.5;

        /// <summary>
        /// Each time string is appended to the quote's short date string and parsed, so its format
        /// has to match the current culture; the window runs from start inclusive to stop
        /// exclusive.
        /// </summary>
        [InputParameter("Start Time", 140)]
        public string starttime = "02:10:00.000";

        [InputParameter("Stop Time", 150)]
        public string stoptime = "02:20:00.000";

        [InputParameter("Enable TakeProfit", 160)]
        public bool enabletp;

        /// <summary>
        /// The take-profit and stop-loss values are offsets from the entry price, passed with
        /// PriceMeasurement.Offset.
        /// </summary>
        [InputParameter("TakeProfit", 170)]
        public int limit = 20;

        [InputParameter("Enable StopLoss", 175)]
        public bool enablesl;

        [InputParameter("StopLoss", 180)]
        public int stop = 20;

        [InputParameter("Enable Max Day Profit", 185)]
        public bool enablemdp = false;

        /// <summary>
        /// Compared with account balance plus this symbol's open PnL minus day_balance.
        /// </summary>
        [InputParameter("Max Day Profit", 190)]
        public int maxdaytp = 200;

        #endregion Params

        private DateTime timeCurrent;
        /// <summary>
        /// Set to the tick time of every entry; a new entry needs timeCurrent to be more than 60
        /// seconds past it.
        /// </summary>
        private DateTime _lastExitTime;
        /// <summary>
        /// Gate tested by every handler; only a successful OnRun sets it and OnStop clears it.
        /// </summary>
        private bool startstrategy;
        private bool run;

        /// <summary>
        /// Set when the day profit cap is hit; blocks new entries until the day of year changes.
        /// </summary>
        private bool waitDayTpReset = false;

        private HistoricalData historicalData;

        private Indicator indicatorBB;
        private Indicator indicatorATR ;
        private Indicator indicatorMACD;

        /// <summary>
        /// Closes scaled to 0..1 by the window's min and max, used only for the fractal estimate.
        /// </summary>
        private double[] PriceDBacketR;
        private double fracDim;

        /// <summary>
        /// Zero means no starting balance has been captured yet; day holds the DayOfYear of the
        /// last tick seen.
        /// </summary>
        private double day_balance = 0;
        private int day = 0;

        public BolingerBandStrategy()
            : base()
        {
            this.Name = "Revercal-StartegyBB";
            this.Description = "My first strategy";
            StartPoint = TradingPlatform.BusinessLayer.ExecutionEntity.Core.TimeUtils.DateTimeUtcNow.AddDays(-100);
        }

        protected override void OnCreated()
        {

        }

        protected override void OnRun()
        {
            // A missing symbol or account, or one from a different connection, only logs an error
            // and leaves startstrategy false, so no handler ever trades.
            if (this.symbol == null || this.account == null || this.symbol.ConnectionId != account.ConnectionId)
            {
                Log($"{nameof(symbol)}, {nameof(account)} are null. Please check input parametars.", StrategyLoggingLevel.Error);
            }
            else
            {
                // Swaps the parameter for the core's symbol instance; if none is found the method
                // returns before subscribing or setting startstrategy.
                symbol = TradingPlatform.BusinessLayer.ExecutionEntity.Core.GetSymbol(this.symbol?.CreateInfo());
                if (symbol == null)
                    return;

                symbol.NewQuote += onSymbolQuote;
                symbol.NewLast += onSymbolLast;

                timeCurrent = DateTime.Now;

                // All three indicators calculate over all available data and are attached to the
                // same history below, so their offsets line up with the history bars.
                this.indicatorBB = Core.Instance.Indicators.BuiltIn.BB(bol_period, bol_deviation, PriceType.Close, MaMode.SMA, IndicatorCalculationType.AllAvailableData);
                this.indicatorATR  = Core.Instance.Indicators.BuiltIn.ATR(atr_period,MaMode.SMA, IndicatorCalculationType.AllAvailableData);
                this.indicatorMACD = Core.Instance.Indicators.BuiltIn.MACD(macd_fast_period, macd_slow_period, macd_signal_period, IndicatorCalculationType.AllAvailableData);

                this.historicalData = symbol.GetHistory(period, symbol.HistoryType, TradingPlatform.BusinessLayer.ExecutionEntity.Core.TimeUtils.DateTimeUtcNow.AddDays(-100));
                // The history loaded from StartPoint is the one kept, and only it receives the
                // indicators and the bar handler.
                this.historicalData = symbol.GetHistory(period, symbol.HistoryType, StartPoint);
                this.historicalData.AddIndicator(this.indicatorBB);
                this.historicalData.AddIndicator(this.indicatorATR);
                this.historicalData.AddIndicator(this.indicatorMACD);
                // Each new history item runs OnInterval, where all entry and exit decisions are
                // made.
                this.historicalData.NewHistoryItem += this.onHistoryNewBar;

                // Cleared on each start; set once an entry has been sent.
                run = false;
                startstrategy = true;
            }

            PriceDBacketR = new double[N];
        }

        private void onHistoryNewBar(object sender, HistoryEventArgs e)
        {
           OnInterval();
        }

        private void onSymbolQuote(Symbol symbol, Quote quote)
        {
            timeCurrent = symbol.QuoteDateTime;
            if (historicalData == null || historicalData.Count == 0 || !startstrategy)
                return;
            try
            {
                // The fractal estimate treats the scaled closes as a curve with horizontal step
                // 1/N, sums segment lengths into dim and sets fracDim = 1 + (ln dim + ln 2) /
                // ln(2N). Example with N = 500 and a flat series: each term is 1/500, dim ≈
                // 498/500 ≈ 0.996, and fracDim ≈ 1 + (−0.004 + 0.693) / 6.908 ≈ 1.10; jagged
                // prices lengthen the curve and raise it.
                double max = MaxPrice(N);
                double min = MinPrice(N);
                double dim = 0;
                if (use_fractal)
                {
                    for (int i = 1; i < Math.Min(N, historicalData.Count) - 1; i++)
                    {
                        PriceDBacketR[i] = (historicalData[i, SeekOriginHistory.End][PriceType.Close] - min) / (max - min);
                        dim += Math.Sqrt(Math.Pow(((PriceDBacketR[i] - PriceDBacketR[i + 1])), 2) + 1 / Math.Pow(N, 2));
                    }

                    fracDim = 1 + (Math.Log(dim) + Math.Log(2)) / Math.Log(2 * N);
                }

                // On a new day the starting balance is refreshed only if one was captured before,
                // and the profit-cap pause is lifted.
                if (day != timeCurrent.DayOfYear)
                {
                    day = timeCurrent.DayOfYear;
                    if (day_balance > 0 && account != null && account.Balance > 0)
                    {
                        day_balance = account.Balance;
                    }

                    if (waitDayTpReset)
                    {
                        waitDayTpReset = false;
                    }
                }
                // First capture of the starting balance, once the account reports a positive
                // balance.
                if (day_balance == 0 && account != null && account.Balance > 0)
                {
                    day_balance = account.Balance;
                }
                if (enablemdp && day_balance > 0)
                {
                    // Example: day_balance 10000, balance 10150 and open PnL 60 give 210, which is
                    // at least the default 200, so every position on this symbol and account is
                    // closed and entries pause until the next day.
                    if (TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Length > 0 && account.Balance + calcSymbolProfit() - day_balance >= maxdaytp)
                    {
                        waitDayTpReset = true;
                        closeAllPositions();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Sums NetPnL of positions on this symbol and account; returns 0 when there are none.
        /// </summary>
        private double calcSymbolProfit()
        {
            double symbol_profit = 0;
            if (TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Length > 0)
            {
                foreach (var position in TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions)
                {
                    if (position != null &&
                        symbol != null && account != null &&
                        position.Symbol == symbol && position.Account == account)
                    {
                        symbol_profit += position.NetPnL.Value;
                    }
                }
            }
            return symbol_profit;
        }

        /// <summary>
        /// Runs the same fractal, day-rollover and profit-cap steps as onSymbolQuote, triggered by
        /// trades instead of quotes.
        /// </summary>
        private void onSymbolLast(Symbol symbol, Last last)
        {
            timeCurrent = symbol.QuoteDateTime;
            if (historicalData == null || historicalData.Count == 0 || !startstrategy)
                return;

            try
            {
                double max = MaxPrice(N);
                double min = MinPrice(N);
                double dim = 0;
                if (use_fractal)
                {
                    for (int i = 1; i < Math.Min(N, historicalData.Count) - 1; i++)
                    {
                        PriceDBacketR[i] = (historicalData[i, SeekOriginHistory.End][PriceType.Close] - min) / (max - min);
                        dim += Math.Sqrt(Math.Pow(((PriceDBacketR[i] - PriceDBacketR[i + 1])), 2) + 1 / Math.Pow(N, 2));
                    }

                    fracDim = 1 + (Math.Log(dim) + Math.Log(2)) / Math.Log(2 * N);
                }

                if (day != timeCurrent.DayOfYear)
                {
                    day = timeCurrent.DayOfYear;
                    if (day_balance > 0 && account != null && account.Balance > 0)
                    {
                        day_balance = account.Balance;
                    }

                    if (waitDayTpReset)
                    {
                        waitDayTpReset = false;
                    }
                }

                if (day_balance == 0 && account != null && account.Balance > 0)
                {
                    day_balance = account.Balance;
                }

                if (enablemdp && day_balance > 0)
                {
                    if (TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Length > 0 && account.Balance + calcSymbolProfit() - day_balance >= maxdaytp)
                    {
                        waitDayTpReset = true;
                        closeAllPositions();
                    }
                }
            }
            catch (Exception) { }
        }

        private void OnInterval()
        {
            timeCurrent = symbol.QuoteDateTime;

            // No decision is made until there are at least macd_slow_period bars.
            if (historicalData == null || historicalData.Count < macd_slow_period || !startstrategy)
                return;

            try
            {
                double max = MaxPrice(N);
                double min = MinPrice(N);
                double dim = 0;

                if (use_fractal)
                {
                    for (int i = 1; i < Math.Min(N, historicalData.Count) - 1; i++)
                    {
                        PriceDBacketR[i] =(historicalData[i, SeekOriginHistory.End][PriceType.Close] - min) / (max - min);
                        dim += Math.Sqrt(Math.Pow(((PriceDBacketR[i] - PriceDBacketR[i + 1])), 2) + 1 / Math.Pow(N, 2));
                    }

               fracDim = 1 + (Math.Log(dim) + Math.Log(2)) / Math.Log(2 * N);
                }

                bool longCondition = historicalData[1, SeekOriginHistory.End][PriceType.Close] > this.indicatorBB.GetValue(1, 0)
                                 && (!use_macd || this.indicatorMACD.GetValue(1, 0) > this.indicatorMACD.GetValue(1, 1))
                                 && (!use_atr || this.indicatorATR.GetValue(1, 0) > atr_long)
                                 && (!use_fractal || fracDim > dimThreshold);

                bool shortCondition = historicalData[1, SeekOriginHistory.End][PriceType.Close] < this.indicatorBB.GetValue(1, 2)
                                       && (!use_macd || this.indicatorMACD.GetValue(1, 0) < this.indicatorMACD.GetValue(1, 1))
                                       && (!use_atr || this.indicatorATR.GetValue(1, 0) > atr_short)
                                       && (!use_fractal || fracDim > dimThreshold);

                // Counts positions on this symbol across all accounts, and entries are allowed
                // only when the count is zero.
                int numPos = TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Count(x => x.Symbol == symbol);
                // When flat, any leftover orders for this symbol and account are cancelled before
                // a new entry.
                if (numPos == 0 && TradingPlatform.BusinessLayer.ExecutionEntity.Core.Orders.Length > 0)
                    cancelAllOrders();
           
                if (!waitDayTpReset && workingTime() && _lastExitTime < timeCurrent.AddSeconds(-60) && longCondition && numPos == 0)
                {
                    run = true;
                    var parameters = new PlaceOrderRequestParameters();

                    if (enablesl)
                        parameters.StopLoss = SlTpHolder.CreateSL(stop, PriceMeasurement.Offset);

                    if (enabletp)
                        parameters.TakeProfit = SlTpHolder.CreateTP(limit, PriceMeasurement.Offset);

                    parameters.Symbol = this.symbol;
                    parameters.Account = account;
                    parameters.Side = Side.Buy;
                    parameters.Quantity = quantity;
                    parameters.OrderTypeId = OrderType.Market;

                    var result = TradingPlatform.BusinessLayer.ExecutionEntity.Core.PlaceOrder(parameters);
                    // The 60-second spacing is measured from this entry time.
                    _lastExitTime = timeCurrent;
                }
               
                if (!waitDayTpReset && workingTime() && _lastExitTime < timeCurrent.AddSeconds(-60) && shortCondition && numPos == 0)
                {
                    run = true;
                    var parameters = new PlaceOrderRequestParameters();

                    if (enablesl)
                        parameters.StopLoss = SlTpHolder.CreateSL(stop, PriceMeasurement.Offset);

                    if (enabletp)
                        parameters.TakeProfit = SlTpHolder.CreateTP(limit, PriceMeasurement.Offset);

                    parameters.Symbol = this.symbol;
                    parameters.Account = account;
                    parameters.Side = Side.Sell;
                    parameters.Quantity = quantity;
                    parameters.OrderTypeId = OrderType.Market;

                    var result = TradingPlatform.BusinessLayer.ExecutionEntity.Core.PlaceOrder(parameters);
                    _lastExitTime = timeCurrent;
                }
                              
                // Exit checks run only when positions existed at the time of the count above.
                if (numPos == 0)
                    return;

                if (historicalData[1, SeekOriginHistory.End][PriceType.Close] < this.indicatorBB.GetValue(1, 2) && TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Count(posFilter => posFilter.Symbol == symbol && posFilter.Side == Side.Buy) > 0)
                {
                    closeAllPositions(Side.Buy);
                }
                if (historicalData[1, SeekOriginHistory.End][PriceType.Close] > this.indicatorBB.GetValue(1, 0) && TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Count(posFilter => posFilter.Symbol == symbol && posFilter.Side == Side.Sell) > 0)
                {
                    closeAllPositions(Side.Sell);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Walks the order list from its last index down and cancels only orders on this symbol and
        /// account.
        /// </summary>
        private void cancelAllOrders()
        {
            if (TradingPlatform.BusinessLayer.Core.Instance.Orders.Length > 0)
            {
                for (int i = TradingPlatform.BusinessLayer.Core.Instance.Orders.Length - 1; i >= 0; i--)
                {
                    var order = TradingPlatform.BusinessLayer.Core.Instance.Orders[i];

                    if (order != null &&
                        order.Symbol == symbol &&
                        order.Account == account)
                    {
                        TradingPlatform.BusinessLayer.ExecutionEntity.Core.CancelOrder(order);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the last min(N, Count) closes from the newest bar; starting at 0 means the result
        /// is only meaningful for positive prices.
        /// </summary>
        private double MaxPrice(int length)
        {
            double max = 0;
            for (int i = 0; i < Math.Min(N, historicalData.Count); i++)
            {
                var price = historicalData[i, SeekOriginHistory.End][PriceType.Close];
                if (price > max)
                {
                    max = price;
                }
            }
            return max;
        }

        /// <summary>
        /// A running minimum of 0 counts as unset, so the first close scanned always replaces it.
        /// </summary>
        private double MinPrice(int length)
        {
            double min = 0;
            for (int i = 0; i < Math.Min(N, historicalData.Count); i++)
            {
                var price = historicalData[i, SeekOriginHistory.End][PriceType.Close];
                if (price < min || min == 0)
                {
                    min = price;
                }
            }

            return min;
        }

        /// <summary>
        /// Both bounds fall on the quote's date, so a stop earlier than the start gives an empty
        /// window. The defaults give ten minutes, from 02:10 up to but not including 02:20.
        /// </summary>
        private bool workingTime()
        {
            return symbol.QuoteDateTime >= parseTime(starttime) && symbol.QuoteDateTime < parseTime(stoptime);
        }

        /// <summary>
        /// On a parse failure DateTime.MinValue is returned. A bad start time therefore opens the
        /// window from midnight, and a bad stop time makes the window empty.
        /// </summary>
        private DateTime parseTime(string _timeToParse)
        {
            DateTime timeToParse;
            try
            {
                var date = symbol.QuoteDateTime;
                timeToParse = symbol.QuoteDateTime;
                timeToParse = Convert.ToDateTime(timeToParse.ToShortDateString() + " " + _timeToParse);
            }
            catch(Exception)
            {
                return DateTime.MinValue;
            }
            return timeToParse;
        }

        /// <summary>
        /// Closes positions on this symbol and account on the given side only; used by the band
        /// exits.
        /// </summary>
        private void closeAllPositions(Side side)
        {
            if (TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Length > 0)
            {
                foreach (var position in TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions)
                {
                    if (position != null &&
                        position.Symbol == symbol &&
                        position.Account == account &&
                        position.Side == side)
                    {
                        TradingPlatform.BusinessLayer.ExecutionEntity.Core.ClosePosition(position);
                    }
                }
            }
        }

        /// <summary>
        /// Closes positions on both sides for this symbol and account; used by the day profit cap.
        /// </summary>
        private void closeAllPositions()
        {
            if (TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions.Length > 0)
            {
                foreach (var position in TradingPlatform.BusinessLayer.ExecutionEntity.Core.Positions)
                {
                    if (position != null &&
                        position.Symbol == symbol &&
                        position.Account == account)
                    {
                        TradingPlatform.BusinessLayer.ExecutionEntity.Core.ClosePosition(position);
                    }
                }
            }
        }

        /// <summary>
        /// When the symbol is null nothing was subscribed, so there is nothing to detach.
        /// </summary>
        protected override void OnStop()
        {
            if (this.symbol == null)
            {
                return;
            }

            this.startstrategy = false;
            symbol.NewQuote -= onSymbolQuote;
            symbol.NewLast -= onSymbolLast;
            if (historicalData != null)
                historicalData.NewHistoryItem -= this.onHistoryNewBar;
        }

        protected override void OnRemove()
        {
        }

        /// <summary>
        /// Reports the profit-cap state, the day's starting balance, the last tick time and this
        /// symbol's open PnL, which is computed when the metrics are requested.
        /// </summary>
        protected override List<StrategyMetric> OnGetMetrics()
        {
            var result = base.OnGetMetrics();
            result.Add("waitDayTpReset", waitDayTpReset);
            result.Add("day_balance", day_balance);
            result.Add("timeCurrent", timeCurrent);
            result.Add("calcSymbolProfit", calcSymbolProfit());
            return result;
        }
    }
}
