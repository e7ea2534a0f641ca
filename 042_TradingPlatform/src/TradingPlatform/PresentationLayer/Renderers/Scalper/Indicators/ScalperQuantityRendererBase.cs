using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
using TradingPlatform.PresentationLayer.Renderers.Internal;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators
{
    /// <summary>
    /// Base for one quantity column of the ladder. Subclasses supply the scale through
    /// GetMaxMinValues and the per-row quantity through GetItemValue. This class owns the
    /// background fill, the histogram, the per-order breakdown, the hover rectangle and mouse order
    /// entry.
    /// </summary>
    internal abstract class ScalperQuantityRendererBase : ScalperIndicatorBase, INewOrderPreview
    {
        /// <summary>
        /// Returns the scale for the visible rows. Draw divides by max, and by max - min in one
        /// mode, so rows with a positive value need a positive max. When max equals min the shaded
        /// modes draw no histogram.
        /// </summary>
        protected abstract (double max, double min) GetMaxMinValues();

        /// <summary>
        /// Quantity for one row. A value of zero or below skips all drawing for that row except the
        /// hover rectangle.
        /// </summary>
        protected abstract double GetItemValue(ScalperDataItemBase dataItem);

        #region Взаимодействие с полями

        /// <summary>
        /// Picks which sides this column serves. 쒀쓺 shows both sides, 쒀쓠 hides asks and forces Buy,
        /// 쒀쒤 hides bids and forces Sell. It also decides which colour settings are offered.
        /// </summary>
        private QuantityDataType dataType = QuantityDataType.쒀쓺;

        internal QuantityDataType DataType
        {
            set => dataType = value;
            get => dataType;
        }

        private QuantityHistogramAlignment histogramAlignment = QuantityHistogramAlignment.쒀쓖;

        internal QuantityHistogramAlignment HistogramAlignment
        {
            set => histogramAlignment = value;
            get => histogramAlignment;
        }

        private bool enabledMbo = false;

        protected bool EnabledMBO
        {
            set => enabledMbo = value;
            get => enabledMbo;
        }

        private bool allowFormatQuantity = true;

        protected bool AllowFormatQuantity
        {
            set => allowFormatQuantity = value;
            get => allowFormatQuantity;
        }

        /// <summary>
        /// The brush is rebuilt in the setter, so the brush always matches the stored colour. The
        /// old brush is replaced without being disposed.
        /// </summary>
        private Color filterHistogramBackColor;
        private SolidBrush filterHistogramBrush;

        internal Color FilterHistogramBackColor
        {
            private set
            {
                filterHistogramBackColor = value;
                filterHistogramBrush = new SolidBrush(value);
            }
            get => filterHistogramBackColor;
        }

        private Color filterTextColor;
        private SolidBrush filterTextBrush;

        internal Color FilterTextColor
        {
            private set
            {
                filterTextColor = value;
                filterTextBrush = new SolidBrush(value);
            }
            get => filterTextColor;
        }

        /// <summary>
        /// Rows whose value is at or above FilterValue get the filter colours instead of the side
        /// colours, and they get a histogram even when fill is otherwise off.
        /// </summary>
        private bool useFilter;

        internal bool UseFilter
        {
            private set => useFilter = value;
            get => useFilter;
        }

        private double filterValue;

        internal double FilterValue
        {
            private set => filterValue = value;
            get => filterValue;
        }

        /// <summary>
        /// Orders whose size is at or below this value are left out of the per-order breakdown, but
        /// their width still moves the next order along.
        /// </summary>
        private double mboFilter;

        internal double MBOFilter
        {
            private set => mboFilter = value;
            get => mboFilter;
        }

        private bool mboDrawBorders;

        internal bool MBODrawBorders
        {
            private set => mboDrawBorders = value;
            get => mboDrawBorders;
        }


        /// <summary>
        /// An empty colour clears the brush. This is how the disabled-colour option switches the
        /// spread background off for this side.
        /// </summary>
        public Color BidsBackColor
        {
            get => bidsBackColor;
            protected set
            {
                bidsBackColor = value;
                if (value.IsEmpty)
                {
                    bidsBackBrush = null;
                    return;
                }

                bidsBackBrush = new SolidBrush(bidsBackColor);
            }
        }

        public Color AsksBackColor
        {
            get => asksBackColor;
            protected set
            {
                asksBackColor = value;
                if (value.IsEmpty)
                {
                    asksBackBrush = null;
                    return;
                }

                asksBackBrush = new SolidBrush(asksBackColor);
            }
        }

        /// <summary>
        /// Mouse order entry needs three things: the symbol is not a spread, the HighlightSpread
        /// setting is on, and the platform allows PlaceOrder for this account and symbol while the
        /// ladder is not locked. Any exception is logged and counts as not allowed, so a fault in
        /// the check never lets an order through.
        /// </summary>
        public bool IsMouseTraidingOn
        {
            get
            {
                try
                {
                    if (IsSyntheticSymbol)
                        return false;

                    if (!highlightSpread) return false;

                    var result = TradingOperations.IsAllowed(
                        TradingOperation.PlaceOrder,
                        new TradingOperationParameters
                        {
                            Account = DomModel.Account,
                            Symbol = DomModel.Symbol
                        });

                    return !Level2Model.IsMouseTradingLocked && result.Status == TradingOperationStatus.Allowed;
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                    return false;
                }
            }
        }

        private bool IsSyntheticSymbol => DomModel?.Symbol?.SymbolType == SymbolType.Spread;

        private Point? CursorPosition
        {
            get => cursorPosition;
            set => cursorPosition = value;
        }

        /// <summary>
        /// Returns NaN when the cursor is outside the column, has left it, or highlighting is off.
        /// Callers must check for NaN before comparing prices.
        /// </summary>
        public double MouseOnPrice
        {
            get
            {
                if (CursorPosition != null)
                {
                    if (Rectangle.Contains(CursorPosition.Value) && highlightSpread)
                    {
                        return Level2Model.PixelToPrice(Rectangle.Y, CursorPosition.Value.Y);
                    }
                }

                return double.NaN;
            }
        }

        /// <summary>
        /// Pen colour for the hover rectangle. It matches the side a click would produce in
        /// ProcessMouseDown. Below or at the bid a limit order is a buy, and above or at the ask it
        /// is a sell. Stop-limit reverses both sides. Inside the spread it falls back to buy
        /// colours even though a click there is rejected.
        /// </summary>
        public Pen NewOrderRectanglePen
        {
            get
            {
                switch (DataType)
                {
                    case QuantityDataType.쒀쓺:
                        var mouseOnPrice = MouseOnPrice;
                        var orderType = orderTypeProvider.OrderType;
                        // With NaN every comparison is false, so a NaN price lands on the final
                        // buy pen.
                        if (mouseOnPrice > DomModel.Symbol.Bid && mouseOnPrice < DomModel.Symbol.Ask)
                        {
                            return buyLineColor.Pen;
                        }

                        if (mouseOnPrice <= DomModel.Symbol.Bid)
                        {
                            if (orderType is null ||
                                orderType.Behavior != OrderTypeBehavior.StopLimit)
                            {
                                return buyLineColor.Pen;
                            }

                            return sellLineColor.Pen;
                        }

                        if (mouseOnPrice >= DomModel.Symbol.Ask)
                        {
                            if (orderType is null ||
                                orderType.Behavior != OrderTypeBehavior.StopLimit)
                            {
                                return sellLineColor.Pen;
                            }

                            return buyLineColor.Pen;
                        }

                        return buyLineColor.Pen;

                    case QuantityDataType.쒀쒤:
                        return sellLineColor.Pen;

                    case QuantityDataType.쒀쓠:
                    default:
                        return buyLineColor.Pen;
                }
            }
        }

        #endregion

        /// <summary>
        /// The colour resources start empty and get their real colours in OnThemeChanged or from
        /// saved settings. Highlighting starts on, and the cursor starts at the origin until the
        /// first mouse move.
        /// </summary>
        public ScalperQuantityRendererBase(
            ScalperGeneralSettings generalSettings,
            Level2ModelBase level2Model,
            IModifierKeys modifierKeys,
            IGetOrderParameters orderParameters,
            IOrderTypeProvider orderTypeSource,
            IClosableAtPrice positionCloser,
            INativeWindow nativeWindow) : base(generalSettings, level2Model, modifierKeys)
        {
            dataFillType = QuantityFillType.쒀쓴;
            displayMode = QuantityDisplayMode.쒀쑻;
            ContentAligment = NativeAlignment.Center;
            HistogramAlignment = QuantityHistogramAlignment.쒀쓖;
            AllowCustomizeForeColor = false;
            FilterValue = 100;
            UseFilter = false;
            AllowTotalFiltration = true;
            DataType = QuantityDataType.쒀쓺;
            EnabledMBO = false;
            AllowFormatQuantity = true;
            IsSupportedHighlightingSpread = false;
            bidFillColor = new ColorResource();
            bidTextColor = new ColorResource();
            askFillColor = new ColorResource();
            askTextColor = new ColorResource();
            buyLineColor = new ColorResource();
            sellLineColor = new ColorResource();
            orderParametersProvider = orderParameters;
            orderTypeProvider = orderTypeSource;
            this.positionCloser = positionCloser;
            this.nativeWindow = nativeWindow;

            // Used for the per-order labels. NoWrap with an ellipsis keeps a label on one line
            // inside a narrow order segment.
            levelTextFormat = new StringFormat
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                Trimming = StringTrimming.EllipsisCharacter,
                FormatFlags = StringFormatFlags.NoWrap
            };

            highlightSpread = true;
            CursorPosition = new Point(0, 0);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        private readonly IGetOrderParameters orderParametersProvider;
        private readonly IOrderTypeProvider orderTypeProvider;
        private readonly IClosableAtPrice positionCloser;
        private readonly ColorResource bidFillColor;
        private readonly ColorResource bidTextColor;
        private readonly ColorResource askFillColor;
        private readonly ColorResource askTextColor;
        private readonly ColorResource buyLineColor;
        private readonly ColorResource sellLineColor;

        private Color bidsBackColor;
        protected Brush bidsBackBrush;
        private Color asksBackColor;
        protected Brush asksBackBrush;

        private bool highlightSpread;
        private Point? cursorPosition;
        public double PriceValue;
        private bool rightButtonPressed;

        private QuantityFillType dataFillType;
        private QuantityDisplayMode displayMode;
        private readonly INativeWindow nativeWindow;
        private readonly StringFormat levelTextFormat;

        /// <summary>
        /// Draw order matters. First the spread backgrounds, then per row the cell fill, histogram,
        /// per-order bars, text, hover rectangle and last-trade bracket, each painted over the one
        /// before.
        /// </summary>
        public override void Draw(Graphics gr)
        {
            base.Draw(gr);

            if (DomModel == null)
            {
                return;
            }

            if (!Visible)
                return;

            var font = ContentFont ?? GeneralSettings.Font;

            double max;
            double min;

            try
            {
                // Finds the pixel Y of the first ask, first spread and first bid row, so that one
                // rectangle covers each side's area. A row type that is not present stays at
                // int.MaxValue and is clamped below. An error here is logged so that the rows are
                // still drawn.
                if (bidsBackBrush != null || asksBackBrush != null)
                {
                    var minAsk = int.MaxValue;
                    var minSpread = int.MaxValue;
                    var minBid = int.MaxValue;
                    for (var i = 0; i < DomModel.Items.Count; i++)
                    {
                        var item = DomModel.Items[i];
                        if (item.Type == ScalperDataItemType.Ask && minAsk == int.MaxValue)
                        {
                            minAsk = Rectangle.Y + i * DomModel.Tick_HeightPixel;
                        }

                        if (item.Type == ScalperDataItemType.Spread && minSpread == int.MaxValue)
                        {
                            minSpread = Rectangle.Y + i * DomModel.Tick_HeightPixel;
                        }

                        if (item.Type == ScalperDataItemType.Bid && minBid == int.MaxValue)
                        {
                            minBid = Rectangle.Y + i * DomModel.Tick_HeightPixel;
                        }
                    }

                    // Asks are filled from the top of the column down to the first spread row, or
                    // to the first bid row when there is no spread row. Bids are filled from the
                    // first bid row down to the bottom.
                    minAsk = Math.Min(Rectangle.Y, minAsk);
                    minBid = Math.Min(Rectangle.Bottom, minBid);
                    minSpread = Math.Min(minSpread, minBid);

                    if (asksBackBrush != null)
                    {
                        if (minSpread - minAsk > 0)
                        {
                            gr.FillRectangle(asksBackBrush, new Rectangle(Rectangle.X, minAsk, Rectangle.Width,
                                minSpread - minAsk));
                        }
                    }

                    if (bidsBackBrush != null)
                    {
                        if (Rectangle.Bottom - minBid > 0)
                        {
                            gr.FillRectangle(bidsBackBrush, new Rectangle(Rectangle.X, minBid, Rectangle.Width,
                                Rectangle.Bottom - minBid));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }

            var tuple = GetMaxMinValues();
            max = tuple.max;
            min = tuple.min;
            for (var i = 0; i < DomModel.Items.Count; i++)
            {
                var dataItem = DomModel.Items[i];

                var y = Rectangle.Y + i * DomModel.Tick_HeightPixel;
                var value = GetItemValue(dataItem);
                // Rows that are empty or belong to the hidden side still get the hover rectangle,
                // so an order can be aimed at any price.
                if (value <= 0)
                {
                    DrawNewOrderRectangle(gr, dataItem, y);
                    continue;
                }

                if (dataItem.Type == ScalperDataItemType.Bid && DataType == QuantityDataType.쒀쒤)
                {
                    DrawNewOrderRectangle(gr, dataItem, y);
                    continue;
                }

                if (dataItem.Type == ScalperDataItemType.Ask && DataType == QuantityDataType.쒀쓠)
                {
                    DrawNewOrderRectangle(gr, dataItem, y);
                    continue;
                }

                var nativeRectangle = new Rectangle(Rectangle.X, y, Rectangle.Width, DomModel.Tick_HeightPixel);

                var text = AllowFormatQuantity
                    ? GeneralSettings.FormattedValueProvider.FormatQuantity(value, DomModel.Symbol,
                        ScalperRendererBase.DisplayQuantityInLots)
                    : value.ToString();

                var textWidth = gr.MeasureString(text, font).Width;
                // Records the widest text plus 10 px of padding, presumably for sizing the column.
                // It only ever grows.
                MaxTextWidth = Math.Max(MaxTextWidth, (int)textWidth + 10);

                // The filter colour takes priority over the side text colour. It can still be
                // replaced by a per-row cache colour further down.
                var needFilter = UseFilter && value >= FilterValue;
                var fontBrush = needFilter ? filterTextBrush : dataItem.Type == ScalperDataItemType.Bid ? bidTextColor.Brush : askTextColor.Brush;

                var fillBrush = dataItem.Type == ScalperDataItemType.Bid ? bidsBackBrush : asksBackBrush;

                var cacheColors = DefaultCalculate(dataItem);
                if (cacheColors.CellBrush is not null)
                    fillBrush = cacheColors.CellBrush;

                if (fillBrush != null)
                {
                    gr.FillRectangle(fillBrush, nativeRectangle);
                }

                if (cacheColors.FontBrush is not null)
                    fontBrush = cacheColors.FontBrush;

                var histogramRect = nativeRectangle;
                var textRectangle = nativeRectangle;

                // In mode 쒀쒁 the histogram gives up room equal to the width of the formatted max
                // plus 3 px, on the side where the text sits, so the bars do not cover the
                // numbers. With centred text the text is dropped instead.
                if (displayMode == QuantityDisplayMode.쒀쒁)
                {
                    var s4 = GeneralSettings.FormattedValueProvider.FormatQuantity(max, DomModel.Symbol,
                        ScalperRendererBase.DisplayQuantityInLots);

                    var textSpace = (int)gr.MeasureString(s4, font).Width + 3;
                    switch (strFormatPrice.Alignment)
                    {
                        case StringAlignment.Near:
                            histogramRect = new Rectangle(nativeRectangle.X + textSpace, nativeRectangle.Y,
                                nativeRectangle.Width - textSpace, nativeRectangle.Height);

                            break;
                        case StringAlignment.Far:
                            histogramRect = new Rectangle(nativeRectangle.X, nativeRectangle.Y,
                                nativeRectangle.Width - textSpace, nativeRectangle.Height);
                            break;

                        case StringAlignment.Center:
                            textRectangle = Rectangle.Empty;
                            break;
                    }
                }

                // When fill is off (쒀쓢), the histogram is drawn only for rows that pass the
                // filter. Such a row then falls to the 쒀쓢 case below, so its rectangle is empty
                // and nothing is visible.
                if (dataFillType != QuantityFillType.쒀쓢 || needFilter)
                {
                    switch (dataFillType)
                    {
                        case QuantityFillType.쒀쓴:
                        {
                            // Bar length is proportional to value / max. For example, value 30,
                            // max 120 and a 200 px area give a 50 px bar, anchored right for 쒀쓯
                            // and left otherwise.
                            var width = (int)(value / max * histogramRect.Width);
                            histogramRect = HistogramAlignment == QuantityHistogramAlignment.쒀쓯
                                ? new Rectangle(histogramRect.Right - width, y, width, DomModel.Tick_HeightPixel)
                                : new Rectangle(histogramRect.Left, y, width, DomModel.Tick_HeightPixel);
                            break;
                        }
                        case QuantityFillType.쒀쓢:
                            histogramRect = Rectangle.Empty;
                            break;
                        case QuantityFillType.쒀쓀:
                            break;
                    }

                    SolidBrush histogramBrush = null;
                    if (needFilter)
                    {
                        histogramBrush = filterHistogramBrush;
                    }
                    else
                    {
                        if (displayMode == QuantityDisplayMode.쒀쒳)
                        {
                            histogramBrush = (SolidBrush)(dataItem.Type == ScalperDataItemType.Bid
                                ? bidFillColor.Brush
                                : askFillColor.Brush);

                            if (dataFillType == QuantityFillType.쒀쓀 && cacheColors.CellBrush is not null)
                                histogramBrush = (SolidBrush)cacheColors.CellBrush;
                        }
                        else if (displayMode == QuantityDisplayMode.쒀쑻)
                        {
                            // Transparency follows the quantity: alpha = 140 * value / (max -
                            // min), capped at 140. With value 50, max 120 and min 20 the alpha is
                            // 70. A new brush is allocated for every row.
                            var color = ((SolidBrush)(dataItem.Type == ScalperDataItemType.Bid
                                ? bidFillColor.Brush
                                : askFillColor.Brush)).Color;

                            if (max != min)
                            {
                                var alpha = (int)(140.0 * (value / (max - min)));
                                alpha = Math.Min(140, alpha);
                                histogramBrush = new SolidBrush(Color.FromArgb(alpha, color));
                            }
                        }
                        else if (displayMode == QuantityDisplayMode.쒀쒁)
                        {
                            var color2 = ((SolidBrush)(dataItem.Type == ScalperDataItemType.Bid
                                ? bidFillColor.Brush
                                : askFillColor.Brush)).Color;

                            if (max != min)
                            {
                                histogramBrush = new SolidBrush(Color.FromArgb(50, color2));
                            }
                        }
                    }

                    if (histogramBrush != null)
                    {
                        gr.FillRectangle(histogramBrush, histogramRect);
                    }
                }

                // Breaks the bar into one segment per order, each sized as level.Size / value of
                // the histogram width. Coordinates are rounded, and each segment is snapped to
                // start at the previous segment's right edge, so rounding leaves no gaps or
                // overlaps.
                if (EnabledMBO && displayMode == QuantityDisplayMode.쒀쒁 && dataItem.DetailedLevels != null)
                {
                    double position = histogramRect.Left;
                    var right = (int)Math.Round(position);

                    var rectangle = new Rectangle(0, histogramRect.Y, 0, histogramRect.Height);

                    foreach (var level in dataItem.DetailedLevels)
                    {
                        var width = (level.Size / value) * histogramRect.Width;

                        var x = (int)Math.Round(position);
                        var width2 = (int)Math.Round(width);

                        // Moves x back onto the previous right edge and changes the width by the
                        // same pixel, so the segment's right edge stays where rounding put it.
                        if (x > right)
                        {
                            x = right;
                            width2++;
                        }
                        else if (x < right)
                        {
                            x = right;
                            width2--;
                        }

                        rectangle.X = x;
                        rectangle.Width = width2;

                        if (level.Size > MBOFilter)
                        {
                            var solidBrush = (SolidBrush)(dataItem.Type == ScalperDataItemType.Bid
                                                       ? bidFillColor.Brush
                                                       : askFillColor.Brush);

                            // Shrinking the width by 1 px during the fill leaves a one-pixel seam
                            // between segments, which works as a border. The width is restored
                            // afterwards so the chaining stays exact.
                            if (MBODrawBorders)
                            {
                                rectangle.Width--;
                            }

                            gr.FillRectangle(solidBrush, rectangle);

                            if (MBODrawBorders)
                            {
                                rectangle.Width++;
                            }

                            var s5 = GeneralSettings.FormattedValueProvider.FormatQuantity(level.Size, DomModel.Symbol,
                                ScalperRendererBase.DisplayQuantityInLots);

                            // A label is drawn only if it fits in the unrounded segment width. The
                            // rectangle is widened by 30 px on each side only so that centring is
                            // not clipped, then restored.
                            if (gr.MeasureString(s5, font).Width < width)
                            {
                                rectangle.Inflate(30, 0);

                                gr.DrawString(s5, font, fontBrush, rectangle, levelTextFormat);

                                rectangle.Inflate(-30, 0);
                            }
                        }

                        // Advances even for filtered-out orders, so the segments stay at their
                        // true positions in the bar.
                        position += width;
                        right = rectangle.Right;
                    }
                }

                // Keeps 2 px on each side. An empty text rectangle, used in centred mode 쒀쒁, gets
                // a negative width and no text shows.
                textRectangle.Inflate(-2, 0);

                gr.DrawString(text, font, fontBrush, textRectangle, strFormatPrice);

                DrawNewOrderRectangle(gr, dataItem, y);

                if (dataItem.AdditionalType.HasFlag(ScalperDataItemAdditionalType.Last))
                {
                    if (cacheColors.BracketPen is not null)
                        DrawDeltaProfile(gr, nativeRectangle, cacheColors.BracketPen);
                }
            }
        }

        /// <summary>
        /// Draws a rectangle inset by 1 px on the row under the cursor, only while mouse trading is
        /// allowed. It matches on exact price equality with the cursor price.
        /// </summary>
        private void DrawNewOrderRectangle(Graphics graphics, ScalperDataItemBase dataItem, int y)
        {
            if (!IsMouseTraidingOn)
                return;

            if (double.IsNaN(MouseOnPrice))
                return;

            if (MouseOnPrice != dataItem.Price)
                return;

            var nativeRectangle = new Rectangle(Rectangle.X + 1, y + 1, Rectangle.Width - 2, DomModel.Tick_HeightPixel - 2);
            graphics.DrawRectangle(NewOrderRectanglePen, nativeRectangle);
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            // Fills are the theme's buy and sell colours at alpha 100. The lines use the opaque
            // colours. Saved settings applied later override these.
            bidFillColor.Color = Color.FromArgb(100, Application.Instance.Themes.SelectedTheme.BuyColor);
            bidTextColor.Color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            askFillColor.Color = Color.FromArgb(100, Application.Instance.Themes.SelectedTheme.SellColor);
            askTextColor.Color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            buyLineColor.Color = Application.Instance.Themes.SelectedTheme.BuyColor;
            sellLineColor.Color = Application.Instance.Themes.SelectedTheme.SellColor;
            FilterHistogramBackColor = Application.Instance.Themes.SelectedTheme.WarningStatusColor;
            FilterTextColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
        }

        /// <summary>
        /// Left click places an order at the price under the cursor. Right click asks the position
        /// closer to close at that price. Both need the click to be inside the column and
        /// highlighting to be on. Returning true marks the event as handled.
        /// </summary>
        public override bool ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            if (!Rectangle.Contains(e.Location))
                return false;

            if (!highlightSpread) return false;

            switch (e.Button)
            {
                case NativeMouseButtons.Left:
                {
                    var priceByY = Level2Model.PixelToPrice(Rectangle.Y, e.Y);

                    if (IsMouseTraidingOn)
                    {
                        // Clicks are handled but ignored while the ladder has no data, so they do
                        // not fall through to other handlers.
                        if (Level2Model.HasNoData)
                            return true;

                        var orderType = orderTypeProvider.OrderType;
                        if (orderType is null)
                        {
                            Core.Instance.Loggers.Log(new Exception("Order Type is null"));
                            return true;
                        }

                        // In reduce-only mode the ManualOrder rule must allow the order first. The
                        // order is also flagged ReducePositionOnly further down.
                        if (Level2Model.ReduceOnlyMode)
                        {
                            var operationResult =
                                Core.Instance.RulesManager.IsAllowed("ManualOrder", Level2Model.Account, Level2Model.Symbol);
                            if (operationResult.Status != TradingOperationStatus.Allowed)
                                return true;
                        }

                        var orderRequestParameters = orderParametersProvider?.CurrentPlaceOrderParameters(orderType);
                        if (orderRequestParameters is null)
                        {
                            Core.Instance.Loggers.Log(new Exception("Order parameters are null"));
                            return true;
                        }

                        if (orderRequestParameters.OrderType is null)
                        {
                            Core.Instance.Loggers.Log(
                                new ArgumentNullException("Order Type is null"));

                            return true;
                        }

                        // Parameters that are not valid return false, leaving the event unhandled,
                        // unlike the null cases above.
                        if (!orderRequestParameters.IsValid())
                            return false;

                        // Stop-limit orders take the clicked price as trigger, and other types
                        // take it as limit price.
                        if (orderType.Behavior == OrderTypeBehavior.StopLimit)
                        {
                            orderRequestParameters.TriggerPrice = priceByY;
                        }
                        else
                        {
                            orderRequestParameters.Price = priceByY;
                        }


                        switch (DataType)
                        {
                            case QuantityDataType.쒀쓺:

                                // Same side rules as NewOrderRectanglePen. A click strictly inside
                                // the spread is refused with an error.
                                if (priceByY > orderRequestParameters.Symbol.Bid &&
                                    priceByY < orderRequestParameters.Symbol.Ask)
                                {
                                    Application.Instance.Notifications.ShowError(
                                        "Invalid price to place order", null);
                                    return false;
                                }

                                if (priceByY <= orderRequestParameters.Symbol.Bid)
                                {
                                    if (orderType.Behavior == OrderTypeBehavior.StopLimit)
                                    {
                                        orderRequestParameters.Side = Side.Sell;
                                    }
                                    else
                                    {
                                        orderRequestParameters.Side = Side.Buy;
                                    }
                                }
                                else
                                {
                                    if (priceByY >= orderRequestParameters.Symbol.Ask)
                                        if (orderType.Behavior == OrderTypeBehavior.StopLimit)
                                        {
                                            orderRequestParameters.Side = Side.Buy;
                                        }
                                        else
                                        {
                                            orderRequestParameters.Side = Side.Sell;
                                        }
                                }

                                break;

                            case QuantityDataType.쒀쓠:
                                orderRequestParameters.Side = Side.Buy;
                                break;

                            case QuantityDataType.쒀쒤:
                                orderRequestParameters.Side = Side.Sell;
                                break;

                            default:
                                break;
                        }

                        // Reuses an existing ReducePositionOnly item if there is one, otherwise
                        // adds a new one. The collection is assigned back after the Add so the
                        // parameters see the change.
                        if (Level2Model.ReduceOnlyMode)
                        {
                            var item = orderRequestParameters.AdditionalParameters.GetItemByName("ReducePositionOnly");
                            if (item == null)
                            {
                                item = new SettingItemBoolean("ReducePositionOnly", true);
                                var additionalParameters = orderRequestParameters.AdditionalParameters;
                                additionalParameters.Add(item);
                                orderRequestParameters.AdditionalParameters = additionalParameters;
                            }
                            else
                            {
                                item.Value = true;
                            }
                        }

                        orderRequestParameters.SendingSource = "BookTrader";

                        return orderParametersProvider.TryPlaceOrder(orderRequestParameters);
                    }

                    // Reached only when mouse trading is not allowed. It explains why: spread
                    // symbols cannot be traded here, otherwise permissions are missing.
                    if (IsSyntheticSymbol)
                    {
                        Application.Instance.Notifications.ShowNotification("SyntheticInstruments",
                            string.Empty,
                            "SymbolAddWarningField",
                            NativeWindowDefaultPositionType.ManualWithCorrectingScreenBorders_CenterByPoint, nativeWindow.Bounds);
                    }
                    else
                    {
                        Application.Instance.Notifications.ShowNotification("NoPermissionsTitle",
                            "NoPermissionsDescription",
                            "SymbolAddWarningField",
                            NativeWindowDefaultPositionType.ManualWithCorrectingScreenBorders_CenterByPoint, nativeWindow.Bounds);
                    }

                    break;
                }

                case NativeMouseButtons.Right:
                {
                    // Remembers the right press so the matching mouse-up is treated as handled.
                    rightButtonPressed = true;
                    var priceByY = Level2Model.PixelToPrice(Rectangle.Y, e.Y);
                    positionCloser.Close(priceByY);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// The base class gets first refusal. The cursor is tracked only when it does not take the
        /// event.
        /// </summary>
        public override bool ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            if (base.ProcessMouseMove(e))
                return true;

            CursorPosition = e.Location;
            return true;
        }

        public override bool ProcessMouseUp(ScalperMouseNativeEventArgs e)
        {
            if (base.ProcessMouseUp(e))
                return true;

            if (rightButtonPressed)
            {
                rightButtonPressed = false;
                return true;
            }

            return false;
        }

        public override bool ProcessMouseLeave(EventArgs e)
        {
            CursorPosition = null;
            return true;
        }

        /// <summary>
        /// The settings offered depend on DataType, so each side shows only its own colours. The
        /// MBO filter and border options appear only when EnabledMBO is set. Names must match the
        /// keys read in the setter.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;

                var histogramSeparator = new SettingItemSeparatorGroup(string.Empty, 200);

                if (DataType is QuantityDataType.쒀쓠 or QuantityDataType.쒀쓺)
                {
                    settings.Add(new SettingItemPairColor(
                        "FillTextColor",
                        new PairColor(bidTextColor.Color, bidFillColor.Color, loc._("Text"),
                            loc._("Background")),
                        0)
                    {
                        Text = loc._("CellRenderer_FillColor"),
                        SortIndex = 220,
                        SeparatorGroup = histogramSeparator
                    });

                    settings.Add(new SettingItemColor("HistogramColor", buyLineColor.Color, 0)
                    { Text = loc._("CellRenderer_LineColor"), SortIndex = 220, SeparatorGroup = histogramSeparator });
                }

                if (DataType is QuantityDataType.쒀쒤 or QuantityDataType.쒀쓺)
                {
                    settings.Add(new SettingItemPairColor(
                        "NegativeFillTextColor",
                        new PairColor(askTextColor.Color, askFillColor.Color, loc._("Text"),
                            loc._("Background")),
                        0)
                    {
                        Text = loc._("CellRenderer_NegativeFillColor"), SortIndex = 221, SeparatorGroup = histogramSeparator
                    });

                    settings.Add(new SettingItemColor("NegativeHistogramColor", sellLineColor.Color, 0)
                    {
                        Text = loc._("CellRenderer_NegativeLineColor"), SortIndex = 221, SeparatorGroup = histogramSeparator
                    });
                }

                var fillTypes = new List<SelectItem>
                {
                    new SelectItem("CellRenderer_Horizontal", 0)
                    {
                        Text = loc._("CellRenderer_Horizontal")
                    },
                    new SelectItem("CellRenderer_Custom", 2)
                    {
                        Text = loc._("CellRenderer_Custom")
                    },
                    new SelectItem("Volume", 1)
                    {
                        Text = loc._("DataFillType_Off")
                    }
                };

                settings.Add(new SettingItemSelectorLocalized("DataFillTypeMode",
                    SelectItemExtensions.GetItemByValue(fillTypes, (int)dataFillType),
                    fillTypes, 210)
                {
                    Text = loc._("DataFillTypeMode"),
                    SeparatorGroup = histogramSeparator
                });

                // The alignment selector is shown only when fill type value 2 is chosen.
                var relation = new SettingItemRelationVisibility("DataFillTypeMode",
                    fillTypes.First(selectItem => (int)selectItem.Value == 2));

                var alignments = new List<SelectItem>
                {
                    new SelectItem("MBOMode_Off", 0)
                    {
                        Text = loc._("MBOMode_Off")
                    },
                    new SelectItem("MBOMode_On", 1)
                    {
                        Text = loc._("MBOMode_On")
                    }
                };

                settings.Add(new SettingItemSelectorLocalized("HistogramAlignment",
                    SelectItemExtensions.GetItemByValue(alignments, (int)HistogramAlignment),
                    alignments, 211)
                {
                    Text = loc._("MBOMode"),
                    SeparatorGroup = histogramSeparator,
                    Relation = relation,
                    SortIndex = 212
                });

                var refreshes = new List<SelectItem>
                {
                    new SelectItem("Volume", 0)
                    {
                        Text = loc._("Volume")
                    },
                    new SelectItem("Quantity", 1)
                    {
                        Text = loc._("Quantity")
                    }
                };

                if (EnabledMBO)
                {
                    refreshes.Add(new SelectItem("CellRenderer_Custom", 2)
                    {
                        Text = loc._("CellRenderer_Custom")
                    });

                    // The MBO filter and border options are shown only when display value 2 is
                    // selected.
                    var relation2 = new SettingItemRelationVisibility("VolumeOrQuantity",
                        refreshes.First(selectItem => (int)selectItem.Value == 2));

                    settings.Add(new SettingItemDouble("FormerVolumeFilter", MBOFilter, 213)
                    {
                        Text = loc._("FormerVolumeFilter"),
                        SeparatorGroup = histogramSeparator,
                        Minimum = 0,
                        Relation = relation2
                    });

                    settings.Add(new SettingItemBoolean("MBODrawBorders", MBODrawBorders, 214)
                    {
                        Text = loc._("MBODrawBorders"),
                        SeparatorGroup = histogramSeparator,
                        Relation = relation2
                    });
                }

                settings.Add(new SettingItemSelectorLocalized("VolumeOrQuantity",
                    SelectItemExtensions.GetItemByValue(refreshes, (int)displayMode),
                    refreshes, 212)
                {
                    Text = loc._("Displayed"),
                    SeparatorGroup = histogramSeparator
                });

                settings.Add(new SettingItemPairColor(
                    "FilterFillTextColor",
                    new PairColor(FilterTextColor, FilterHistogramBackColor, loc._("Text"),
                        loc._("Background")),
                    300)
                {
                    Text = loc._("Filter"),
                    SeparatorGroup = histogramSeparator,
                    WithCheckBox = true,
                    Checked = UseFilter
                });

                settings.Add(new SettingItemDouble("FilterSize", FilterValue, 310)
                {
                    Text = loc._("Filter value"),
                    SeparatorGroup = histogramSeparator,
                    Minimum = 0,
                    Relation = new SettingItemRelation(new Dictionary<string, IEnumerable<object>>
                    {
                        {
                            "FilterFillTextColor", new List<object>()
                        }
                    }, OnFilterRelationChanged)
                });

                settings.Add(new SettingItemBoolean("HighlightSpread", highlightSpread, 311)
                {
                    Text = loc._("HighlightSpread"), SeparatorGroup = histogramSeparator
                });

                if (DataType == QuantityDataType.쒀쓺)
                {
                    SettingItemSeparatorGroup separators = null;
                    if (settings.GetItemByName("FillSpreadColor") is { } item)
                        separators = item.SeparatorGroup;

                    settings.Add(new SettingItemColor("FillColorInSpread", BidsBackColor, 0)
                    {
                        Text = loc._("CellRenderer_BackColorBid"),
                        SortIndex = 160,
                        SeparatorGroup = separators,
                        AllowDisableColor = true
                    });

                    settings.Add(new SettingItemColor("FillColorInSpreadAsk", AsksBackColor, 0)
                    {
                        Text = loc._("CellRenderer_BackColorAsk"),
                        SortIndex = 170,
                        SeparatorGroup = separators,
                        AllowDisableColor = true
                    });
                }

                // In a hidden column every setting is switched to appearance visibility.
                if (Hidden)
                {
                    foreach (var setting in settings)
                    {
                        setting.VisibilityMode = VisibilityMode.Appearance;
                    }
                }

                return settings;
            }
            // Applies only the keys that are present, so a partial list keeps the other values.
            // The base class is given the list first.
            set
            {
                base.Settings = value;

                var holder = new SettingsHolder(value);

                if (holder.TryGetValue("DataFillTypeMode", out var setting))
                {
                    dataFillType = (QuantityFillType)((SelectItem)setting.Value).Value;
                }

                if (holder.TryGetValue("VolumeOrQuantity", out setting))
                {
                    displayMode = (QuantityDisplayMode)((SelectItem)setting.Value).Value;

                    // Turning on per-order display asks the ladder to request MBO items for this
                    // column's side. The |= means this setter never clears the request.
                    switch (DataType)
                    {
                        case QuantityDataType.쒀쓠:
                            Level2Model.GetMBOBidItems |= displayMode == QuantityDisplayMode.쒀쒁;
                            break;
                        case QuantityDataType.쒀쒤:
                            Level2Model.GetMBOAskItems |= displayMode == QuantityDisplayMode.쒀쒁;
                            break;
                        case QuantityDataType.쒀쓺:
                            Level2Model.GetMBOBidAskItems |= displayMode == QuantityDisplayMode.쒀쒁;
                            break;
                    }
                }

                if (holder.TryGetValue("HistogramAlignment", out setting))
                {
                    HistogramAlignment = (QuantityHistogramAlignment)((SelectItem)setting.Value).Value;
                }

                if ((value.GetItemByName("FillTextColor") as SettingItemPairColor) is { } pairContentSetting)
                {
                    if (pairContentSetting.Value is PairColor pairColor)
                    {
                        bidTextColor.Color = pairColor.Color1;
                        bidFillColor.Color = pairColor.Color2;
                    }
                }

                if ((value.GetItemByName("HistogramColor") as SettingItemColor) is { } settingItemColor)
                {
                    if (settingItemColor.Value is Color color)
                    {
                        buyLineColor.Color = color;
                    }
                }

                if ((value.GetItemByName("NegativeFillTextColor") as SettingItemPairColor) is { } pairContentNegativeSetting)
                {
                    if (pairContentNegativeSetting.Value is PairColor pairColor)
                    {
                        askTextColor.Color = pairColor.Color1;
                        askFillColor.Color = pairColor.Color2;
                    }
                }

                if ((value.GetItemByName("NegativeHistogramColor") as SettingItemColor) is { } histogramNegativeChanged)
                {
                    if (histogramNegativeChanged.Value is Color color)
                    {
                        sellLineColor.Color = color;
                    }
                }

                // The check state and both filter colours are applied together, and only when the
                // value is a PairColor.
                if (holder.TryGetValue("FilterFillTextColor", out setting))
                {
                    if (setting is SettingItemPairColor pairColorItem)
                    {
                        if (pairColorItem.Value is PairColor pairColor)
                        {
                            UseFilter = pairColorItem.Checked;
                            FilterTextColor = pairColor.Color1;
                            FilterHistogramBackColor = pairColor.Color2;
                        }
                    }
                }

                if (holder.TryGetValue("HighlightSpread", out setting))
                {
                    if (setting?.Value is bool highlight)
                    {
                        highlightSpread = highlight;
                    }
                }

                if (holder.TryGetValue("FilterSize", out setting))
                {
                    if (setting?.Value is double filterVol)
                    {
                        FilterValue = filterVol;
                    }
                }

                if (holder.TryGetValue("FormerVolumeFilter", out setting))
                {
                    if (setting?.Value is double filterFormerVol)
                    {
                        MBOFilter = filterFormerVol;
                    }
                }

                if (holder.TryGetValue("MBODrawBorders", out setting))
                {
                    if (setting?.Value is bool boolean)
                    {
                        MBODrawBorders = boolean;
                    }
                }

                var bidColor = value.GetItemByName("FillColorInSpread");

                if (bidColor != null)
                {
                    // These casts assume the stored value is a Color. A missing key keeps the
                    // current background.
                    BidsBackColor = (Color)bidColor.Value;
                }

                var askColor = value.GetItemByName("FillColorInSpreadAsk");

                if (askColor != null)
                {
                    AsksBackColor = (Color)askColor.Value;
                }
            }
        }

        /// <summary>
        /// Enables the FilterSize field only while the filter check box is ticked. Returns true
        /// only when the enabled state actually changes.
        /// </summary>
        private bool OnFilterRelationChanged(SettingItemRelationParameters parameters)
        {
            var result = false;

            try
            {
                if (parameters.ChangedItem.Name.Equals("FilterFillTextColor"))
                {
                    if (parameters.ChangedItem is SettingItemPairColor pairColorItem)
                    {
                        var flag = pairColorItem.Checked;

                        if (flag != parameters.DependentItem.Enabled)
                        {
                            parameters.DependentItem.Enabled = flag;
                            result = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }

            return result;
        }
    }
}
