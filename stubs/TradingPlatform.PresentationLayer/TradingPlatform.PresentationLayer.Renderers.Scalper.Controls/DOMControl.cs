// Stand-in for the trading platform's API: the ladder of the DOM panel: the price ladder with its display options (each
// kept, a change told by its event), auto-centering on the market, the liquidity changes and trade sizes collected per
// price (reset and restored on request), the VWAP of the trades seen, and the quantity-edit mode. Its
// price column is 042's ScalperTradeData (middle third); the bid and ask size columns beside it (042's ladder quantity
// columns) show the book's sizes, a click on them places an order at the row's price through the panel's order
// parameters (the price column marks that row while the mouse is over them), a right press on them closes the
// positions at the row's price.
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
        private ScalperSizeIndicator bidColumn;
        private ScalperSizeIndicator askColumn;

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
                // Each column's settings in a group of its id.
                foreach (var column in this.Renderers.OfType<ScalperIndicatorBase>())
                    settings.Add(new SettingItemGroup(column.ColumnId, column.Settings));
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
                foreach (var column in this.Renderers.OfType<ScalperIndicatorBase>())
                    if (value?.GetItemByName(column.ColumnId) is SettingItemGroup group)
                        column.Settings = group.Value;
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
            var keys = this.NativeControl as IModifierKeys;
            this.Renderers.Add(this.bidColumn = new ScalperSizeIndicator(true, this.GeneralSettings, this.model, keys, this.VisualTradingController, this, this, this.window));
            this.Renderers.Add(this.askColumn = new ScalperSizeIndicator(false, this.GeneralSettings, this.model, keys, this.VisualTradingController, this, this, this.window));
        }

        /// <summary>The price column takes the middle third, the bid side is left of it, the ask side right.</summary>
        protected override void LayoutRenderers()
        {
            base.LayoutRenderers();
            int third = this.Bounds.Width / 3;
            int height = Math.Max(0, this.Bounds.Height - this.TopMargin);
            this.priceColumn.Rectangle = new Rectangle(third, this.TopMargin, this.Bounds.Width - 2 * third, height);
            this.bidColumn.Rectangle = new Rectangle(0, this.TopMargin, third, height);
            this.askColumn.Rectangle = new Rectangle(this.priceColumn.Rectangle.Right, this.TopMargin, this.Bounds.Width - this.priceColumn.Rectangle.Right, height);
        }

        protected override double VwapPrice => this.VWAPValue;

        protected override void InstanceOnTimer1BackgrEvent()
        {
            var position = this.OpenPositions.FirstOrDefault();
            this.positionState.PositionPrice = position == null ? double.NaN : position.Symbol.RoundPriceToTickSize(position.OpenPrice);
            this.positionState.PositionSide = position?.Side ?? Side.Buy;
            base.InstanceOnTimer1BackgrEvent();
            // The size columns that show orders one by one get them.
            this.model?.UpdateDetailedLevels();
        }

        /// <summary>The price column marks the row that a click on the size column under the mouse would trade at.</summary>
        protected override void ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            base.ProcessMouseMove(e);
            this.MarkMouseOrderPrice();
        }

        protected override void ProcessMouseLeave(EventArgs e)
        {
            base.ProcessMouseLeave(e);
            this.MarkMouseOrderPrice();
        }

        private void MarkMouseOrderPrice()
        {
            var column = new[] { this.bidColumn, this.askColumn }.FirstOrDefault(c => !double.IsNaN(c.MouseOnPrice) && c.IsMouseTraidingOn);
            double price = column?.MouseOnPrice ?? double.NaN;
            if (price.Equals(this.mouseOrderState.MouseOnPrice))
                return;
            this.mouseOrderState.MouseOnPrice = price;
            if (column != null)
                this.mouseOrderState.NewOrderRectanglePen = column.NewOrderRectanglePen;
            this.RedrawBuffer();
        }

        /// <summary>A right press on a size column closes the positions at its row's price (the column takes it); elsewhere
        /// it asks for the context menu.</summary>
        protected override void ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            if (e.Button == NativeMouseButtons.Right && this.RendererAt(e.Location) is ScalperSizeIndicator column && column.ProcessMouseDown(e))
                return;
            base.ProcessMouseDown(e);
        }

        public Point PointToScreen(int x, int y) => this.NativeControl.PointToScreen(x, y);
    }
}
