// Stand-in for the trading platform's API: the price ladder that trading panels draw: one row per price step around the
// market, each with the book's bid and ask sizes at that price and the traded volume, kept from the symbol's depth and
// trades, and handed to its columns as the model's rows; a right click asks the panel for its context menu, another
// click goes to the column under the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    /// <summary>One price row of the ladder.</summary>
    public sealed record ScalperRow(double Price, double BidSize, double AskSize, double Volume);

    public abstract partial class ScalperControlBase : Renderer
    {
        public const int RowHeight = 18;

        private readonly BufferedGraphic canvas;
        private Symbol symbol;
        private Account account;
        private bool keyBoardTradingActive;
        private bool mouseTradingLocked;
        private double centerPrice = double.NaN;
        protected readonly Dictionary<double, double> tradedVolume = new Dictionary<double, double>();

        protected ScalperControlBase(IRenderingNativeControl native, IGetOrderParameters visualTradingController, IFormattedValueProvider formattedValueProvider)
            : base(native)
        {
            this.VisualTradingController = visualTradingController;
            this.FormattedValueProvider = formattedValueProvider;
            this.GeneralSettings.FormattedValueProvider = formattedValueProvider;
            this.canvas = new BufferedGraphic(this.Draw, base.Refresh, native.DisposeImage, native.IsDisplayed, BufferedGraphicRequiredThreadType.RenderingThread);
            native.MouseDownNative += e => this.ProcessMouseDown(this.ArgsOf(e));
            native.MouseMoveNative += e => this.ProcessMouseMove(this.ArgsOf(e));
            native.MouseUpNative += e => this.ProcessMouseUp(this.ArgsOf(e));
            native.MouseEnterNative += e => this.ProcessMouseEnter(EventArgs.Empty);
            native.MouseLeaveNative += e => this.ProcessMouseLeave(EventArgs.Empty);
        }

        public IGetOrderParameters VisualTradingController { get; }

        public IFormattedValueProvider FormattedValueProvider { get; }

        public virtual Symbol Symbol
        {
            get => this.symbol;
            set
            {
                if (this.symbol == value)
                    return;
                if (this.symbol != null)
                {
                    this.symbol.NewLast -= this.OnNewLast;
                    this.symbol.NewLevel2 -= this.OnNewLevel2;
                }
                this.symbol = value;
                lock (this.tradedVolume)
                    this.tradedVolume.Clear();
                this.centerPrice = double.NaN;
                if (this.symbol != null)
                {
                    this.symbol.NewLast += this.OnNewLast;
                    // Subscribing the depth makes the connection send it.
                    this.symbol.NewLevel2 += this.OnNewLevel2;
                }
                this.UpdateTradingEnability();
                this.OnTimerTick();
            }
        }

        public virtual Account Account
        {
            get => this.account;
            set
            {
                this.account = value;
                this.UpdateTradingEnability();
            }
        }

        public virtual PositionInfoDisplayMode PositionInfoDisplayMode => default;

        public virtual bool AbbreviateVolumes { get; set; }

        /// <summary>Trading needs a symbol and an account of its connection, and the platform's trading allowed.</summary>
        public bool IsTradingAllowed { get; private set; }

        public bool IsKeyBoardTradingActive
        {
            get => this.keyBoardTradingActive;
            set
            {
                if (this.keyBoardTradingActive == value)
                    return;
                this.keyBoardTradingActive = value;
                this.IsKeyBoardTradingActiveChanged?.Invoke();
            }
        }

        public bool IsMouseTradingLocked
        {
            get => this.mouseTradingLocked;
            set
            {
                if (this.mouseTradingLocked == value)
                    return;
                this.mouseTradingLocked = value;
                this.IsMouseTradingLockedChanged?.Invoke();
            }
        }

        public event Action IsMouseTradingLockedChanged;
        public event Action IsKeyBoardTradingActiveChanged;

        /// <summary>Asked on a right click for the items of the context menu.</summary>
        public event Func<ScalperMouseNativeEventArgs, IEnumerable<NativeMenuItem>> ContextMenuRequested;

        /// <summary>The context menu to show (the panel shows it).</summary>
        public event Action<NativeContextMenu> ContextMenuReady;

        public Font DefaultFont { get; set; } = Resources.Fonts.Regular9F;

        public string NoDataGlyph { get; set; }

        public int TopMargin { get; set; }

        public int Width => this.Bounds.Width;

        /// <summary>The rows as last built: highest price first.</summary>
        public IReadOnlyList<ScalperRow> Rows { get; private set; } = Array.Empty<ScalperRow>();

        /// <summary>Which way the ladder was scrolled from the market (0: centred on it).</summary>
        public int CenterDirection { get; private set; }

        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBoolean(nameof(IsKeyBoardTradingActive), this.IsKeyBoardTradingActive) { VisibilityMode = VisibilityMode.Hidden },
                new SettingItemBoolean(nameof(IsMouseTradingLocked), this.IsMouseTradingLocked) { VisibilityMode = VisibilityMode.Hidden },
            };
            set
            {
                if (value?.GetItemByName(nameof(IsKeyBoardTradingActive)) is SettingItem keyboard)
                    this.IsKeyBoardTradingActive = (bool)keyboard.Value;
                if (value?.GetItemByName(nameof(IsMouseTradingLocked)) is SettingItem mouse)
                    this.IsMouseTradingLocked = (bool)mouse.Value;
            }
        }

        public virtual void Initialize()
        {
            this.InitDataModel();
            if (this.model != null)
            {
                this.model.Tick_HeightPixel = RowHeight;
                this.model.Scrolled = this.Scroll;
                this.model.Control = this;
            }
            this.InitRenderers();
            this.initialized = true;
            this.OnResize();
        }

        protected virtual void InitDataModel()
        {
        }

        protected virtual void InitRenderers()
        {
        }

        public virtual void Populate() => this.OnTimerTick();

        public virtual void Localize()
        {
            foreach (var renderer in this.Renderers.ToList())
                renderer.Localize();
            this.canvas.IsDirty = true;
        }

        public void UpdateTradingEnability()
        {
            this.IsTradingAllowed = this.symbol != null && this.account != null && this.account.Connection == this.symbol.Connection
                && Core.Instance.TradingStatus == TradingStatus.Allowed;
            if (!this.IsTradingAllowed)
                this.IsKeyBoardTradingActive = false;
        }

        public virtual void OnTimerTick() => this.InstanceOnTimer1BackgrEvent();

        /// <summary>Rebuilds the rows (and the model) from the symbol's book, around the centre price.</summary>
        protected virtual void InstanceOnTimer1BackgrEvent()
        {
            var symbol = this.symbol;
            this.model?.Update(symbol);
            if (symbol == null)
            {
                this.Rows = Array.Empty<ScalperRow>();
                this.canvas.IsDirty = true;
                return;
            }
            var book = symbol.DepthOfMarket.GetDepthOfMarketAggregatedCollections();
            double tick = symbol.TickSize > 0 ? symbol.TickSize : 1;
            double market = book.Asks.Length > 0 ? book.Asks[0].Price : book.Bids.Length > 0 ? book.Bids[0].Price : !double.IsNaN(symbol.Ask) ? symbol.Ask : symbol.Last;
            if (double.IsNaN(market))
            {
                this.Rows = Array.Empty<ScalperRow>();
                this.canvas.IsDirty = true;
                return;
            }
            if (double.IsNaN(this.centerPrice) || this.NeedsCentering(market))
                this.centerPrice = symbol.RoundPriceToTickSize(market);
            int count = Math.Max(1, (this.Bounds.Height - this.TopMargin) / RowHeight);
            var bids = book.Bids.GroupBy(b => symbol.RoundPriceToTickSize(b.Price)).ToDictionary(g => g.Key, g => g.Sum(b => b.Size));
            var asks = book.Asks.GroupBy(a => symbol.RoundPriceToTickSize(a.Price)).ToDictionary(g => g.Key, g => g.Sum(a => a.Size));
            var rows = new List<ScalperRow>(count);
            lock (this.tradedVolume)
                for (int i = 0; i < count; i++)
                {
                    double price = symbol.RoundPriceToTickSize(this.centerPrice + (count / 2 - i) * tick);
                    rows.Add(new ScalperRow(price, bids.TryGetValue(price, out var b) ? b : 0, asks.TryGetValue(price, out var a) ? a : 0,
                        this.tradedVolume.TryGetValue(price, out var v) ? v : 0));
                }
            this.Rows = rows;
            if (this.model != null)
                this.model.Items = this.ItemsOf(symbol, rows, book);
            this.canvas.IsDirty = true;
        }

        /// <summary>Whether the market moved so that the ladder recentres itself; never by default.</summary>
        protected virtual bool NeedsCentering(double market) => false;

        /// <summary>Centres the ladder on the market again.</summary>
        public void ResetScale()
        {
            this.centerPrice = double.NaN;
            this.CenterDirection = 0;
            this.OnTimerTick();
        }

        public void RedrawBuffer() => this.canvas.IsDirty = true;

        /// <summary>Up and Down scroll the ladder by one price step.</summary>
        public bool ProcessKeyDown(NativeKeyEventArgs ev)
        {
            if (this.symbol == null || double.IsNaN(this.centerPrice) || (ev.Key != NativeKey.Up && ev.Key != NativeKey.Down) || ev.Modifiers != NativeModifierKeys.None)
                return false;
            this.Scroll(ev.Key == NativeKey.Up ? 1 : -1);
            return ev.Handled = true;
        }

        /// <summary>Moves the rows by that many price steps (positive: to higher prices).</summary>
        private void Scroll(int steps)
        {
            if (this.symbol == null || double.IsNaN(this.centerPrice))
                return;
            this.centerPrice += steps * this.symbol.TickSize;
            this.CenterDirection += steps;
            this.OnTimerTick();
        }

        public override void OnResize()
        {
            this.canvas.Resize(this.Bounds.Width, this.Bounds.Height);
            this.LayoutIfInitialized();
            this.OnTimerTick();
        }

        public override nint Render() => this.canvas.CurrentImage;

        public override void Dispose()
        {
            this.Symbol = null;
            foreach (var column in this.Renderers.OfType<ScalperIndicatorBase>())
                column.Dispose();
            this.canvas.Dispose();
        }

        /// <summary>The row at that height, or null.</summary>
        public ScalperRow RowAt(int y)
        {
            int index = (y - this.TopMargin) / RowHeight;
            var rows = this.Rows;
            return y < this.TopMargin || index >= rows.Count ? null : rows[index];
        }

        protected virtual void ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            if (e.Button == NativeMouseButtons.Right)
            {
                var items = this.ContextMenuRequested?.Invoke(e);
                if (items != null)
                    this.ContextMenuReady?.Invoke(new NativeContextMenu(items.ToArray()) { Position = e.Location });
                return;
            }
            // The control hands the click to the renderer under the cursor.
            var renderer = this.RendererAt(e.Location);
            if (renderer != null && renderer.ProcessMouseDown(e))
                this.AfterMouse(e);
        }

        /// <summary>A change of the book (one level, or a whole snapshot).</summary>
        protected virtual void OnNewLevel2(Symbol symbol, Level2Quote level2, DOMQuote dom) => this.canvas.IsDirty = true;

        private void OnNewLast(Symbol symbol, Last last)
        {
            lock (this.tradedVolume)
            {
                double price = symbol.RoundPriceToTickSize(last.Price);
                this.tradedVolume[price] = (this.tradedVolume.TryGetValue(price, out var v) ? v : 0) + last.Size;
            }
            this.OnNewTrade(last);
        }

        protected virtual void OnNewTrade(Last last)
        {
        }

        public virtual void Draw(Graphics graphics)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            graphics.Clear(theme.MiddleBackColor);
            if (this.symbol == null)
            {
                using var text = new SolidBrush(theme.PrimaryTextColor);
                graphics.DrawString(this.NoDataGlyph ?? string.Empty, this.DefaultFont ?? Resources.Fonts.Regular9F, text, 3, 3);
                return;
            }
            foreach (var renderer in this.Renderers.Where(r => r.Visible).ToList())
                renderer.Draw(graphics);
        }
    }
}
