/*
 * Draws horizontal price lines with value labels on a chart window for today's high and low, the
 * previous day's high and low, the previous close, the open, the previous settlement and the top
 * and bottom price limits. On each Draw pass, _items is cleared and DrawPriceLine runs once per
 * enabled line. Each run converts the price to the chart's data type, draws the line and queues a
 * label item. A second loop then decides which labels to paint, shifting some vertically to clear
 * others, and DrawVal paints them. The previous day's high and low come from a daily history
 * request that ProcessSymbol makes only when the symbol changes, and the result is cached in the
 * _prevDay fields. The Settings property exposes colour, style, width, enabled flag and alignment
 * per line kind, and its setter rebuilds the pens, brushes and visibility flags from saved items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View;


namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartDayHighLowRenderer : ChartBaseRenderer
    {
        /// <summary>
        /// Label tags filled by Localize; DrawPriceLine puts one in front of each label as "tag:
        /// value". They stay null until Localize runs, which the constructor does before anything
        /// can draw.
        /// </summary>
        private string _high;
        private string _low;
        private string _previousHigh;
        private string _previousLow;
        private string _previousClose;
        private string _settlementPrice;
        private string _prevSettlementPrice;
        private string _priceLimit;
        private string _open;

        /// <summary>
        /// Each line kind has a brush and a pen. DrawVal fills that kind's label background with
        /// the brush, and DrawPriceLine draws the horizontal line with the pen. ThemeChanged and
        /// the Settings setter both replace them wholesale.
        /// </summary>
        private SolidBrush _pricePen;
        private Pen _pricePen_pen;
        private SolidBrush _pricePrevPen;
        private Pen _pricePrevPen_pen;
        private SolidBrush _previousClosePen;
        private Pen _previousClosePen_pen;
        private SolidBrush _settlementPricePen;
        private Pen _settlementPricePen_pen;
        private SolidBrush _prevSettlementPricePen;
        private Pen _prevSettlementPricePen_pen;
        private SolidBrush _priceLimitsPen;
        private Pen _priceLimitsPen_pen;
        private SolidBrush _openPricePen;
        private Pen _openPricePen_pen;

        /// <summary>
        /// Reset to false at the start of each Draw pass that gets past the early returns, and set
        /// by IsHighLowLocation when a point falls inside a high or low label.
        /// </summary>
        private bool highLabelHit;
        private bool lowLabelHit;
        /// <summary>
        /// Last mouse position recorded by ProcessMouseMove; it is only written while today's
        /// high/low or previous-close lines are enabled.
        /// </summary>
        private Point _mousePoint;
        private bool useInAutoScale;
        /// <summary>
        /// Owning chart, source of the instrument, main series, data-type settings and active
        /// overlay. Dispose sets it to null.
        /// </summary>
        private Chart _chart;
        private bool _prevHightLow;
        private bool _prevCloseVisible;
        private bool _settlementPriceVisible;
        private bool _prevSettlementPriceVisible;
        private bool _priceLimitsVisible;
        private bool _openPriceVisible;

        /// <summary>
        /// Labels collected during one Draw pass, in the order DrawPriceLine was called. The label
        /// loop and CheckIntersection read this list, so between passes it still holds the previous
        /// pass's labels.
        /// </summary>
        private List<DayHighLowItem> _items = new();

        public override bool UseInAutoScale
        {
            get => useInAutoScale;
            set => useInAutoScale = value;
        }

        /// <summary>
        /// Governs only today's high and low lines; every other line kind has its own flag, and
        /// Draw returns early only when all of them are off.
        /// </summary>
        public override bool Visible
        {
            get => base.Visible && Enabled;
            set => base.Visible = value;
        }

        public bool PrevHightLow
        {
            get => _prevHightLow && Enabled;
            set => _prevHightLow = value;
        }

        public bool PrevCloseVisible
        {
            get => _prevCloseVisible && Enabled;
            set => _prevCloseVisible = value;
        }

        /// <summary>
        /// Always true, so the "&amp;&amp; Enabled" in each visibility getter returns the stored
        /// flag unchanged.
        /// </summary>
        public bool Enabled { get => true; }

        public bool SettlementPriceVisible
        {
            get => _settlementPriceVisible && Enabled;
            set => _settlementPriceVisible = value;
        }

        public bool PrevSettlementPriceVisible
        {
            get => _prevSettlementPriceVisible && Enabled;
            set => _prevSettlementPriceVisible = value;
        }

        public bool PriceLimitsVisible
        {
            get => _priceLimitsVisible && Enabled;
            set => _priceLimitsVisible = value;
        }

        public bool OpenPriceVisible
        {
            get => _openPriceVisible && Enabled;
            set => _openPriceVisible = value;
        }

        /// <summary>
        /// Shared centred text format passed to every DrawLabel call in DrawVal, so label text is
        /// centred both ways inside its rectangle.
        /// </summary>
        private static StringFormat sf = new()
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center
        };

        /// <summary>
        /// Field initializers run before this body, so the line-style fields already hold their
        /// defaults when ThemeChanged builds the pens. Starting with Visible false keeps today's
        /// high/low lines hidden until settings turn them on.
        /// </summary>
        public ChartDayHighLowRenderer(Chart chart)
        {
            ThemeChanged(true);
            Localize();
            _chart = chart;
            Visible = false;
        }

        public override void Localize()
        {
            _high = loc._(HIGH);
            _low = loc._(LOW);
            _previousHigh = loc._(PREVIOUS_HIGH);
            _previousLow = loc._(PREVIOUS_LOW);
            _previousClose = loc._(PREVIOUS_CLOSE);
            _settlementPrice = loc._(SETTLEMENT_PRICE);
            _prevSettlementPrice = loc._(PREVIOUS_SETTLEMENT_PRICE);
            _priceLimit = loc._(PRICE_LIMIT);
            _open = loc._(OPEN);
        }

        /// <summary>
        /// Every brush and pen gets the theme's accent colour, so colours chosen through the
        /// Settings setter are replaced on a theme change. Pens are then given their dash pattern
        /// from the current line-style fields through Utils.ProcessPen. The width fields are not
        /// passed here, unlike in the Settings setter. The apply argument is not read.
        /// </summary>
        public override void ThemeChanged(bool apply)
        {
            _pricePen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _pricePen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            _pricePrevPen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _pricePrevPen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_pricePen_pen, _priceLineStyle);
            Utils.ProcessPen(_pricePrevPen_pen, _prevPriceLineStyle);

            _previousClosePen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _previousClosePen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_previousClosePen_pen, _prevClosePriceLineStyle);

            _settlementPricePen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _settlementPricePen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_settlementPricePen_pen, _settlementPriceLineStyle);

            _prevSettlementPricePen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _prevSettlementPricePen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_prevSettlementPricePen_pen, _prevSettlementPriceLineStyle);

            _priceLimitsPen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _priceLimitsPen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_priceLimitsPen_pen, _priceLimitsLineStyle);

            _openPricePen = new SolidBrush(Application.Instance.Themes.SelectedTheme.AccentColor);
            _openPricePen_pen = new Pen(Application.Instance.Themes.SelectedTheme.AccentColor);
            Utils.ProcessPen(_openPricePen_pen, _openPriceLineStyle);
        }

        /// <summary>
        /// Stores the cursor and asks for a redraw only when today's high/low or the previous-close
        /// line is enabled; the base handler runs in both branches.
        /// </summary>
        public override bool ProcessMouseMove(ChartMouseNativeEventArgs e)
        {
            if (!Visible && !PrevCloseVisible)
            {
                return base.ProcessMouseMove(e);
            }

            _mousePoint = new Point(e.X, e.Y);
            e.NeedRedraw = true;
            return base.ProcessMouseMove(e);
        }

        /// <summary>
        /// Symbol whose previous-day bar was last requested. Draw compares it with the current
        /// symbol and calls ProcessSymbol again only when they differ.
        /// </summary>
        private Symbol _prevDaySymbol;

        /// <summary>
        /// NaN until ProcessSymbol finds a previous daily bar; Draw skips the line while it is NaN.
        /// </summary>
        double _prevDayLow;

        double _prevDayHigh;

        /// <summary>
        /// Converts price in place to the chart's data type and builds the label text. Absolute
        /// leaves price as is and formats it with the instrument. Relative replaces price with the
        /// converter's result and shows two decimals plus "%", for example 2.5 becomes "2.50%". Log
        /// replaces price with the log value, used later for the screen Y, but shows the Revert of
        /// that value formatted as a price. Any other type leaves price unchanged and the text
        /// empty.
        /// </summary>
        private void CalculatePriceString(ChartCashItemSeries series, ref double price, out string valueStr)
        {
            valueStr = EmptyString;

            switch (_chart.cashItemSeriesSettings.DataType)
            {
                case ChartCashItemSeriesDataType.Absolute:
                    valueStr = _chart.Instrument.FormatPrice(price);
                    break;
                case ChartCashItemSeriesDataType.Relative:
                    price = series.settings.relativeDataConverter.Calculate(price);
                    valueStr = price.ToString("0.00") + "%";
                    break;
                case ChartCashItemSeriesDataType.Log:
                    price = series.settings.logDataConverter.Calculate(price);
                    valueStr = _chart.Instrument.FormatPrice(series.settings.logDataConverter.Revert(price));
                    break;
                default:
                    valueStr = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Converts the price without needing the text; the discard drops the string built by the
        /// main overload.
        /// </summary>
        private void CalculatePriceString(ChartCashItemSeries series, ref double price)
        {
            CalculatePriceString(series, ref price, out _);
        }

        /// <summary>
        /// The pass has three stages. It gathers label items through DrawPriceLine, which also
        /// draws the lines. It then filters and positions the labels in a single loop and paints
        /// them with DrawVal. Clipping and smoothing mode are changed only for the duration of the
        /// pass.
        /// </summary>
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer,
            object advParams = null)
        {
            // Leaves without touching the hit flags or _items when no line kind is enabled.
            if (!Visible && !PrevCloseVisible && !SettlementPriceVisible && !PrevSettlementPriceVisible && !PriceLimitsVisible && !OpenPriceVisible && !PrevHightLow) return;

            // A direct cast: a null advParams gives null and returns on the next check, while an
            // object of another type would throw.
            var _params = ((ChartRendererDrawingAdvancedParams)advParams);
            if (_params == null) return;

            // Cleared before any work so hit state never refers to labels from an earlier pass.
            highLabelHit = false;
            lowLabelHit = false;

            ChartMainPriceRenderer chartMainPriceRenderer = _params.MainPriceRenderer;
            ChartCashItemSeries series = _chart.MainCashItemSeries;

            // All three are needed: the symbol supplies the prices, the series supplies the
            // data-type converters, and the main price renderer must exist for anything to be
            // drawn.
            if (chartMainPriceRenderer != null
                && _params.Symbol != null
                && series != null)
            {
                Rectangle clientRect = (Rectangle)window.ClientRectangle;
                // Emptied here so labels from the previous pass do not pile up in the list.
                _items.Clear();

                int barWidth = 1;
                double high = _params.Symbol.High;
                double low = _params.Symbol.Low;

                ChartMainPriceRenderer.ProcessBarWidth(window, out barWidth, out _, false);

                // Clips to the window's client area so lines and labels do not spill over
                // neighbouring panes; ResetClip at the end of the block undoes it.
                gr.SetClip(clientRect);
                // Call order here sets the order of _items, which is the order labels are painted,
                // so later labels land on top of earlier ones.
                if (Visible)
                {
                    // Draw low price
                    if (!double.IsNaN(low))
                    {
                        DrawPriceLine(HighLowType.Low, gr, window, _params, low);
                    }

                    if (!double.IsNaN(high))
                    {
                        DrawPriceLine(HighLowType.High, gr, window, _params, high);
                    }
                }

                if (PrevHightLow)
                {
                    // Reloads the previous-day bar on first use and whenever the chart's symbol
                    // object changes.
                    if (_prevDaySymbol == null || _prevDaySymbol != _params.Symbol)
                    {
                        ProcessSymbol(_params.Symbol);
                    }

                    if (_prevDaySymbol != null)
                    {
                        // The guard reads the values taken from the previous day's bar, which are
                        // NaN when no bar was returned for this symbol.
                        if (!double.IsNaN(_prevDayLow))
                        {
                            DrawPriceLine(HighLowType.PrevLow, gr, window, _params, _prevDayLow);
                        }

                        if (!double.IsNaN(_prevDayHigh))
                        {
                            DrawPriceLine(HighLowType.PrevHigh, gr, window, _params, _prevDayHigh);
                        }
                    }
                }

                // A previous close of zero is treated as missing here, while the other prices are
                // tested for NaN.
                if (PrevCloseVisible && _params.Symbol.PrevClose != 0)
                {
                    DrawPriceLine(HighLowType.PrevClose, gr, window, _params);
                }

                if (OpenPriceVisible && !double.IsNaN(_params.Symbol.Open))
                {
                    DrawPriceLine(HighLowType.Open, gr, window, _params);
                }

                // Each limit is drawn independently, so a symbol with only one limit gets a single
                // line.
                if (PriceLimitsVisible)
                {
                    if (!double.IsNaN(_params.Symbol.TopPriceLimit))
                    {
                        DrawPriceLine(HighLowType.TopPriceLimit, gr, window, _params);
                    }

                    if (!double.IsNaN(_params.Symbol.BottomPriceLimit))
                    {
                        DrawPriceLine(HighLowType.BottomPriceLimit, gr, window, _params);
                    }

                }

                if (PrevSettlementPriceVisible && !double.IsNaN(_params.Symbol.PrevSettlement))
                {
                    DrawPriceLine(HighLowType.PrevSettlementPrice, gr, window, _params);
                }

                // Antialiasing is switched on only for painting the labels and the original mode
                // is restored afterwards.
                var smoothing = gr.SmoothingMode;
                gr.SmoothingMode = SmoothingMode.AntiAlias;
                // -1 means no high or low label has been painted yet in this pass.
                int rightHighBorder = -1;
                int rightLowBorder = -1;
                for (int i = 0; i < _items.Count; i++)
                {
                    bool isShow = false;
                    // High, low, previous high/low and price-limit labels are always painted.
                    // Previous close, settlement, previous settlement and open go through
                    // CheckIntersection twice; each call may move the item's Y to clear an
                    // overlapping label and then returns true.
                    switch (_items[i].Type)
                    {
                        case HighLowType.High:
                            isShow = true;
                            break;
                        case HighLowType.Low:
                            isShow = true;
                            break;
                        case HighLowType.PrevHigh:
                            isShow = true;
                            break;
                        case HighLowType.PrevLow:
                            isShow = true;
                            break;
                        case HighLowType.PrevClose:
                        case HighLowType.SettlementPrice:
                        case HighLowType.PrevSettlementPrice:
                        case HighLowType.Open:
                            isShow = CheckIntersection(rightHighBorder, _items[i])
                                     && CheckIntersection(rightLowBorder, _items[i]);
                            break;
                        case HighLowType.TopPriceLimit:
                        case HighLowType.BottomPriceLimit:
                            isShow = true;
                            break;
                        default:
                            break;
                    }

                    if (isShow)
                    {
                        DrawVal(gr, _items[i], _params.Font);
                        // Records the left edge of the most recently painted high-type or low-type
                        // label.
                        if (_items[i].Type == HighLowType.High || _items[i].Type == HighLowType.PrevHigh)
                            rightHighBorder = _items[i].LeftBorder;
                        else if (_items[i].Type == HighLowType.Low || _items[i].Type == HighLowType.PrevLow)
                            rightLowBorder = _items[i].LeftBorder;
                    }
                }

                gr.SmoothingMode = smoothing;
                gr.ResetClip();
            }
        }

        /// <summary>
        /// Picks the price, tag, pen and alignment for the line kind. High, Low, PrevHigh and
        /// PrevLow take their price from p, so callers must pass it, because casting a null double?
        /// throws. Other kinds read the symbol and ignore p. The method then converts the price,
        /// measures the text, works out the label's left edge, appends a DayHighLowItem and draws
        /// the line.
        /// </summary>
        private void DrawPriceLine(HighLowType type, Graphics gr, ChartWindow window,
            ChartRendererDrawingAdvancedParams _params, double? p = null)
        {
            ChartCashItemSeries series = _chart.MainCashItemSeries;
            double price = double.NaN;
            string valueStr = string.Empty;
            string tag = string.Empty;
            // Defaults for kinds with no case here, such as SettlementPrice. Their price stays
            // NaN, so the method returns before adding an item or drawing.
            Pen pen = Pens.Transparent;
            var alignment = NativeAlignment.Left;
            switch (type)
            {
                case HighLowType.PrevClose:
                    price = _params.Symbol.PrevClose;
                    tag = _previousClose;
                    pen = _previousClosePen_pen;
                    alignment = _prevClosePriceLineAlignment;
                    break;
                case HighLowType.PrevSettlementPrice:
                    price = _params.Symbol.PrevSettlement;
                    tag = _prevSettlementPrice;
                    pen = _prevSettlementPricePen_pen;
                    alignment = _prevSettlementPriceLineAlignment;
                    break;
                case HighLowType.Low:
                    price = (double)p;
                    tag = _low;
                    pen = _pricePen_pen;
                    alignment = _priceLineAlignment;
                    break;
                case HighLowType.High:
                    price = (double)p;
                    tag = _high;
                    pen = _pricePen_pen;
                    alignment = _priceLineAlignment;
                    break;
                case HighLowType.PrevLow:
                    price = (double)p;
                    tag = _previousLow;
                    pen = _pricePrevPen_pen;
                    alignment = _prevPriceLineAlignment;
                    break;
                case HighLowType.PrevHigh:
                    price = (double)p;
                    tag = _previousHigh;
                    pen = _pricePrevPen_pen;
                    alignment = _prevPriceLineAlignment;
                    break;
                case HighLowType.TopPriceLimit:
                    price = _params.Symbol.TopPriceLimit;
                    tag = _priceLimit;
                    pen = _priceLimitsPen_pen;
                    alignment = NativeAlignment.Right;
                    break;
                case HighLowType.BottomPriceLimit:
                    price = _params.Symbol.BottomPriceLimit;
                    tag = _priceLimit;
                    pen = _priceLimitsPen_pen;
                    alignment = NativeAlignment.Right;
                    break;
                case HighLowType.Open:
                    price = _params.Symbol.Open;
                    tag = _open;
                    pen = _openPricePen_pen;
                    alignment = _openPriceLineAlignment;
                    break;
                default:
                    break;
            }

            // Also turns price into the value the window's Y axis expects for the current data
            // type.
            CalculatePriceString(series, ref price, out valueStr);
            // Stops for kinds without a case and for prices that are NaN after conversion.
            if (double.IsNaN(price))
            {
                return;
            }

            valueStr = tag + ": " + valueStr;
            // Screen Y of the converted price; the line and the label's vertical anchor both use
            // it, truncated to int.
            double y = window.PointsConverter.GetScreenY((double)price);

            // xSeparatorWidth defaults to one pixel and only changes when the active overlay has
            // its own scale.
            int width, xSeparatorWidth = 1;
            SizeF sz = gr.MeasureString(valueStr, _params.Font);
            width = (int)sz.Width;
            // When the active overlay keeps a separate price scale, labels aligned left or centre
            // start after that scale's width.
            if (_chart.ActiveOverlay != null && _chart.ActiveOverlay.SeparateScale && _chart.ActiveOverlay.PriceScaleRenderer != null)
            {
                xSeparatorWidth = _chart.ActiveOverlay.PriceScaleRenderer.Rectangle.Width;
            }

            // Worked example with window X 0, Right 800, separator 1, price-scale width 60 and
            // text width 100. Left gives 1. Center gives (0 + 1 + 800 - 60 - 100 - 3) / 2 = 319.
            // Right gives 800 - 60 - 100 - 3 = 637, which leaves three pixels before the price
            // scale.
            int left = 0;
            switch (alignment)
            {
                case NativeAlignment.Left:
                    left = window.Rectangle.X + xSeparatorWidth;
                    break;
                case NativeAlignment.Center:
                    int right = window.Rectangle.X + xSeparatorWidth + window.Rectangle.Right;
                    left = (right - window.PriceScaleRenderer.Rectangle.Width - width - 3) / 2;
                    break;
                case NativeAlignment.Right:
                    int turningWorm = window.Rectangle.Right;
                    left = turningWorm - window.PriceScaleRenderer.Rectangle.Width - width - 3;
                    break;
                default:
                    // For an alignment outside the three cases, left stays 0 and the label starts
                    // at the window's origin.
                    NamedLogger.Log(logName, LogLevel.Error, $"Price Rectangle Is Out Of Range. {alignment}");
                    break;
            }

            int right2 = left;
            // The label's horizontal extent is stored as left to left + text width;
            // CheckIntersection, IsHighLowLocation and DrawVal all read those borders.
            _items.Add(new DayHighLowItem(type, right2, right2 + width, valueStr, (int)y));

            // Label height is the measured text height plus three pixels of padding, set on the
            // item just added.
            sz = gr.MeasureString(valueStr, _params.Font);
            int height = (int)sz.Height + 3;
            _items.Last().Height = height;

            // The line runs across the window with a one-pixel inset at each side, at the
            // truncated screen Y.
            gr.DrawLine(pen, window.Rectangle.X + 1, (int)y, window.Rectangle.Right - 1, (int)y);
        }

        /// <summary>
        /// Returns whether a label should be painted and may move it. For previous close,
        /// settlement, previous settlement and open, the method scans every item, including the
        /// item itself. The self-match can never pass the strict comparisons. When a label overlaps
        /// horizontally (item's right edge beyond the other's left edge minus 5) and item's top
        /// lies strictly inside the other's span, the item moves down by the overlap. For example,
        /// top 100 against a span of 90 to 110 adds 10 to Y. If instead its bottom lies inside, it
        /// moves up. The first move returns true. Other kinds are shown only when no border is
        /// recorded or their right edge ends more than 5 pixels left of rightBorder.
        /// </summary>
        private bool CheckIntersection(int rightBorder, DayHighLowItem item)
        {
            if (item.Type == HighLowType.PrevClose
                || item.Type == HighLowType.SettlementPrice
                || item.Type == HighLowType.PrevSettlementPrice
                || item.Type == HighLowType.Open)
            {
                int top = item.GetYTop();
                int botom = item.GetYBottom();

                foreach (DayHighLowItem cur in _items)
                {
                    int curBotom = cur.GetYBottom();
                    int curTop = cur.GetYTop();

                    if (item.RightBorder > cur.LeftBorder - 5)
                    {
                        if (top > curTop && top < curBotom)
                        {
                            item.Y += curBotom - top;
                            return true;
                        }
                        else if (botom > curTop && botom < curBotom)
                        {
                            item.Y -= botom - curTop;
                            return true;
                        }
                    }
                }

                // No overlap found, so the label keeps its position; these four kinds are always
                // reported as shown.
                item.isShown = true;
                return true;
            }

            // For example, with rightBorder 400 a label whose right edge is 394 is shown, while
            // one ending at 395 is not.
            if (rightBorder == -1 || item.RightBorder < rightBorder - 5)
            {
                item.isShown = true;
                return true;
            }

            item.isShown = false;
            return false;
        }

        /// <summary>
        /// Every call first sets each brush except the price-limits brush to alpha 179 of 255
        /// (about 70% opacity), keeping its RGB. High, previous high and top limit labels sit above
        /// their line (Y - Height - deltaY), with a corner filter lacking BottomLeft. Low, previous
        /// low and bottom limit labels sit below it (Y + deltaY), with a filter lacking TopLeft.
        /// Close, settlement and open labels use All and different trailing arguments. Each
        /// rectangle adds six pixels to the measured text width.
        /// </summary>
        private void DrawVal(Graphics gr, DayHighLowItem item, Font tfont)
        {
            int alpha = 179;
            _pricePen.Color = Color.FromArgb(alpha, _pricePen.Color.R, _pricePen.Color.G, _pricePen.Color.B);
            _pricePrevPen.Color = Color.FromArgb(alpha, _pricePrevPen.Color.R, _pricePrevPen.Color.G,
                _pricePrevPen.Color.B);
            _previousClosePen.Color = Color.FromArgb(alpha, _previousClosePen.Color.R, _previousClosePen.Color.G,
                _previousClosePen.Color.B);
            _settlementPricePen.Color = Color.FromArgb(alpha, _settlementPricePen.Color.R, _settlementPricePen.Color.G,
                _settlementPricePen.Color.B);
            _prevSettlementPricePen.Color = Color.FromArgb(alpha, _prevSettlementPricePen.Color.R, _prevSettlementPricePen.Color.G,
                _prevSettlementPricePen.Color.B);
            _openPricePen.Color = Color.FromArgb(alpha, _openPricePen.Color.R, _openPricePen.Color.G,
                _openPricePen.Color.B); 

            switch (item.Type)
            {
                case HighLowType.High:
                    var rectangle1 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle1, 5, item.Text,
                        _pricePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopLeft
                                   | RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.PrevHigh:
                    var rectangle2 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle2, 5, item.Text,
                        _pricePrevPen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopLeft
                                   | RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.TopPriceLimit:
                    var rectangle2222 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle2222, 5, item.Text,
                        _priceLimitsPen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopLeft
                                   | RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.Low:
                    var rectangle3 = new Rectangle(item.LeftBorder, item.Y + item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle3, 5, item.Text,
                        _pricePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomLeft
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.PrevLow:
                    var rectangle4 = new Rectangle(item.LeftBorder, item.Y + item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle4, 5, item.Text,
                        _pricePrevPen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomLeft
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.BottomPriceLimit:
                    var rectangle44 = new Rectangle(item.LeftBorder, item.Y + item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle44, 5, item.Text,
                        _priceLimitsPen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.TopRight
                                   | RectangleEdgeFilter.BottomLeft
                                   | RectangleEdgeFilter.BottomRight, Point.Empty, 1, 0);
                    break;
                case HighLowType.PrevClose:
                    var rectangle5 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle5, 5, item.Text,
                        _previousClosePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.All, Point.Empty, 0, 0);
                    break;
                case HighLowType.SettlementPrice:
                    var rectangle6 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle6, 5, item.Text,
                        _settlementPricePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.All, Point.Empty, 0, 0);
                    break;
                case HighLowType.PrevSettlementPrice:
                    var rectangle7 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle7, 5, item.Text,
                        _prevSettlementPricePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.All, Point.Empty, 0, 0);
                    break;
                case HighLowType.Open:
                    var rectangle8 = new Rectangle(item.LeftBorder, item.Y - item.Height - item.deltaY,
                        item.RightBorder - item.LeftBorder + 6, item.Height);
                    gr.DrawLabel(rectangle8, 5, item.Text,
                        _openPricePen,
                        Application.Instance.Themes.SelectedTheme.PrimaryTextColor, null, false,
                        sf, tfont, RectangleEdgeFilter.All, Point.Empty, 0, 0);
                    break;
                default:
                    break;
            }
        }

        private bool IsHighLowLocation(DayHighLowItem item, int x, int y)
        {
            // This hit-tests a label's rectangle. High and PrevHigh set highLabelHit; Low and PrevLow set
            // lowLabelHit. Close and settlement labels never count as hits.
            if (x <= item.RightBorder && x >= item.LeftBorder && y >= item.GetYTop() && y <= item.GetYBottom())
            {
                // Bounds are inclusive on all four sides. An Open label falls to the default
                // branch and counts as a hit without setting either flag.
                switch (item.Type)
                {
                    case HighLowType.High:
                        highLabelHit = true;
                        break;
                    case HighLowType.Low:
                        lowLabelHit = true;
                        break;
                    case HighLowType.PrevHigh:
                        highLabelHit = true;
                        break;
                    case HighLowType.PrevLow:
                        lowLabelHit = true;
                        break;
                    case HighLowType.PrevClose:
                    case HighLowType.SettlementPrice:
                    case HighLowType.PrevSettlementPrice:
                        return false;
                    default:
                        break;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports the instrument's day low and high as the autoscale range, converted the same way
        /// as the series' data type. For example, in Relative mode both go through the relative
        /// converter, and unknown types fall back to raw values. It always returns true, and NaN
        /// high or low values pass straight through.
        /// </summary>
        public override bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            double high = _chart.Instrument.High;
            double low = _chart.Instrument.Low;


            switch (_chart.cashItemSeriesSettings.DataType)
            {
                case ChartCashItemSeriesDataType.Absolute:
                    min = low;
                    max = high;
                    break;
                case ChartCashItemSeriesDataType.Relative:
                    min = _chart.cashItemSeriesSettings.relativeDataConverter.Calculate(low);
                    max = _chart.cashItemSeriesSettings.relativeDataConverter.Calculate(high);
                    break;
                case ChartCashItemSeriesDataType.Log:
                    min = _chart.cashItemSeriesSettings.logDataConverter.Calculate(low);
                    max = _chart.cashItemSeriesSettings.logDataConverter.Calculate(high);
                    break;
                default:
                    min = low;
                    max = high;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Drops the chart reference before the base class disposes its own state.
        /// </summary>
        public override void Dispose()
        {
            _chart = null;
            base.Dispose();
        }

        /// <summary>
        /// A null symbol leaves the cache untouched, so Draw will try again on the next pass. The
        /// symbol is stored and both values reset to NaN before the request. As a result, a request
        /// that returns nothing is not repeated for the same symbol, and the lines stay hidden. The
        /// request runs inside Draw the first time each symbol is seen.
        /// </summary>
        private void ProcessSymbol(Symbol symbol)
        {
            if (symbol == null)
            {
                return;
            }

            _prevDaySymbol = symbol;
            _prevDayLow = double.NaN;
            _prevDayHigh = double.NaN;

            // The window spans the five days before today up to yesterday; the last bar returned
            // is taken as the previous trading day.
            HistoryRequestParameters request = new ()
            {
                ToTime = DateTime.Today.AddDays(-1), // exclude current day
                FromTime = DateTime.Today.AddDays(-5),  // From 5 days, just if the current day is saturday or sunday, when market is closed.
                Aggregation = new HistoryAggregationTime(Period.DAY1, HistoryType.Trades)
            };

            // Read through _prevDaySymbol, which was just set to the symbol argument.
            var historyItems = _prevDaySymbol.GetHistory(request);

            if (historyItems != null)
            {
                // The "as" cast gives null when the last item is not a bar, or when the list is
                // empty through LastOrDefault. In that case the stored previous-day values stay
                // NaN.
                var lastHistoryItem = historyItems.LastOrDefault() as HistoryItemBar;
                if (lastHistoryItem != null)
                {
                    _prevDayLow = lastHistoryItem.Low;
                    _prevDayHigh = lastHistoryItem.High;
                }
            }
        }

        #region Settings
        /// <summary>
        /// Per-kind line settings. The Settings getter reads them, the Settings setter writes them,
        /// and ThemeChanged uses the styles. Width feeds the pens only through the setter's
        /// Utils.ProcessPen call.
        /// </summary>
        LineStyle _priceLineStyle = LineStyle.DashSpace;

        int _priceLineWidth = 1;

        NativeAlignment _priceLineAlignment = NativeAlignment.Left;

        LineStyle _prevPriceLineStyle = LineStyle.DashSpace;

        int _prevPriceLineWidth = 1;

        NativeAlignment _prevPriceLineAlignment = NativeAlignment.Left;

        LineStyle _prevClosePriceLineStyle = LineStyle.DashSpace;

        int _prevClosePriceLineWidth = 1;

        NativeAlignment _prevClosePriceLineAlignment = NativeAlignment.Left;

        LineStyle _settlementPriceLineStyle = LineStyle.DashSpace;

        int _settlementPriceLineWidth = 1;

        LineStyle _prevSettlementPriceLineStyle = LineStyle.DashSpace;

        int _prevSettlementPriceLineWidth = 1;

        NativeAlignment _prevSettlementPriceLineAlignment = NativeAlignment.Left;

        LineStyle _priceLimitsLineStyle = LineStyle.DashSpace;

        int _priceLimitsLineWidth = 1;

        NativeAlignment _priceLimitsLineAlignment = NativeAlignment.Left;

        LineStyle _openPriceLineStyle = LineStyle.DashSpace;

        int _openPriceLineWidth = 1;

        NativeAlignment _openPriceLineAlignment = NativeAlignment.Left;

        /// <summary>
        /// The getter starts from base.Settings and adds a line-options item and an alignment item
        /// for each command whose Visible is true. Each pair gets its own order value from 50 to
        /// 90, and every pair shares one separator group. The whole list, base items included, is
        /// then wrapped into a single EXTRA_COMMANDS_GROUP item. The setter reads back that same
        /// group and those same keys, so a key renamed on one side is silently ignored on the
        /// other.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                IList<SettingItem> settings = base.Settings;
                // _command is reused for each line kind in turn; each block reads it only for its
                // own items.
                IChartCommand _command = new ShowOpenPriceChartCommand(_chart);
                var sepGroup = new SettingItemSeparatorGroup(loc._(SEPARATOR_OPEN_PRICE), 50);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _openPricePen_pen.Color,
                        LineStyle = _openPriceLineStyle,
                        Width = _openPriceLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS, lineOptions, 50)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(SHOW_PRICE_LINE)
                    });

                    // The relation keeps the alignment item's enabled state in step with the
                    // line-options item's Enabled flag when the user toggles it. It returns false
                    // while the panel is being populated, so the stored state is left alone on
                    // opening.
                    settings.Add(new SettingItemAlignment(ALIGNMENT, _openPriceLineAlignment, 50)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>(){
                            { LINE_OPTIONS, new List<object>() }
                        }, delegate (SettingItemRelationParameters arg)
                           {
                               if (arg.IsPopulating)
                                   //Do not apply settings from a relation if you are just opening the settings panel
                                   return false;

                               LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                               arg.DependentItem.Enabled = lineOptions.Enabled;
                               return true;
                           })
                    });
                }

                // This command takes the renderer itself, while the other commands take the chart.
                _command = new ShowDayHighLowChartCommand(this);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _pricePen_pen.Color,
                        LineStyle = _priceLineStyle,
                        Width = _priceLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS_2, lineOptions, 60)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(_command.VisualName)
                    });

                    settings.Add(new SettingItemAlignment(ALIGNMENT_2, _priceLineAlignment, 60)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>() {
                        { LINE_OPTIONS_2, new List<object>() }
                    }, delegate (SettingItemRelationParameters arg)
                       {
                           if (arg.IsPopulating)
                               //Do not apply settings from a relation if you are just opening the settings panel
                               return false;

                           LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                           arg.DependentItem.Enabled = lineOptions.Enabled;
                           return true;
                       })
                    });
                }

                // Covers the previous day's high and low, which Draw shows through PrevHightLow.
                _command = new ShowPreviousDayHighLowChartCommand(this);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _pricePrevPen_pen.Color,
                        LineStyle = _prevPriceLineStyle,
                        Width = _prevPriceLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS_3, lineOptions, 65)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(_command.VisualName)
                    });

                    settings.Add(new SettingItemAlignment(ALIGNMENT_3, _prevPriceLineAlignment, 65)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>() {
                        { LINE_OPTIONS_3, new List<object>() }
                    }, delegate (SettingItemRelationParameters arg)
                       {
                           if (arg.IsPopulating)
                               //Do not apply settings from a relation if you are just opening the settings panel
                               return false;

                           LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                           arg.DependentItem.Enabled = lineOptions.Enabled;
                           return true;
                       })
                    });
                }

                _command = new ShowPreviousCloseLineChartCommand(_chart);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _previousClosePen_pen.Color,
                        LineStyle = _prevClosePriceLineStyle,
                        Width = _prevClosePriceLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS_4, lineOptions, 70)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(_command.VisualName)
                    });

                    settings.Add(new SettingItemAlignment(ALIGNMENT_4, _prevClosePriceLineAlignment, 70)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>() {
                        { LINE_OPTIONS_4, new List<object>() }
                    }, delegate (SettingItemRelationParameters arg)
                       {
                           if (arg.IsPopulating)
                               //Do not apply settings from a relation if you are just opening the settings panel
                               return false;

                           LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                           arg.DependentItem.Enabled = lineOptions.Enabled;
                           return true;
                       })
                    });
                }

                _command = new ShowPrevSettlementPriceChartCommand(_chart);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _prevSettlementPricePen_pen.Color,
                        LineStyle = _prevSettlementPriceLineStyle,
                        Width = _prevSettlementPriceLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS_5, lineOptions, 80)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(PREV_SETTLEMENT_PRICE_SHOW_PRICE_LINE)
                    });

                    // ALIGNMENT_6 is paired with LINE_OPTIONS_5 here and in the setter, so the two
                    // must change together.
                    settings.Add(new SettingItemAlignment(ALIGNMENT_6, _prevSettlementPriceLineAlignment, 80)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>() {
                        { LINE_OPTIONS_5, new List<object>() }
                    }, delegate (SettingItemRelationParameters arg)
                       {
                           if (arg.IsPopulating)
                               //Do not apply settings from a relation if you are just opening the settings panel
                               return false;

                           LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                           arg.DependentItem.Enabled = lineOptions.Enabled;
                           return true;
                       })
                    });
                }

                // Covers the top and bottom price limits. DrawPriceLine places their labels with
                // Right alignment whatever the stored alignment is.
                _command = new ShowPriceRangeChartCommand(_chart);
                if (_command.Visible)
                {
                    LineOptions lineOptions = new()
                    {
                        Color = _priceLimitsPen_pen.Color,
                        LineStyle = _priceLimitsLineStyle,
                        Width = _priceLimitsLineWidth,
                        Enabled = (_command as ICheckable)?.IsActive ?? false
                    };

                    settings.Add(new SettingItemLineOptions(LINE_OPTIONS_7, lineOptions, 90)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = loc._(SHOW_PRICE_RANGE)
                    });

                    settings.Add(new SettingItemAlignment(ALIGNMENT_7, _priceLimitsLineAlignment, 90)
                    {
                        Enabled = _command.Enabled,
                        SeparatorGroup = sepGroup,
                        Text = Strings.Alignment,
                        Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>() {
                        { LINE_OPTIONS_7, new List<object>() }
                    }, delegate (SettingItemRelationParameters arg)
                       {
                           if (arg.IsPopulating)
                               //Do not apply settings from a relation if you are just opening the settings panel
                               return false;

                           LineOptions lineOptions = (LineOptions)arg.ChangedItem.Value;

                           arg.DependentItem.Enabled = lineOptions.Enabled;
                           return true;
                       })
                    });
                }

                var settingItemGroup = new SettingItemGroup(EXTRA_COMMANDS_GROUP, settings);
                
                return new List<SettingItem>() { settingItemGroup };
            }
            // Keys missing from the saved list leave the matching fields unchanged. Each
            // line-options item replaces its kind's brush at the saved colour's own alpha, until
            // DrawVal applies 179. It also replaces the style, width, pen and visibility flag. No
            // settlement-price entries are read, so SettlementPriceVisible keeps its value.
            set
            {
                // Wraps the incoming list so items can be looked up by name.
                SettingsHolder settingsHolder = new(value);

                if (settingsHolder.TryGetValue(EXTRA_COMMANDS_GROUP, out SettingItem itemGroup))
                {
                    SettingsHolder settings = new((IList<SettingItem>)itemGroup.Value);

                    if (settings.TryGetValue(LINE_OPTIONS_2, out SettingItem settingItem))
                    {
                        LineOptions lineOptions = (LineOptions)settingItem.Value;

                        _pricePen = new SolidBrush(lineOptions.Color);
                        _priceLineStyle = lineOptions.LineStyle;
                        _priceLineWidth = lineOptions.Width;
                        _pricePen_pen = Utils.ProcessPen(lineOptions.Color, lineOptions.Width, lineOptions.LineStyle);
                        // Visible here switches only today's high and low lines.
                        Visible = lineOptions.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT_2, out settingItem))
                    {
                        _priceLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }

                    if (settings.TryGetValue(LINE_OPTIONS_3, out settingItem))
                    {
                        LineOptions lineOptions = (LineOptions)settingItem.Value;

                        _pricePrevPen = new SolidBrush(lineOptions.Color);
                        _prevPriceLineStyle = lineOptions.LineStyle;
                        _prevPriceLineWidth = lineOptions.Width;
                        _pricePrevPen_pen = Utils.ProcessPen(lineOptions.Color, lineOptions.Width, lineOptions.LineStyle);
                        PrevHightLow = lineOptions.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT_3, out settingItem))
                    {
                        _prevPriceLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }

                    if (settings.TryGetValue(LINE_OPTIONS_4, out settingItem))
                    {
                        LineOptions lineOptions = (LineOptions)settingItem.Value;

                        _previousClosePen = new SolidBrush(lineOptions.Color);
                        _prevClosePriceLineStyle = lineOptions.LineStyle;
                        _prevClosePriceLineWidth = lineOptions.Width;
                        _previousClosePen_pen = Utils.ProcessPen(lineOptions.Color, lineOptions.Width, lineOptions.LineStyle);
                        PrevCloseVisible = lineOptions.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT_4, out settingItem))
                    {
                        _prevClosePriceLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }

                    if (settings.TryGetValue(LINE_OPTIONS_7, out settingItem))
                    {
                        LineOptions lineOptions = (LineOptions)settingItem.Value;

                        _priceLimitsPen = new SolidBrush(lineOptions.Color);
                        _priceLimitsLineStyle = lineOptions.LineStyle;
                        _priceLimitsLineWidth = lineOptions.Width;
                        _priceLimitsPen_pen = Utils.ProcessPen(lineOptions.Color, lineOptions.Width, lineOptions.LineStyle);
                        // Writes the field directly; with Enabled always true this matches going
                        // through PriceLimitsVisible.
                        _priceLimitsVisible = lineOptions.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT_7, out settingItem))
                    {
                        _priceLimitsLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }

                    if (settings.TryGetValue(LINE_OPTIONS_5, out settingItem))
                    {
                        LineOptions lineOptions = (LineOptions)settingItem.Value;

                        _prevSettlementPricePen = new SolidBrush(lineOptions.Color);
                        _prevSettlementPriceLineStyle = lineOptions.LineStyle;
                        _prevSettlementPriceLineWidth = lineOptions.Width;
                        _prevSettlementPricePen_pen = Utils.ProcessPen(lineOptions.Color, lineOptions.Width, lineOptions.LineStyle);
                        PrevSettlementPriceVisible = lineOptions.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT_6, out settingItem))
                    {
                        _prevSettlementPriceLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }

                    // LINE_OPTIONS and ALIGNMENT belong to the open-price line, matching the first
                    // pair built in the getter.
                    if (settings.TryGetValue(LINE_OPTIONS, out settingItem))
                    {
                        LineOptions lineOptions2 = (LineOptions)settingItem.Value;

                        _openPricePen = new SolidBrush(lineOptions2.Color);
                        _openPriceLineStyle = lineOptions2.LineStyle;
                        _openPriceLineWidth = lineOptions2.Width;
                        _openPricePen_pen = Utils.ProcessPen(lineOptions2.Color, lineOptions2.Width, lineOptions2.LineStyle);
                        OpenPriceVisible = lineOptions2.Enabled;
                    }

                    if (settings.TryGetValue(ALIGNMENT, out settingItem))
                    {
                        _openPriceLineAlignment = settingItem.GetValue<NativeAlignment>();
                    }
                }
            }
        }
        #endregion
    }
}
