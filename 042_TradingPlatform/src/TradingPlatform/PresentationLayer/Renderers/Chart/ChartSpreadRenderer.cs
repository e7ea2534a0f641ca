/*
 * Draws the bid, ask and last-price markers, lines and spread overlay for the main cash-item
 * series of a chart, and exposes their settings. Draw reads the symbol's quotes and maps them
 * through the series' absolute, relative or log scale. It adds scale markers to the shared
 * DrawPricePointers list, and it draws the horizontal lines, spread area and price text directly
 * on the Graphics. The color and line-option properties keep the brushes and pens in step with the
 * chosen colors. Settings publishes these values as one group, and its setter reads that group
 * back into the same properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Resources;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Subclasses can replace the quote source through GetBidAsk and the line start through
    /// GetCurrentBarXCoordinate. The Settings getter also checks whether the instance is a
    /// ChartWaveRenderer and then leaves out the "to last price" option.
    /// </summary>
    public class ChartSpreadRenderer : ChartBaseRenderer
    {
        /// <summary>
        /// Draw reads the data type, the model, the price-scale text alignment and the main
        /// renderer's drawing type from this chart. Dispose sets it to null.
        /// </summary>
        protected Chart chart;

        /// <summary>
        /// Smallest screen Y that a bid/ask marker may take. CorrectMarkerY raises a positive Y
        /// below this value to 27, so a marker near the top edge is not cut off.
        /// </summary>
        private const int minIndLength = 27;

        #region IndicatorAuxillaryFields
        private SolidBrush bidTextIndicatorBrush;
        private SolidBrush lastTextIndicatorBrush;
        /// <summary>
        /// Fills the ask scale marker. When the history type is Bid, Last or another type that is
        /// not Ask, it also paints the second-bound price text.
        /// </summary>
        private SolidBrush askFillBrush;
        private Pen bidLinePen;
        private SolidBrush bidFillBrush;
        private Pen askLinePen;
        private SolidBrush askTextIndicatorBrush;
        /// <summary>
        /// Draws the last-price line. LastLineOptions recreates it and LastIndicatorColor recolors
        /// it.
        /// </summary>
        private Pen currentLinePen;
        /// <summary>
        /// Fills the last-price scale marker. Its color always follows LastIndicatorColor.
        /// </summary>
        private SolidBrush lastMarkerBrush;
        /// <summary>
        /// Fills the spread area when ask is not below bid on screen. Only SpreadIndicatorColor
        /// replaces it, not the last-price properties.
        /// </summary>
        private SolidBrush lastFillBrush;
        /// <summary>
        /// Fills the spread area when askScreen is greater than bidScreen. Only ThemeChanged sets
        /// it, from the theme's danger color.
        /// </summary>
        private SolidBrush downFillBrush;
        /// <summary>
        /// Name of the single SettingItemGroup that the Settings getter returns and that the setter
        /// looks up. Both sides must use the same key, or saved values are ignored.
        /// </summary>
        private const string PriceIndicatorDrawingTypePropertyName = "PriceIndicatorDrawingType";
        /// <summary>
        /// Chooses how the spread is shown (None, Area, Lines, LinesWithPrices, Price). Only the
        /// constructor and the Settings setter change it.
        /// </summary>
        private ChartSpreadType spreadType;
        private ChartPriceIndicatorType priceIndicatorDrawingType = ChartPriceIndicatorType.ScaleMarkerWithLine;
        private LineOptions bidLineOptions;
        private LineOptions askLineOptions;
        private LineOptions lastLineOptions;
        private Color bidTextIndicatorColor;
        private Color askTextIndicatorColor;
        private Color spreadIndicatorColor;
        private Color lastTextIndicatorColor;
        /// <summary>
        /// Font for the spread price text drawn next to the bid and ask lines. Draw also uses its
        /// height to place that text above a line.
        /// </summary>
        private readonly Font smallFont = new Font(Fonts.Regular9F, FontStyle.Regular);

        /// <summary>
        /// Selects what Draw produces: None skips all markers and lines. ScaleMarker gives markers
        /// only, ScaleMarkerWithLine adds full-width lines, and ScaleMarkerWithLineToCur starts the
        /// last-price line at the current bar.
        /// </summary>
        public ChartPriceIndicatorType PriceIndicatorDrawingType
        {
            get { return priceIndicatorDrawingType; }
            set
            {
                priceIndicatorDrawingType = value;
            }
        }

        /// <summary>
        /// Writes the color into three places: the line options, the marker brush and the line pen.
        /// BidLineOptions must already be set, because its setter creates the brush and pen that
        /// this setter recolors.
        /// </summary>
        private Color BidIndicatorColor
        {
            get { return BidLineOptions.Color; }
            set
            {
                this.BidLineOptions.Color = value;
                this.bidFillBrush.Color = value;
                this.bidLinePen.Color = value;
            }
        }

        /// <summary>
        /// Replacing the options builds a new pen with the option's width and style and a new empty
        /// fill brush. It then recolors both through BidIndicatorColor, so the options' own color
        /// becomes the indicator color.
        /// </summary>
        private LineOptions BidLineOptions
        {
            get { return this.bidLineOptions; }
            set
            {
                this.bidLineOptions = value;
                this.bidFillBrush = new SolidBrush(Color.Empty);
                this.bidLinePen = new Pen(Color.Empty, value.Width);
                Utils.ProcessPen(bidLinePen, value.LineStyle);
                BidIndicatorColor = value.Color;
            }
        }

        /// <summary>
        /// Same rule as BidIndicatorColor: AskLineOptions must have run first to create
        /// askFillBrush and askLinePen.
        /// </summary>
        private Color AskIndicatorColor
        {
            get { return AskLineOptions.Color; }
            set
            {
                this.AskLineOptions.Color = value;
                this.askFillBrush.Color = value;
                this.askLinePen.Color = value;
            }
        }

        /// <summary>
        /// Rebuilds the ask pen and brush from the new options and applies their color, so the
        /// options' color overrides any earlier ask indicator color.
        /// </summary>
        private LineOptions AskLineOptions
        {
            get { return this.askLineOptions; }
            set
            {
                this.askLineOptions = value;
                this.askFillBrush = new SolidBrush(Color.Empty);
                this.askLinePen = new Pen(Color.Empty, value.Width);
                Utils.ProcessPen(this.askLinePen, value.LineStyle);
                AskIndicatorColor = value.Color;
            }
        }

        /// <summary>
        /// Recolors the last-price marker brush and line pen. It needs LastLineOptions to have
        /// created them first.
        /// </summary>
        private Color LastIndicatorColor
        {
            get { return LastLineOptions.Color; }
            set
            {
                this.LastLineOptions.Color = value;
                this.lastMarkerBrush.Color = value;
                this.currentLinePen.Color = value;
            }
        }

        /// <summary>
        /// Rebuilds the last-price pen with the option's width and style, then applies the option's
        /// color to the pen and the marker brush.
        /// </summary>
        private LineOptions LastLineOptions
        {
            get { return this.lastLineOptions; }
            set
            {
                this.lastLineOptions = value;
                this.lastMarkerBrush = new SolidBrush(Color.Empty);
                this.currentLinePen = new Pen(Color.Empty, value.Width);
                Utils.ProcessPen(this.currentLinePen, value.LineStyle);
                LastIndicatorColor = value.Color;
            }
        }

        /// <summary>
        /// Each assignment creates a new brush for the bid marker text rather than recoloring the
        /// old one.
        /// </summary>
        private Color BidTextIndicatorColor
        {
            get { return this.bidTextIndicatorColor; }
            set
            {
                this.bidTextIndicatorColor = value;
                this.bidTextIndicatorBrush = new SolidBrush(this.bidTextIndicatorColor);
            }
        }

        private Color AskTextIndicatorColor
        {
            get { return this.askTextIndicatorColor; }
            set
            {
                this.askTextIndicatorColor = value;
                this.askTextIndicatorBrush = new SolidBrush(this.askTextIndicatorColor);
            }
        }

        /// <summary>
        /// Despite the name, the brush it creates is lastFillBrush, which Draw uses only for the
        /// Area spread fill.
        /// </summary>
        private Color SpreadIndicatorColor
        {
            get { return this.spreadIndicatorColor; }
            set
            {
                this.spreadIndicatorColor = value;
                this.lastFillBrush = new SolidBrush(this.spreadIndicatorColor);
            }
        }

        /// <summary>
        /// Sets the text color of the last-price scale marker, creating a new brush each time.
        /// </summary>
        internal Color LastTextIndicatorColor
        {
            get { return this.lastTextIndicatorColor; }
            set
            {
                this.lastTextIndicatorColor = value;
                this.lastTextIndicatorBrush = new SolidBrush(this.lastTextIndicatorColor);
            }
        }
        #endregion

        /// <summary>
        /// Order matters here: the three LineOptions setters create the fill brushes and pens
        /// before ThemeChanged assigns the indicator colors, which only recolor those objects.
        /// </summary>
        public ChartSpreadRenderer(Chart chart)
        {
            this.chart = chart;
            this.spreadType = ChartSpreadType.None;

            PriceIndicatorDrawingType = ChartPriceIndicatorType.ScaleMarkerWithLine;

            // Each setter builds a pen and brush from these default options and then sets their
            // color. ThemeChanged overwrites that color afterwards.
            AskLineOptions = new LineOptions() { WithCheckBox = false, Enabled = true };
            BidLineOptions = new LineOptions() { WithCheckBox = false, Enabled = true };
            LastLineOptions = new LineOptions() { WithCheckBox = false, Enabled = true };

            // Applies the selected theme's colors. This happens only when Utils.ResetLayouts is
            // true.
            ThemeChanged(true);
            Localize();
        }

        /// <summary>
        /// Carries the symbol and series through Draw and into GetLastPrice, which reads the
        /// series' aggregation and the symbol's last or mark price.
        /// </summary>
        private struct DrawingData
        {
            public ChartCashItemSeries CashItemSeries;
            public Symbol Symbol;
        }

        /// <summary>
        /// Draws nothing and adds no markers when the renderer is hidden, when advParams is not a
        /// ChartRendererDrawingAdvancedParams, when there is no symbol, when the main series is not
        /// a ChartCashItemSeries, or when it has no screen data. Scale markers are not painted
        /// here; they are added to param.DrawPointers.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            if (!Visible)
            {
                return;
            }

            DrawingData data;
            ChartRendererDrawingAdvancedParams param = advParams as ChartRendererDrawingAdvancedParams;
            if (param == null)
            {
                return;
            }
            data.Symbol = param.Symbol;
            if (data.Symbol == null || !(param.MainPriceRenderer.Series is ChartCashItemSeries))
            {
                return;
            }
            // The chart-wide data type decides how quotes are converted to points and how their
            // labels are formatted. If the value is none of the three handled cases, every bound
            // stays 0 and every label stays empty.
            ChartCashItemSeriesDataType dataType = (ChartCashItemSeriesDataType)this.chart.cashItemSeriesSettings.DataType;
            Rectangle priceScaleRect = windowsContainer.mainWindow.PriceScaleRenderer.Rectangle;
            Rectangle windowRect = window.ClientRectangle;
            data.CashItemSeries = (ChartCashItemSeries)param.MainPriceRenderer.Series;
            if (data.CashItemSeries.ChartScreenData == null)
            {
                return;
            }
            // The clip spans from the window's left and top to the price scale's right and bottom,
            // so drawing can reach the price scale. Every exit after this point calls ResetClip so
            // the clip does not carry over to later drawing.
            gr.SetClip(new Rectangle(windowRect.Left, windowRect.Top, priceScaleRect.Right - windowRect.Left, priceScaleRect.Bottom - windowRect.Top));

            // If every screen item is a hole, or there are none, leftBarX keeps this default of
            // two pixels inside the window.
            int leftBarX = windowRect.Left + 2;
            int rightBarX = windowRect.Right;
            // Walks back from the newest screen item, moving one XScale step left for each
            // trailing hole, and stops at the first real bar. Example: with Right 500, XScale 8
            // and two trailing holes, rightBarX becomes 484 and leftBarX becomes 484.
            for (int i = data.CashItemSeries.ChartScreenData.Count - 1; i >= 0; i--)
            {
                if (data.CashItemSeries.ChartScreenData[i].Hole)
                {
                    rightBarX -= (int)window.XScale;
                }
                else
                {
                    leftBarX = rightBarX;
                    break;
                }
            }
            // Tick aggregation changes which bounds must be valid and which markers and lines are
            // drawn.
            bool isTick = data.CashItemSeries.CashItem.historicalData.Aggregation is HistoryAggregationTick;
            // True for every history type except Ask, so Last and Mark charts count as bid-based.
            // It decides whether the bid or the ask is the first bound.
            bool bidAsAask = data.CashItemSeries.CashItem.historicalData.Aggregation.GetHistoryType != HistoryType.Ask;
            // Last and Mark histories take the last-price path: one marker at the last (or mark)
            // price, and bid/ask lines only through the spread type.
            bool lastPrice = data.CashItemSeries.CashItem.historicalData.Aggregation.GetHistoryType == HistoryType.Last || data.CashItemSeries.CashItem.historicalData.Aggregation.GetHistoryType == HistoryType.Mark;

            double firstBoundPoints = 0;
            double firstBoundScreen = 0;
            double secondBoundPoints = 0;
            double secondBoundScreen = 0;
            double lastPricePoints = 0;
            double lastPriceScreen = 0;
            double bid1 = 0;
            double ask1 = 0;
            double bidScreen = 0;
            double askScreen = 0;
            double ask = 0;
            double bid = 0;
            string lastFormatted = string.Empty;
            string firstFormatted = string.Empty;
            string secondFormatted = string.Empty;
            // Virtual hook. The base version copies the symbol's current Bid and Ask.
            GetBidAsk(data.Symbol, out bid, out ask);
            switch (dataType)
            {
                // Absolute: quotes are plotted as they are and formatted with the symbol's price
                // format. The first bound is the bid on non-Ask histories and the ask otherwise.
                case ChartCashItemSeriesDataType.Absolute:
                    ask1 = ask;
                    bid1 = bid;
                    bidScreen = window.PointsConverter.GetScreenY(bid1);
                    askScreen = window.PointsConverter.GetScreenY(ask1);
                    lastPricePoints = GetLastPrice(ref data);
                    lastPriceScreen = window.PointsConverter.GetScreenY(lastPricePoints);
                    lastFormatted = data.Symbol.FormatPrice(lastPricePoints, this.chart.Model);

                    firstBoundPoints = bidAsAask ? bid1 : ask1;
                    firstBoundScreen = bidAsAask ? bidScreen : askScreen;
                    firstFormatted = data.Symbol.FormatPrice(firstBoundPoints, this.chart.Model);

                    secondBoundPoints = bidAsAask ? ask1 : bid1;
                    secondBoundScreen = bidAsAask ? askScreen : bidScreen;
                    secondFormatted = data.Symbol.FormatPrice(secondBoundPoints, this.chart.Model);
                    break;
                // Relative: quotes and the last price go through the series' relative converter,
                // and labels show the converted value with two significant digits and a percent
                // sign instead of a price.
                case ChartCashItemSeriesDataType.Relative:
                    ask1 = data.CashItemSeries.settings.relativeDataConverter.Calculate(ask);
                    bid1 = data.CashItemSeries.settings.relativeDataConverter.Calculate(bid);
                    bidScreen = window.PointsConverter.GetScreenY(bid1);
                    askScreen = window.PointsConverter.GetScreenY(ask1);
                    lastPricePoints = data.CashItemSeries.settings.relativeDataConverter.Calculate(GetLastPrice(ref data));
                    lastPriceScreen = window.PointsConverter.GetScreenY(lastPricePoints);
                    lastFormatted = $"{lastPricePoints.ToString(Const.doubleToStringWithTwoSigDigits)}{Const.charPercent}";

                    firstBoundPoints = bidAsAask ? bid1 : ask1;
                    firstBoundScreen = bidAsAask ? bidScreen : askScreen;
                    firstFormatted = $"{firstBoundPoints.ToString(Const.doubleToStringWithTwoSigDigits)}{Const.charPercent}";

                    secondBoundPoints = bidAsAask ? ask1 : bid1;
                    secondBoundScreen = bidAsAask ? askScreen : bidScreen;
                    secondFormatted = $"{secondBoundPoints.ToString(Const.doubleToStringWithTwoSigDigits)}{Const.charPercent}";
                    break;
                // Log: positions use the log converter, but each label is converted back with
                // Revert before price formatting, so the scale marker still shows a real price.
                case ChartCashItemSeriesDataType.Log:
                    ask1 = data.CashItemSeries.settings.logDataConverter.Calculate(ask);
                    bid1 = data.CashItemSeries.settings.logDataConverter.Calculate(bid);
                    bidScreen = window.PointsConverter.GetScreenY(bid1);
                    askScreen = window.PointsConverter.GetScreenY(ask1);
                    lastPricePoints = data.CashItemSeries.settings.logDataConverter.Calculate(GetLastPrice(ref data));
                    lastPriceScreen = window.PointsConverter.GetScreenY(lastPricePoints);
                    lastFormatted = data.Symbol.FormatPrice(data.CashItemSeries.settings.logDataConverter.Revert(lastPricePoints), this.chart.Model);

                    firstBoundPoints = bidAsAask ? bid1 : ask1;
                    firstBoundScreen = bidAsAask ? bidScreen : askScreen;
                    firstFormatted = data.Symbol.FormatPrice(data.CashItemSeries.settings.logDataConverter.Revert(firstBoundPoints), this.chart.Model);

                    secondBoundPoints = bidAsAask ? ask1 : bid1;
                    secondBoundScreen = bidAsAask ? askScreen : bidScreen;
                    secondFormatted = data.Symbol.FormatPrice(data.CashItemSeries.settings.logDataConverter.Revert(secondBoundPoints), this.chart.Model);
                    break;
            }

            // Nothing is drawn without a last price on Last/Mark charts. Other charts need both
            // bounds for ticks, but only the first bound for bars.
            if (lastPrice && double.IsNaN(lastPricePoints))
            {
                gr.ResetClip();
                return;
            }

            if (!lastPrice)
            {
                if (isTick && (double.IsNaN(firstBoundPoints) || double.IsNaN(secondBoundPoints)))
                {
                    gr.ResetClip();
                    return;
                }
                if (!isTick && double.IsNaN(firstBoundPoints))
                {
                    gr.ResetClip();
                    return;
                }
            }

            // Everything below, including spread lines, area and price text, is drawn only when
            // the indicator type is not None.
            if (PriceIndicatorDrawingType != ChartPriceIndicatorType.None)
            {
                if (!lastPrice)
                {
                    if (isTick)
                    {
                        // Both tick markers are added, the first with bid brushes and the second
                        // with ask brushes. Their Y values are raised by CorrectMarkerY, so a
                        // marker at Y 10 is placed at Y 27.
                        param.DrawPointers.Add(new DrawPricePointer(DrawPricePointerTypeEnum.BidAsk, firstBoundPoints, this.bidFillBrush, this.bidTextIndicatorBrush, firstFormatted, null, null, null, (int)CorrectMarkerY(firstBoundScreen), -1));
                        param.DrawPointers.Add(new DrawPricePointer(DrawPricePointerTypeEnum.BidAsk, secondBoundPoints, this.askFillBrush, this.askTextIndicatorBrush, secondFormatted, null, null, null, (int)CorrectMarkerY(secondBoundScreen), -1));
                    }
                    else
                    {
                        // Bar charts show only the first bound. Its marker takes the bid colors
                        // when bidAsAask is true and the ask colors otherwise, matching which
                        // quote the first bound holds.
                        SolidBrush markerBrush;
                        SolidBrush markerTextBrush;
                        if (bidAsAask)
                        {
                            markerBrush = this.bidFillBrush;
                            markerTextBrush = this.bidTextIndicatorBrush;
                        }
                        else
                        {
                            markerBrush = this.askFillBrush;
                            markerTextBrush = this.askTextIndicatorBrush;
                        }
                        param.DrawPointers.Add(new DrawPricePointer(DrawPricePointerTypeEnum.BidAsk, firstBoundPoints, markerBrush, markerTextBrush, firstFormatted, null, null, null, (int)CorrectMarkerY(firstBoundScreen), -1));
                    }
                }
                else
                {
                    // The last-price line is drawn only for the two "with line" types. The plain
                    // ScaleMarker type gives just the marker.
                    if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine || PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLineToCur)
                    {
                        int lineX = 0;
                        if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine)
                        {
                            lineX = window.ClientRectangle.Left + 2;
                        }
                        else
                        { // ScaleMarkerWithLineToCur
                            // ScaleMarkerWithLineToCur starts the line at the current bar found by
                            // the trailing-hole scan, not at the window's left edge.
                            lineX = GetCurrentBarXCoordinate(window, leftBarX);
                        }
                        Point p1 = new Point(lineX, (int)lastPriceScreen);
                        Point p2 = new Point(windowRect.Right - 1, (int)lastPriceScreen);
                        // If either end of the line is outside the window, for example a last
                        // price above the visible range, the line is skipped but the marker is
                        // still added.
                        if (windowRect.Contains(p1) && windowRect.Contains(p2))
                        {
                            gr.DrawLine(this.currentLinePen, p1, p2);
                        }
                    }
                    // The last-price marker uses the price scale's text alignment and passes -1
                    // for the screen Y, unlike the bid/ask markers, which pass a corrected Y.
                    StringFormat format = Utils.GetStringFormatFromDataGridViewContentAlignment(this.chart.priceScaleRendererSettings.ScaleTextAlignment);
                    param.DrawPointers.Add(new DrawPricePointer(DrawPricePointerTypeEnum.BidAsk, lastPricePoints, this.lastMarkerBrush, this.lastTextIndicatorBrush, lastFormatted, null, null, format, -1, -1));
                }

                // The lines come from two sources: the indicator type (ScaleMarkerWithLine) draws
                // the line of the quote the chart is built on, and spread Lines or LinesWithPrices
                // draw the opposite quote's line.
                if (isTick && !lastPrice)
                {
                    if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine && !double.IsNaN(bidScreen))
                    {
                        // Tick lines start at leftBarX, the last non-hole bar, rather than at the
                        // window's left edge.
                        gr.DrawLine(this.bidLinePen, leftBarX, (int)bidScreen, windowRect.Right - 1, (int)bidScreen);
                    }
                    if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine && !double.IsNaN(askScreen))
                    {
                        gr.DrawLine(this.askLinePen, leftBarX, (int)askScreen, windowRect.Right - 1, (int)askScreen);
                    }
                }
                else if (lastPrice)
                {
                    // On Last/Mark charts neither quote is the chart's own price, so the bid and
                    // ask lines depend only on the spread type.
                    if (this.spreadType == ChartSpreadType.Lines || this.spreadType == ChartSpreadType.LinesWithPrices)
                    {
                        if (!double.IsNaN(bidScreen))
                        {
                            gr.DrawLine(this.bidLinePen, windowRect.Left + 2, (int)bidScreen, windowRect.Right - 1, (int)bidScreen);
                        }
                    }
                    if ((this.spreadType == ChartSpreadType.Lines || this.spreadType == ChartSpreadType.LinesWithPrices) && !double.IsNaN(askScreen))
                    {
                        gr.DrawLine(this.askLinePen, windowRect.Left + 2, (int)askScreen, windowRect.Right - 1, (int)askScreen);
                    }
                }
                else if (bidAsAask)
                {
                    // Bid-based bar chart: the bid line follows the indicator type, and the ask
                    // line follows the spread type.
                    if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine && !double.IsNaN(bidScreen))
                    {
                        gr.DrawLine(this.bidLinePen, windowRect.Left + 2, (int)bidScreen, windowRect.Right - 1, (int)bidScreen);
                    }
                    if ((this.spreadType == ChartSpreadType.Lines || this.spreadType == ChartSpreadType.LinesWithPrices) && !double.IsNaN(askScreen))
                    {
                        gr.DrawLine(this.askLinePen, windowRect.Left + 2, (int)askScreen, windowRect.Right - 1, (int)askScreen);
                    }
                }
                else
                {
                    // Ask-based bar chart: the roles are swapped, so the ask line follows the
                    // indicator type and the bid line follows the spread type.
                    if (PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine && !double.IsNaN(askScreen))
                    {
                        gr.DrawLine(this.askLinePen, windowRect.Left + 2, (int)askScreen, windowRect.Right - 1, (int)askScreen);
                    }
                    if (this.spreadType == ChartSpreadType.Lines || this.spreadType == ChartSpreadType.LinesWithPrices)
                    {
                        if (!double.IsNaN(bidScreen))
                        {
                            gr.DrawLine(this.bidLinePen, windowRect.Left + 2, (int)bidScreen, windowRect.Right - 1, (int)bidScreen);
                        }
                    }
                }

                // Spread area and spread price text are only drawn for bar aggregations.
                if (!isTick)
                {
                    if (this.spreadType == ChartSpreadType.Area)
                    {
                        // The fill runs between the two screen Ys. Example: bidScreen 210 and
                        // askScreen 200 takes the else branch and fills from Y 200 with height 10
                        // using lastFillBrush.
                        if (askScreen > bidScreen)
                        {
                            gr.FillRectangle(this.downFillBrush, windowRect.Left + 1, (int)bidScreen, windowRect.Width - 1, (int)(askScreen - bidScreen));
                        }
                        else
                        {
                            gr.FillRectangle(this.lastFillBrush, windowRect.Left + 1, (int)askScreen, windowRect.Width - 1, (int)(bidScreen - askScreen));
                        }
                    }

                    // Both LinesWithPrices and Price write the second bound's text at the window's
                    // right edge, measured so that it ends there.
                    if (this.spreadType == ChartSpreadType.LinesWithPrices || this.spreadType == ChartSpreadType.Price)
                    {
                        string s = secondFormatted;
                        // On bid-based charts the second bound is the ask: its text is drawn in
                        // ask color a font height plus 2 pixels above the ask line. On ask-based
                        // charts it is the bid, drawn 2 pixels below the bid line.
                        gr.DrawString(s, this.smallFont, bidAsAask ? this.askFillBrush : this.bidFillBrush, windowRect.Right - gr.MeasureString(s, this.smallFont).Width, (int)(bidAsAask ? askScreen : bidScreen) + (bidAsAask ? -(this.smallFont.Height + 2) : 2));
                        if (lastPrice)
                        {
                            // Absolute gets price formatting here, and Log is reverted to a price
                            // first. Relative is printed as a percentage of the converted value.
                            s = ((ChartCashItemSeriesDataType)this.chart.cashItemSeriesSettings.DataType == ChartCashItemSeriesDataType.Absolute ? data.Symbol.FormatPrice(bidAsAask ? bid1 : ask1, this.chart.Model) : (ChartCashItemSeriesDataType)this.chart.cashItemSeriesSettings.DataType == ChartCashItemSeriesDataType.Log ? data.Symbol.FormatPrice(data.CashItemSeries.settings.logDataConverter.Revert(bidAsAask ? bid1 : ask1), this.chart.Model) : $"{(bidAsAask ? bid1 : ask1).ToString(Const.doubleToStringWithTwoSigDigits)}{Const.charPercent}");
                            // Last/Mark charts also label the first bound on the opposite side:
                            // the bid is drawn 2 pixels below its line, or the ask a font height
                            // plus 2 pixels above its line.
                            gr.DrawString(s, this.smallFont, bidAsAask ? this.bidFillBrush : this.askFillBrush, windowRect.Right - gr.MeasureString(s, this.smallFont).Width, (int)(bidAsAask ? bidScreen : askScreen) + (bidAsAask ? 2 : -(this.smallFont.Height + 2)));
                        }
                    }
                }
            }
            // restore the clip
            gr.ResetClip();
        }

        /// <summary>
        /// Override to take quotes from somewhere other than the symbol's current Bid and Ask. Draw
        /// checks the converted results for NaN.
        /// </summary>
        protected virtual void GetBidAsk(Symbol symbol, out double bid, out double ask)
        {
            bid = symbol.Bid;
            ask = symbol.Ask;
        }

        public override void Localize()
        {
        }

        /// <summary>
        /// Does nothing unless Utils.ResetLayouts is true. The ask and bid line colors are set
        /// after their LineOptions exist, so only their brushes and pens are recolored.
        /// </summary>
        public override void ThemeChanged(bool apply)
        {
            if (!Utils.ResetLayouts)
                return;

            // Alpha 40 out of 255 makes the spread area a light tint of the accent color.
            this.SpreadIndicatorColor = Color.FromArgb(40, Application.Instance.Themes.SelectedTheme.AccentColor);

            this.downFillBrush = new SolidBrush(Application.Instance.Themes.SelectedTheme.DangerColor);

            this.AskIndicatorColor = Application.Instance.Themes.SelectedTheme.SellColor;
            this.AskTextIndicatorColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            this.BidIndicatorColor = Application.Instance.Themes.SelectedTheme.BuyColor;
            this.BidTextIndicatorColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            this.LastIndicatorColor = Application.Instance.Themes.SelectedTheme.AccentColor;
            this.LastTextIndicatorColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
        }

        /// <summary>
        /// Clears the chart reference before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            this.chart = null;
            base.Dispose();
        }

        /// <summary>
        /// Mark histories use the symbol's Mark price, and every other history type uses Last.
        /// </summary>
        private double GetLastPrice(ref DrawingData data)
        {
            return data.CashItemSeries.CashItem.historicalData.Aggregation.GetHistoryType != HistoryType.Mark
                ?
                data.Symbol.Last :
                data.Symbol.Mark;
        }

        /// <summary>
        /// Selects the option whose value equals the current indicator type. Settings uses it with
        /// First, which throws if no option matches the current type.
        /// </summary>
        private bool PriceIndicatorTypePredicate(SelectItem a)
        { return (ChartPriceIndicatorType)a.Value == PriceIndicatorDrawingType; }

        /// <summary>
        /// Adds the spread and indicator items to the base settings and wraps them all in one group
        /// named by PriceIndicatorDrawingTypePropertyName. The setter unwraps that same group.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> res = base.Settings;
                // Groups all items below under a "Spread" separator with order 50.
                SettingItemSeparatorGroup sepGroup = new SettingItemSeparatorGroup(loc._("Spread"), 50);
                List<SelectItem> settings = new List<SelectItem>()
                                      {
                                         new SelectItem(Const.ChartSpreadRenderer_showQuotesWithPrices, (int)ChartPriceIndicatorType.ScaleMarker)
                                         {
                                             Text = loc._(Const.ChartSpreadRenderer_showQuotesWithPrices)
                                         },
                                         new SelectItem(Const.ChartSpreadRenderer_showPricesWithMarkers, (int)ChartPriceIndicatorType.ScaleMarkerWithLine)
                                         {
                                             Text = loc._(Const.ChartSpreadRenderer_showPricesWithMarkers)
                                         }
                               };
                // ChartWaveRenderer instances get no "to last price" option, so
                // ScaleMarkerWithLineToCur cannot be chosen for them here.
                if (!(this is ChartWaveRenderer))
                {
                    settings.Add(new SelectItem(Const.ChartSpreadRenderer_showQuotesToLastPrice, (int)ChartPriceIndicatorType.ScaleMarkerWithLineToCur)
                    {
                        Text = loc._(Const.ChartSpreadRenderer_showQuotesToLastPrice)
                    });
                }
                settings.Add(new SelectItem(Const.ChartSpreadSelector_showSpreadDonT, (int)ChartPriceIndicatorType.None)
                {
                    Text = loc._(Const.ChartSpreadSelector_showSpreadDonT)
                });

                // The initial selection is the option matching PriceIndicatorDrawingType, found by
                // PriceIndicatorTypePredicate.
                res.Add(new SettingItemSelectorLocalized(Const.ChartSpreadRenderer_showQuotesType, settings.First(PriceIndicatorTypePredicate), settings, 0)
                {
                    SortIndex = 10,
                    SeparatorGroup = sepGroup,
                    Text = loc._("Indicator Type")
                });

                // es holds the marker options (every one except None). The spread selector and
                // spread color use it to be enabled only while some indicator is shown, which
                // matches Draw skipping spread drawing for None.
                IEnumerable<object> es = new List<object> { settings.First(a => (ChartPriceIndicatorType)a.Value == ChartPriceIndicatorType.ScaleMarker), settings.First(a => (ChartPriceIndicatorType)a.Value == ChartPriceIndicatorType.ScaleMarkerWithLine) };
                if (!(this is ChartWaveRenderer))
                {
                    es = es.Concat(new List<SelectItem> { settings.First(a => (ChartPriceIndicatorType)a.Value == ChartPriceIndicatorType.ScaleMarkerWithLineToCur) });
                }
                // Enables the spread selector only while the indicator type is one of the values
                // in es.
                SettingItemRelationEnability er = new SettingItemRelationEnability(Const.ChartSpreadRenderer_showQuotesType, es.ToArray());

                // The pair-color items are tied to the indicator type through ScaleMarkerRelation,
                // so they are shown only for the ScaleMarker type.
                res.Add(new SettingItemPairColor(Const.ChartSpreadRenderer_showPricesBuyColor, new PairColor(this.BidIndicatorColor, this.BidTextIndicatorColor, loc._("Indicator"), loc._("Text")), 40)
                {
                    Text = loc._("Levels"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                        {
                        { Const.ChartSpreadRenderer_showQuotesType, new List<object>() }
                        },
                        new SettingItemRelationDelegate(this.ScaleMarkerRelation))
                    });

                res.Add(new SettingItemPairColor(Const.ChartSpreadRenderer_showPricesAskColor, new PairColor(this.AskIndicatorColor, this.AskTextIndicatorColor, loc._("Indicator"), loc._("Text")), 20)
                {
                    Text = loc._("Quotes"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                            {
                                {Const.ChartSpreadRenderer_showQuotesType, new List<object>()}
                            },
                        new SettingItemRelationDelegate(this.ScaleMarkerRelation))
                });

                res.Add(new SettingItemPairColor(Const.ChartSpreadRenderer_showQuotesLastPriceColor, new PairColor(this.LastIndicatorColor, this.LastTextIndicatorColor, loc._("Indicator"), loc._("Text")), 30)
                {
                    Text = loc._("Last Price"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                            {
                                {Const.ChartSpreadRenderer_showQuotesType, new List<object>()}
                            },
                        new SettingItemRelationDelegate(this.ScaleMarkerRelation))
                });

                // The line-options and label-color items use ScaleMarkerWithLineRelation, so they
                // appear only for the two "with line" types, where lines are drawn.
                res.Add(new SettingItemLineOptions(Const.ChartSpreadRenderer_showPricesAskLineOptions, this.AskLineOptions, 20)
                {
                    Text = loc._("Ask Line"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                            {
                                {Const.ChartSpreadRenderer_showQuotesType, new List<object>()}
                            },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                res.Add(new SettingItemColor(Const.ChartSpreadRenderer_showPricesAskLabelColor, this.AskTextIndicatorColor, 20)
                {
                    ColorText = loc._("Background"),
                    SeparatorGroup = sepGroup,
                    Text = loc._("Ask Value"),
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>> { { Const.ChartSpreadRenderer_showQuotesType, new List<object>() } },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                res.Add(new SettingItemLineOptions(Const.ChartSpreadRenderer_showQuotesLastPriceLineOptions, this.LastLineOptions, 30)
                {
                    Text = loc._("Last Price Line"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                            {
                                {Const.ChartSpreadRenderer_showQuotesType, new List<object>()}
                            },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                res.Add(new SettingItemColor(Const.ChartSpreadRenderer_showQuotesLastPriceLabelColor, this.LastTextIndicatorColor, 30)
                {
                    ColorText = loc._("Background"),
                    SeparatorGroup = sepGroup,
                    Text = loc._("Last Price Value"),
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>> { { Const.ChartSpreadRenderer_showQuotesType, new List<object>() } },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                res.Add(new SettingItemLineOptions(Const.ChartSpreadRenderer_showPricesBuyLineOptions, this.BidLineOptions, 40)
                {
                    Text = loc._("Bid Line"),
                    SeparatorGroup = sepGroup,
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>>
                            {
                                {Const.ChartSpreadRenderer_showQuotesType, new List<object>()}
                            },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                res.Add(new SettingItemColor(Const.ChartSpreadRenderer_showPricesBuyLabelColor, this.BidTextIndicatorColor, 40)
                {
                    ColorText = loc._("Background"),
                    SeparatorGroup = sepGroup,
                    Text = loc._("Bid Value"),
                    Relation = new SettingItemRelation(
                        new Dictionary<string, IEnumerable<object>> { { Const.ChartSpreadRenderer_showQuotesType, new List<object>() } },
                        new SettingItemRelationDelegate(this.ScaleMarkerWithLineRelation))
                });

                // The selector options match ChartSpreadType values, and the setter casts the
                // chosen value back to ChartSpreadType.
                List<SelectItem> spreadSettings = new List<SelectItem>()
                                                      {
                                                          new SelectItem(Const.ChartSpreadSelector_showSpreadDonT, (int)ChartSpreadType.None)
                                                          {
                                                              Text = loc._(Const.ChartSpreadSelector_showSpreadDonT)
                                                          },
                                                          new SelectItem(Const.ChartSpreadSelector_showSpreadArea, (int)ChartSpreadType.Area)
                                                          {
                                                              Text = loc._(Const.ChartSpreadSelector_showSpreadArea)
                                                          },
                                                          new SelectItem(Const.ChartSpreadSelector_showSpreadLines, (int)ChartSpreadType.Lines)
                                                          {
                                                              Text = loc._(Const.ChartSpreadSelector_showSpreadLines)
                                                          },
                                                          new SelectItem(Const.ChartSpreadSelector_showSpreadLinesWithPrices, (int)ChartSpreadType.LinesWithPrices)
                                                          {
                                                              Text = loc._(Const.ChartSpreadSelector_showSpreadLinesWithPrices)
                                                          },
                                                          new SelectItem(Const.ChartSpreadSelector_showSpreadPrice, (int)ChartSpreadType.Price)
                                                          {
                                                              Text = loc._(Const.ChartSpreadSelector_showSpreadPrice)
                                                          },
                                                      };

                // GetItemByValue preselects the option matching the current spreadType.
                res.Add(new SettingItemSelectorLocalized(Const.ChartSpreadSelector_showSpreadType, spreadSettings.GetItemByValue((int)this.spreadType), spreadSettings, 0)
                {
                    SortIndex = 42,
                    SeparatorGroup = sepGroup,
                    Text = loc._("Spread"),
                    Relation = er
                });

                // Enables the spread color only when both conditions hold: the spread type is Area
                // and the indicator type is one of es.
                SettingItemRelationEnability es1 = new SettingItemRelationEnability(
                                                        new Dictionary<string, IEnumerable<object>>()
                                                            {
                                                                {
                                                                    Const.ChartSpreadSelector_showSpreadType, 
                                                                    new List<object>
                                                                        {
                                                                            spreadSettings.First(a => (ChartSpreadType)a.Value == ChartSpreadType.Area)
                                                                        }
                                                                },
                                                                {
                                                                    Const.ChartSpreadRenderer_showQuotesType, es
                                                                }
                                                            })
                                                            {
                                                                // With And, a non-Area spread or a None indicator
                                                                // type each disable the color item.
                                                                MultipleRelationCondition = MultipleRelationCondition.And
                                                            };
                res.Add(new SettingItemColor(Const.ChartSpreadSelector_showSpreadColor, this.SpreadIndicatorColor, 44)
                {
                    SortIndex = 44,
                    Relation = es1,
                    SeparatorGroup = sepGroup,
                    Text = loc._("Spread Color")
                });

                // All items are returned inside a single group item, and base.Settings is part of
                // that group as well.
                return new List<SettingItem>([
                    new SettingItemGroup(
                        PriceIndicatorDrawingTypePropertyName,
                        res)
                ]);
            }
            // Only keys present in the group are applied, so missing entries keep their current
            // values. Order matters: the pair colors are applied first, then the label colors,
            // then the line options.
            set
            {
                SettingsHolder settings = new SettingsHolder(value);
                // Without the group named by PriceIndicatorDrawingTypePropertyName, nothing is
                // changed.
                if (settings.TryGetValue(PriceIndicatorDrawingTypePropertyName, out SettingItem item))
                {
                    var items = new SettingsHolder((IList<SettingItem>)item.Value);
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showQuotesType, out item))
                    {
                        PriceIndicatorDrawingType = (ChartPriceIndicatorType)((SelectItem)item.Value).Value;
                    }
                    if (items.TryGetValue(Const.ChartSpreadSelector_showSpreadType, out item))
                    {
                        this.spreadType = (ChartSpreadType)((SelectItem)item.Value).Value;
                    }
                    // Pair colors are applied only when the item's value is a PairColor. Color1
                    // sets the indicator color and Color2 the text color.
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesBuyColor, out item))
                    {
                        var pair = item?.Value as PairColor;
                        if (pair != null)
                        {
                            this.BidIndicatorColor = pair.Color1;
                            this.BidTextIndicatorColor = pair.Color2;
                        }
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesAskColor, out item))
                    {
                        var pair = item?.Value as PairColor;
                        if (pair != null)
                        {
                            this.AskIndicatorColor = pair.Color1;
                            this.AskTextIndicatorColor = pair.Color2;
                        }
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showQuotesLastPriceColor, out item))
                    {
                        var pair = item?.Value as PairColor;
                        if (pair != null)
                        {
                            LastIndicatorColor = pair.Color1;
                            LastTextIndicatorColor = pair.Color2;
                        }
                    }
                    if (items.TryGetValue(Const.ChartSpreadSelector_showSpreadColor, out item))
                    {
                        this.SpreadIndicatorColor = (Color)item.Value;
                    }
                    // Single label colors come after the pair colors, so when both are present the
                    // label color decides the text brush.
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showQuotesLastPriceLabelColor, out item))
                    {
                        this.LastTextIndicatorColor = (Color)item.Value;
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesAskLabelColor, out item))
                    {
                        this.AskTextIndicatorColor = (Color)item.Value;
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesBuyLabelColor, out item))
                    {
                        this.BidTextIndicatorColor = (Color)item.Value;
                    }
                    // Line options come last, and each setter applies the option's own color.
                    // Example: an ask pair color of red followed by ask line options colored blue
                    // leaves the ask marker and line blue.
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesAskLineOptions, out item))
                    {
                        this.AskLineOptions = (LineOptions)item.Value;
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showQuotesLastPriceLineOptions, out item))
                    {
                        this.LastLineOptions = (LineOptions)item.Value;
                    }
                    if (items.TryGetValue(Const.ChartSpreadRenderer_showPricesBuyLineOptions, out item))
                    {
                        this.BidLineOptions = (LineOptions)item.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the dependent item only for ScaleMarkerWithLine or ScaleMarkerWithLineToCur. It
        /// returns true only when the visibility actually changes, and only then calls Update.
        /// </summary>
        private bool ScaleMarkerWithLineRelation(SettingItemRelationParameters a)
        {
            bool ch = false;
            try
            {
                bool visible = PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLine || PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarkerWithLineToCur;
                // ch records a change in visibility. Refreshing values below does not set it.
                ch = visible != a.DependentItem.Visible;
                a.DependentItem.Visible = visible;
                // While the item is visible, its value is refreshed from the renderer: label
                // colors are copied, and line options get only their color replaced.
                if (visible)
                {
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesBuyLabelColor)
                    {
                        a.DependentItem.Value = this.BidTextIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesAskLabelColor)
                    {
                        a.DependentItem.Value = this.AskTextIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showQuotesLastPriceLabelColor)
                    {
                        a.DependentItem.Value = this.LastTextIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showQuotesLastPriceLineOptions)
                    {
                        ((LineOptions)a.DependentItem.Value).Color = LastIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesAskLineOptions)
                    {
                        ((LineOptions)a.DependentItem.Value).Color = AskIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesBuyLineOptions)
                    {
                        ((LineOptions)a.DependentItem.Value).Color = BidIndicatorColor;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            // Exceptions inside the try are logged, and the item is still updated if its
            // visibility had already changed before the failure.
            if (ch)
            {
                a.DependentItem.Update();
            }
            return ch;
        }

        /// <summary>
        /// Same pattern for the pair-color items: they are visible only for ScaleMarker. While
        /// visible, both colors of each pair are refreshed from the renderer's indicator and text
        /// colors.
        /// </summary>
        private bool ScaleMarkerRelation(SettingItemRelationParameters a)
        {
            bool ch = false;
            try
            {
                bool visible = PriceIndicatorDrawingType == ChartPriceIndicatorType.ScaleMarker;
                ch = visible != a.DependentItem.Visible;
                a.DependentItem.Visible = visible;
                if (visible)
                {
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showQuotesLastPriceColor)
                    {
                        ((PairColor)a.DependentItem.Value).Color1 = this.LastIndicatorColor;
                        ((PairColor)a.DependentItem.Value).Color2 = this.LastTextIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesAskColor)
                    {
                        ((PairColor)a.DependentItem.Value).Color1 = this.AskIndicatorColor;
                        ((PairColor)a.DependentItem.Value).Color2 = this.AskTextIndicatorColor;
                    }
                    if (a.DependentItem.Name == Const.ChartSpreadRenderer_showPricesBuyColor)
                    {
                        ((PairColor)a.DependentItem.Value).Color1 = this.BidIndicatorColor;
                        ((PairColor)a.DependentItem.Value).Color2 = this.BidTextIndicatorColor;
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
            if (ch)
            {
                a.DependentItem.Update();
            }
            return ch;
        }

        /// <summary>
        /// Finds where the line to the current bar begins. Example: for leftMarkerLineX 484,
        /// spacing 2 and width 7, the bar's left is 482. Line, DotLine, Area and BarHL charts
        /// subtract half the width (3, by integer division) and return 479. Other types return 482.
        /// </summary>
        protected virtual int GetCurrentBarXCoordinate(ChartWindow window, int leftMarkerLineX)
        {
            ChartMainPriceRenderer.ProcessBarWidth(window, out int width, out int spacing);
            int barleftx = leftMarkerLineX - spacing;
            int halfBarWidth = width / 2;
            switch (this.chart.mainPriceRenderer.ChartDrawingType)
            {
                case ChartDrawingType.Line:
                case ChartDrawingType.DotLine:
                case ChartDrawingType.Area:
                case ChartDrawingType.BarHL:
                    return barleftx - halfBarWidth;
                default:
                    return barleftx;
            }
        }
        /// <summary>
        /// Raises Y values strictly between 0 and 27 to 27. Exactly 0, negative values and values
        /// of 27 or more pass through unchanged. For example, 10 becomes 27, while 0 and 30 stay as
        /// they are.
        /// </summary>
        private static double CorrectMarkerY(double val)
        {
            if (val > 0 && val < minIndLength)
            {
                return minIndLength;
            }
            return val;
        }
    }
}
