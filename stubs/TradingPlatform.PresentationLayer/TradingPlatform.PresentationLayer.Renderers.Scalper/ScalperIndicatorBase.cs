// Stand-in for the trading platform's API: a column of the scalper's ladder (the price column, the quantity columns): it
// draws a cell per row of the control's model over its back colour, colours the rows that its display options name
// (best bid, best ask, a bracket on the last price's row), offers its settings and the items of its context menu, and
// gets the mouse events that the control hands it.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperIndicatorBase : ScalperRendererBase
    {
        private readonly IModifierKeys modifierKeys;
        private Color backColor;
        private SolidBrush backBrush;
        private readonly ColorResource textColor = new ColorResource();
        private readonly ColorResource bestBidColor = new ColorResource();
        private readonly ColorResource bestAskColor = new ColorResource();
        private Pen lastPen = Pens.Transparent;

        /// <summary>The prices' format: centred in the cell, on one line.</summary>
        protected readonly StringFormat strFormatPrice = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            FormatFlags = StringFormatFlags.NoWrap,
        };

        protected ScalperIndicatorBase(ScalperGeneralSettings settings, Level2ModelBase model, IModifierKeys modifierKeys)
        {
            this.GeneralSettings = settings;
            this.DomModel = model;
            this.modifierKeys = modifierKeys;
        }

        /// <summary>The column's id (its settings and its header's text are kept under it).</summary>
        public abstract string ColumnId { get; }

        public ScalperGeneralSettings GeneralSettings { get; }

        /// <summary>The control's rows and the data behind them.</summary>
        public Level2ModelBase DomModel { get; }

        public Level2ModelBase Level2Model => this.DomModel;

        /// <summary>The modifier keys held now.</summary>
        public NativeModifierKeys ModifierKeys => this.modifierKeys?.ModifierKeys ?? NativeModifierKeys.None;

        public string DefaultHeaderText { get; set; }

        /// <summary>The cells' font (the control's general font when none is set).</summary>
        public Font ContentFont { get; set; }

        /// <summary>The width that the widest text drawn needs.</summary>
        public int MaxTextWidth { get; set; }

        public bool IsSupportedUseHeaderLikeTotal { get; set; }

        public bool EnabledTotal { get; set; }

        /// <summary>A bracket on the row of the last trade's price.</summary>
        public bool LastVisible { get; set; }

        /// <summary>The best bid's row in the bid colour.</summary>
        public bool ShowBidLevel { get; set; }

        /// <summary>The best ask's row in the ask colour.</summary>
        public bool ShowAskLevel { get; set; }

        /// <summary>The rows between the best bid and ask are calculated (else left empty).</summary>
        public bool ShowSpread { get; set; }

        /// <summary>The column's background (none when empty).</summary>
        public Color BackColor
        {
            get => this.backColor;
            set
            {
                this.backColor = value;
                this.backBrush = value.IsEmpty ? null : new SolidBrush(value);
            }
        }

        public Brush TextBrush => this.textColor.Brush;

        public override void Draw(Graphics gr)
        {
            if (this.Visible && this.backBrush != null)
                gr.FillRectangle(this.backBrush, this.Rectangle);
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();
            var theme = Application.Instance.Themes.SelectedTheme;
            this.textColor.Color = theme.PrimaryTextColor;
            this.bestBidColor.Color = theme.BuyColor;
            this.bestAskColor.Color = theme.SellColor;
            this.lastPen = new Pen(theme.AccentColor);
        }

        /// <summary>The row's kind (its side when that side is shown) and the colours its flags give.</summary>
        protected ScalperCalculationResult DefaultCalculate(ScalperDataItemBase item)
        {
            var result = new ScalperCalculationResult();
            if (item.Type == ScalperDataItemType.Bid && this.ShowBidLevel)
                result.Type = ScalperCalculationType.Bid;
            else if (item.Type == ScalperDataItemType.Ask && this.ShowAskLevel)
                result.Type = ScalperCalculationType.Ask;
            else if (item.Type == ScalperDataItemType.Spread && this.ShowSpread)
                result.Type = ScalperCalculationType.Spread;
            if (this.ShowBidLevel && item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.BestBid))
                result.CellBrush = this.bestBidColor.Brush;
            else if (this.ShowAskLevel && item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.BestAsk))
                result.CellBrush = this.bestAskColor.Brush;
            if (this.LastVisible && item.AdditionalType.HasFlag(ScalperDataItemAdditionalType.Last))
                result.BracketPen = this.lastPen;
            return result;
        }

        /// <summary>The bracket of the last trade's row: the pen's frame inside the row.</summary>
        protected void DrawDeltaProfile(Graphics gr, Rectangle rect, Pen pen) =>
            gr.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

        /// <summary>The column's display options.</summary>
        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBoolean(nameof(this.LastVisible), this.LastVisible) { VisibilityMode = VisibilityMode.Hidden },
                new SettingItemBoolean(nameof(this.ShowBidLevel), this.ShowBidLevel) { VisibilityMode = VisibilityMode.Hidden },
                new SettingItemBoolean(nameof(this.ShowAskLevel), this.ShowAskLevel) { VisibilityMode = VisibilityMode.Hidden },
                new SettingItemBoolean(nameof(this.ShowSpread), this.ShowSpread) { VisibilityMode = VisibilityMode.Hidden },
            };
            set
            {
                if (value?.GetItemByName(nameof(this.LastVisible)) is SettingItem last)
                    this.LastVisible = (bool)last.Value;
                if (value?.GetItemByName(nameof(this.ShowBidLevel)) is SettingItem bid)
                    this.ShowBidLevel = (bool)bid.Value;
                if (value?.GetItemByName(nameof(this.ShowAskLevel)) is SettingItem ask)
                    this.ShowAskLevel = (bool)ask.Value;
                if (value?.GetItemByName(nameof(this.ShowSpread)) is SettingItem spread)
                    this.ShowSpread = (bool)spread.Value;
            }
        }

        /// <summary>The column's own items of the context menu (none here).</summary>
        public virtual IEnumerable<NativeMenuItem> GetMouseMenu() => new List<NativeMenuItem>();

        public virtual NativeCursors GetCursor(Point location) => NativeCursors.Default;
    }
}
