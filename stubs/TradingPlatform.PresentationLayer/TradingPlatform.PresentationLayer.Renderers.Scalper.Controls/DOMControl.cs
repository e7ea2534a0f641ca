// Stand-in for the trading platform's API: the ladder of the DOM panel: the price ladder with its display options (each
// kept, a change told by its event), auto-centering on the market, the liquidity changes and trade sizes collected per
// price (reset and restored on request), the VWAP of the trades seen, and the quantity-edit and reduce-only modes. Its
// price column is 042's ScalperTradeData (middle third); the bid and ask sides beside it show the book's sizes, and a left
// click on them places a limit order at the row's price through the panel's order parameters.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Indicators;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Renderers.LiqidationChangesRenderers;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls
{
    public partial class DOMControl : ScalperControlBase
    {
        private readonly INativeWindow window;
        private readonly Dictionary<(QuotePriceType, double), double> lastSizes = new Dictionary<(QuotePriceType, double), double>();
        private Dictionary<double, double> savedVolume;
        private bool collapseSpread;
        private AutoCenteringMode autoCenteringMode;
        private ImplicitOrderBookType bookType;
        private double vwapAmount;
        private double vwapVolume;
        private readonly object tradesLock = new object();
        private readonly ScalperTypes.MouseOrderState mouseOrderState = new ScalperTypes.MouseOrderState();
        private readonly ScalperTypes.PositionState positionState = new ScalperTypes.PositionState();
        private ScalperTradeData priceColumn;

        public DOMControl(IRenderingNativeControl native, IGetOrderParameters visualTradingController, INativeWindow window, IFormattedValueProvider formattedValueProvider)
            : base(native, visualTradingController, formattedValueProvider)
        {
            this.window = window;
        }

        public event Action CollapseSpreadChanged;
        public event Action AutocenterChanged;
        public event Action AutocenterBehaviourChanged;
        public event Action BookTypeChanged;
        public event Action OnLayoutRenderers;

        /// <summary>The size change of the book at each price since the last reset (added and removed size).</summary>
        public Dictionary<double, double> LiquidityChanges { get; } = new Dictionary<double, double>();

        /// <summary>How many times the book changed at each price since the last reset.</summary>
        public Dictionary<double, int> LiquidityNumberOfChanges { get; } = new Dictionary<double, int>();

        public bool CollapseSpread
        {
            get => this.collapseSpread;
            set
            {
                if (this.collapseSpread == value)
                    return;
                this.collapseSpread = value;
                this.CollapseSpreadChanged?.Invoke();
            }
        }

        public AutoCenteringMode AutoCenteringMode
        {
            get => this.autoCenteringMode;
            set
            {
                if (this.autoCenteringMode == value)
                    return;
                this.autoCenteringMode = value;
                if (this.model != null)
                    this.model.AutoCenteringMode = value;
                this.AutocenterChanged?.Invoke();
            }
        }

        public ImplicitOrderBookType BookType
        {
            get => this.bookType;
            set
            {
                if (this.bookType == value)
                    return;
                this.bookType = value;
                this.BookTypeChanged?.Invoke();
            }
        }

        /// <summary>Only futures have implied books.</summary>
        public bool SupportImpliedBook => this.Symbol?.SymbolType == SymbolType.Futures;

        public bool ReduceOnlyMode { get; set; }
        public bool MarkPriceMode { get; set; }
        public bool InEditQuantityMode { get; set; }

        public bool SplitSizeColumns { get; set; }
        public bool SplitCountColumns { get; set; }
        public bool SplitMoneyColumns { get; set; }
        public bool SplitCumulativeSizeColumns { get; set; }
        public bool SplitCumulativeCountColumns { get; set; }
        public bool SplitCumulativeMoneyColumns { get; set; }
        public bool SplitBuySellColumns { get; set; }
        public bool SplitLiquidityChangesColumns { get; set; }
        public bool SplitLiquidityChangesNumbersColumns { get; set; }

        public bool AutoSizeColumns { get; set; }
        public bool AdjustPanelWidth { get; set; }
        public bool ShowTableHeader { get; set; } = true;
        public bool ShowPositionBar { get; set; } = true;
        public bool DayMapVisible { get; set; }
        public bool DayHighLowVisible { get; set; }
        public bool DayHighLowZoneVisible { get; set; }
        public bool ShowTotalBar { get; set; } = true;

        /// <summary>Bid, price and ask columns.</summary>
        public int TotalColumnsWidth => 3 * this.ColumnWidth;

        public int ColumnWidth { get; private set; } = 60;

        /// <summary>The volume-weighted average price of the trades seen (NaN before any).</summary>
        public double VWAPValue => this.vwapVolume > 0 ? this.vwapAmount / this.vwapVolume : double.NaN;

        public TradingPlatform.BusinessLayer.TimeZone CurrentTimeZone => Core.Instance.TimeUtils.SelectedTimeZone;

        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = base.Settings;
                settings.Add(new SettingItemBoolean(nameof(CollapseSpread), this.CollapseSpread) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(nameof(ShowTableHeader), this.ShowTableHeader) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(nameof(ShowTotalBar), this.ShowTotalBar) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(nameof(ShowPositionBar), this.ShowPositionBar) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemBoolean(nameof(AutoSizeColumns), this.AutoSizeColumns) { VisibilityMode = VisibilityMode.Hidden });
                settings.Add(new SettingItemInteger(nameof(AutoCenteringMode), (int)this.AutoCenteringMode) { VisibilityMode = VisibilityMode.Hidden });
                return settings;
            }
            set
            {
                base.Settings = value;
                if (value?.GetItemByName(nameof(CollapseSpread)) is SettingItem collapse)
                    this.CollapseSpread = (bool)collapse.Value;
                if (value?.GetItemByName(nameof(ShowTableHeader)) is SettingItem header)
                    this.ShowTableHeader = (bool)header.Value;
                if (value?.GetItemByName(nameof(ShowTotalBar)) is SettingItem total)
                    this.ShowTotalBar = (bool)total.Value;
                if (value?.GetItemByName(nameof(ShowPositionBar)) is SettingItem position)
                    this.ShowPositionBar = (bool)position.Value;
                if (value?.GetItemByName(nameof(AutoSizeColumns)) is SettingItem autoSize)
                    this.AutoSizeColumns = (bool)autoSize.Value;
                if (value?.GetItemByName(nameof(AutoCenteringMode)) is SettingItem centering)
                    this.AutoCenteringMode = (AutoCenteringMode)Convert.ToInt32(centering.Value);
            }
        }

        public override Symbol Symbol
        {
            set
            {
                base.Symbol = value;
                this.ResetLiquidityChanges(ScalperLiquidityChangesDataType.BidAsk);
                this.ResetRecentCumulativeSizeColumns(RecentCumulativeLevelType.BidAsk);
                this.vwapAmount = this.vwapVolume = 0;
            }
        }

        /// <summary>Fast: recentres once the market leaves the ladder; Precision: keeps the market in the middle.</summary>
        protected override bool NeedsCentering(double market)
        {
            var rows = this.Rows;
            if (this.AutoCenteringMode == AutoCenteringMode.None || rows.Count == 0)
                return false;
            if (this.AutoCenteringMode == AutoCenteringMode.Precision)
                return rows[rows.Count / 2].Price != this.Symbol.RoundPriceToTickSize(market);
            return market > rows[0].Price || market < rows[rows.Count - 1].Price;
        }

        protected override void OnNewLevel2(Symbol symbol, Level2Quote level2, DOMQuote dom)
        {
            base.OnNewLevel2(symbol, level2, dom);
            var levels = level2 != null ? new[] { level2 } : dom == null ? Array.Empty<Level2Quote>() : dom.Bids.Concat(dom.Asks).ToArray();
            lock (this.LiquidityChanges)
                foreach (var level in levels)
                {
                    double price = symbol.RoundPriceToTickSize(level.Price);
                    var key = (level.PriceType, price);
                    double size = level.Closed ? 0 : level.Size;
                    double change = size - (this.lastSizes.TryGetValue(key, out var last) ? last : 0);
                    this.lastSizes[key] = size;
                    if (change == 0)
                        continue;
                    this.LiquidityChanges[price] = (this.LiquidityChanges.TryGetValue(price, out var c) ? c : 0) + change;
                    this.LiquidityNumberOfChanges[price] = (this.LiquidityNumberOfChanges.TryGetValue(price, out var n) ? n : 0) + 1;
                }
        }

        protected override void OnNewTrade(Last last)
        {
            this.model?.RecentCumulativeLevelsCache.Add(this.Symbol.RoundPriceToTickSize(last.Price), last.Size);
            lock (this.tradesLock)
            {
                this.vwapAmount += last.Price * last.Size;
                this.vwapVolume += last.Size;
            }
        }

        public void ResetRecentCumulativeSizeColumns(RecentCumulativeLevelType type) => this.model?.RecentCumulativeLevelsCache.Clear();

        public void ResetLiquidityChanges(ScalperLiquidityChangesDataType type)
        {
            lock (this.LiquidityChanges)
                this.LiquidityChanges.Clear();
        }

        public void ResetLiquidityNumberOfChanges(ScalperLiquidityChangesDataType type)
        {
            lock (this.LiquidityChanges)
                this.LiquidityNumberOfChanges.Clear();
        }

        /// <summary>Clears the traded volume per price, keeping it for a restore.</summary>
        public void ResetVolumeAnalysis()
        {
            lock (this.tradedVolume)
            {
                this.savedVolume = new Dictionary<double, double>(this.tradedVolume);
                this.tradedVolume.Clear();
            }
            this.OnTimerTick();
        }

        /// <summary>Adds the volume kept by the last reset back.</summary>
        public void RestoreVolumeAnalysis()
        {
            lock (this.tradedVolume)
            {
                foreach (var pair in this.savedVolume ?? new Dictionary<double, double>())
                    this.tradedVolume[pair.Key] = (this.tradedVolume.TryGetValue(pair.Key, out var v) ? v : 0) + pair.Value;
                this.savedVolume = null;
            }
            this.OnTimerTick();
        }

        public void RequestRefreshVolumeAnalysisColumns() => this.OnTimerTick();

        /// <summary>Drops the volume collected so far and starts collecting again.</summary>
        public void RequestReloadhVolumeAnalysisColumns()
        {
            lock (this.tradedVolume)
                this.tradedVolume.Clear();
            this.OnTimerTick();
        }

        /// <summary>Makes each column as wide as its widest text and asks the panel to lay itself out.</summary>
        public void FitAllColumnsWidth()
        {
            var symbol = this.Symbol;
            var rows = this.Rows;
            if (symbol != null && rows.Count > 0)
            {
                using var bitmap = new Bitmap(1, 1);
                using var graphics = Graphics.FromImage(bitmap);
                this.ColumnWidth = (int)rows.Max(r => graphics.MeasureString(symbol.FormatPrice(r.Price), this.DefaultFont).Width) + 6;
            }
            this.OnLayoutRenderers?.Invoke();
        }

        /// <summary>The hovered column's own items (the price column's with its marking items).</summary>
        public IEnumerable<NativeMenuItem> GetHoverRendererContextMenu(ScalperMouseNativeEventArgs e)
        {
            var column = this.RendererAt(e.Location) as ScalperIndicatorBase;
            var items = column?.GetMouseMenu();
            return column == this.priceColumn && column != null ? items.Concat(this.priceColumn.GetMarkedMenuItems()) : items;
        }

        protected override void InitDataModel() => this.model = new Level2ModelBase { AutoCenteringMode = this.AutoCenteringMode };

        protected override void InitRenderers()
        {
            base.InitRenderers();
            this.priceColumn = new ScalperTradeData(this.GeneralSettings, this.model, this.NativeControl as IModifierKeys, this.mouseOrderState, this.positionState);
            // A double click on the prices centres the ladder on the market again.
            this.priceColumn.DoubleClickAction = this.ResetScale;
            this.Renderers.Add(this.priceColumn);
        }

        /// <summary>The price column takes the middle third, the bid side is left of it, the ask side right.</summary>
        protected override void LayoutRenderers()
        {
            base.LayoutRenderers();
            int third = this.Bounds.Width / 3;
            this.priceColumn.Rectangle = new Rectangle(third, this.TopMargin, this.Bounds.Width - 2 * third, Math.Max(0, this.Bounds.Height - this.TopMargin));
        }

        /// <summary>The side of the book at that x (buy left of the prices, sell right of them), or null on the prices.</summary>
        private Side? SideAt(int x) => x < this.priceColumn.Rectangle.Left ? Side.Buy : x >= this.priceColumn.Rectangle.Right ? Side.Sell : null;

        protected override double VwapPrice => this.VWAPValue;

        protected override void InstanceOnTimer1BackgrEvent()
        {
            var position = this.OpenPositions.FirstOrDefault();
            this.positionState.PositionPrice = position == null ? double.NaN : position.Symbol.RoundPriceToTickSize(position.OpenPrice);
            this.positionState.PositionSide = position?.Side ?? Side.Buy;
            base.InstanceOnTimer1BackgrEvent();
        }

        public override void Draw(Graphics graphics)
        {
            base.Draw(graphics);
            var symbol = this.Symbol;
            if (symbol == null)
                return;
            var font = this.DefaultFont ?? Resources.Fonts.Regular9F;
            using var text = new SolidBrush(Application.Instance.Themes.SelectedTheme.PrimaryTextColor);
            int y = this.TopMargin;
            foreach (var row in this.Rows)
            {
                if (row.BidSize > 0)
                    graphics.DrawString(symbol.FormatQuantity(row.BidSize), font, text, 3, y);
                if (row.AskSize > 0)
                    graphics.DrawString(symbol.FormatQuantity(row.AskSize), font, text, this.priceColumn.Rectangle.Right + 3, y);
                y += RowHeight;
            }
        }

        /// <summary>The mouse over a side marks the price that a click would trade at (on the price column's row).</summary>
        protected override void ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            double price = this.SideAt(e.X) != null && this.IsTradingAllowed && !this.IsMouseTradingLocked ? e.Price : double.NaN;
            if (!price.Equals(this.mouseOrderState.MouseOnPrice))
            {
                this.mouseOrderState.MouseOnPrice = price;
                this.RedrawBuffer();
            }
            base.ProcessMouseMove(e);
        }

        /// <summary>A left click on a side places a limit order at the row's price (buy on the bid side, sell on the ask side).</summary>
        protected override void ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            base.ProcessMouseDown(e);
            var row = this.RowAt(e.Y);
            var side = this.SideAt(e.X);
            if (row != null && side != null && e.Button == NativeMouseButtons.Left && this.IsTradingAllowed && !this.IsMouseTradingLocked)
                this.PlaceOrder(side.Value, OrderTypeBehavior.Limit, row.Price);
        }

        public Point PointToScreen(int x, int y) => this.NativeControl.PointToScreen(x, y);
    }
}
