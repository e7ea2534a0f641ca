/*
 * Shows an order-book ladder as a row of column renderers: bid columns on the left, a fixed-width
 * separator, then mirrored ask columns on the right. A header, a date-change strip, a ruler, a
 * resize handle and a position-info panel at the bottom go around them. InitRenderers builds the
 * columns, sets their initial visibility and equal relative widths, and wires their events, and
 * LayoutRenderers turns relative widths into pixel rectangles. Resize and visibility events
 * rewrite RelativeWidth values and run LayoutRenderers again. The position-info panel is not in
 * Renderers, so this class lays it out, draws, localizes, themes, routes clicks to and disposes it
 * itself.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Header;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Resizer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Ruler;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Separator;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.VolumeTrader;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.PositionIfoRenderer;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Renderers;

using Platform.Renderers.LadderView;
using Platform.Renderers.LadderView.Model;
using Platform.Renderers.LadderView.Renderers.MarketDepth.DateChange;
using Platform.Renderers.LadderView.Renderers.MarketDepth.Gear;
using Platform.Renderers.LadderView.Renderers.MarketDepth.OrderButton;

using MarketDepthRenderer = TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.MarketDepthRenderer;

#endregion

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls
{
    public class MarketDepthControl : ScalperControlBase
    {
        public override PositionInfoDisplayMode PositionInfoDisplayMode => this.positionInfoRenderer.DisplayMode;

        /// <summary>
        /// positionInfoRenderer is created only in InitRenderers, so the null check lets Symbol be
        /// set before that; the base receives the value either way.
        /// </summary>
        public override Symbol Symbol
        {
            set
            {
                base.Symbol = value;
                if (this.positionInfoRenderer != null)
                {
                    this.positionInfoRenderer.Instrument = value;
                }
            }
        }

        /// <summary>
        /// Same rule as Symbol: the base always stores the account, and the panel gets it only once
        /// it exists.
        /// </summary>
        public override Account Account
        {
            set
            {
                base.Account = value;
                if (this.positionInfoRenderer != null)
                {
                    this.positionInfoRenderer.Account = value;
                }
            }
        }

        /// <summary>
        /// Only the volume and total columns of both sides follow this flag. The setter has no null
        /// check, so InitRenderers must have run first.
        /// </summary>
        public override bool AbbreviateVolumes
        {
            get => base.AbbreviateVolumes;

            set
            {
                base.AbbreviateVolumes = value;

                this.bidVolumeRenderer.IsRounded = value;
                this.askVolumeRenderer.IsRounded = value;
                this.askTotalRenderer.IsRounded = value;
                this.bidTotalRenderer.IsRounded = value;
            }
        }

        /// <summary>
        /// minColumnSize is the pixel floor for a column being resized; headerHeight is the pixel
        /// height of the column header row.
        /// </summary>
        private const int minColumnSize = 20;
        private const int headerHeight      = 24;

        private MarketDepthHeaderRenderer           mdHeaderRenderer;
        private PositionInfoRenderer                positionInfoRenderer;
        private MarketDepthHeaderDateChangeRenderer headerDateChangeRenderer;
        private MarketDepthRuleRenderer             mdRulerRenderer;
        private MarketDepthRenderer                 mdRenderer;
        private MarketDepthSeparatorRender          mdSeparatorRenderer;

        private MarketDepthExchangeColumnRenderer   askExchangeRenderer;
        private MarketDepthPriceColumnRenderer      askPriceRenderer;
        private MarketDepthVolumeColumnRenderer     askVolumeRenderer;
        private MarketDepthOrdersColumnRenderer     askOrdersRenderer;
        private MarketDepthTotalColumnRenderer      askTotalRenderer;
        private MarketDepthEditColumnRenderer       askEditRenderer;
        private MarketDepthExchangeColumnRenderer   bidExchangeRenderer;
        private MarketDepthPriceColumnRenderer      bidPriceRenderer;
        private MarketDepthVolumeColumnRenderer     bidVolumeRenderer;
        private MarketDepthOrdersColumnRenderer     bidOrdersRenderer;
        private MarketDepthTotalColumnRenderer      bidTotalRenderer;
        private MarketDepthEditColumnRenderer       bidEditRenderer;
        /// <summary>
        /// Column renderers in left-to-right layout order. LayoutRenderers, the resize and
        /// visibility handlers, the header and the ruler all work from this one list.
        /// </summary>
        private readonly List<MarketDepthColumnBase> columnsRenderers;
        private MarketDepthResizeRenderer           resizeRenderer;
        private MDDataModel                         marketDepthModel;

        public MarketDepthControl(
            IRenderingNativeControl    native,
            IGetOrderParameters        visualTradingController,
            IFormattedValueProvider    formattedValueProvider)
            : base(
                native,
                visualTradingController,
                formattedValueProvider)
        {
            // The list is filled in InitRenderers and stays the same instance, which the header
            // and ruler renderers are handed.
            this.columnsRenderers = new List<MarketDepthColumnBase>();
        }

        protected override void InitDataModel()
        {
            // One model instance is kept twice: model for the base and the generic renderers, and
            // marketDepthModel for the typed column renderers and theme colours.
            this.marketDepthModel = new MDDataModel();
            this.model            = this.marketDepthModel;
        }

        protected override void InitRenderers()
        {
            base.InitRenderers();

            // The panel is not added to Renderers. Its visibility change re-runs LayoutRenderers
            // so the bottom panel and the heights above it are recomputed.
            this.positionInfoRenderer         = new PositionInfoRenderer();
            this.positionInfoRenderer.VisabilityChanged += this.LayoutRenderers;

            this.Renderers.Add(this.mdHeaderRenderer = new MarketDepthHeaderRenderer(this.GeneralSettings));
            this.mdHeaderRenderer.ShowCorner += this.OnHeaderShowCorner;

            // It starts hidden, so LayoutRenderers gives it zero height and the header sits at the
            // top edge.
            this.Renderers.Add(this.mdRenderer   = new MarketDepthRenderer(this.GeneralSettings, this.model) { Visible = false });

            // Construction order fixes ColumnIndex: bid edit is 0, the separator 6 and ask edit
            // 12, so the ask side mirrors the bid side around the separator. Volume totals align
            // Near on the bid side and Far on the ask side, on one line with ellipsis trimming.
            this.columnsRenderers.AddRange(new MarketDepthColumnBase[]
            {
                this.bidEditRenderer         = new MarketDepthEditColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name = g.pe.쓈쒽() },
                this.bidPriceRenderer        = new MarketDepthPriceColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name = g.pe.쓈쓨() },
                this.bidVolumeRenderer       = new MarketDepthVolumeColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name                                       = g.pe.쓈쒎(), TotalAlignment = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Near, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap } },
                this.bidExchangeRenderer     = new MarketDepthExchangeColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name = g.pe.쓈쓔() },
                this.bidOrdersRenderer       = new MarketDepthOrdersColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name = g.pe.쓈쓓()},
                this.bidTotalRenderer        = new MarketDepthTotalColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Bid) { Name = g.pe.쓈쓫()},
                this.mdSeparatorRenderer     = new MarketDepthSeparatorRender(this.GeneralSettings, this.marketDepthModel) { Name = g.pe.쓈쑼(), UseMouseMove = false, IsFixedWidth = true },
                this.askTotalRenderer        = new MarketDepthTotalColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name = g.pe.쓈쒬()},
                this.askOrdersRenderer       = new MarketDepthOrdersColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name = g.pe.쓈쒨()},
                this.askExchangeRenderer     = new MarketDepthExchangeColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name = g.pe.쓈쓱()},
                this.askVolumeRenderer       = new MarketDepthVolumeColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name                                         = g.pe.쓈쓃(), TotalAlignment                                     = new StringFormat { LineAlignment = StringAlignment.Center, Alignment = StringAlignment.Far, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap } },
                this.askPriceRenderer        = new MarketDepthPriceColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name = g.pe.쓈쒡()},
                this.askEditRenderer         = new MarketDepthEditColumnRenderer(this.GeneralSettings, this.marketDepthModel, ScalperDataItemType.Ask) { Name                            = g.pe.쓈쒪()}
            });

            // This runs before the VisibilityChanged handlers are attached below, so the initial
            // visibility settings do not trigger OnColumnVisibilityChanged.
            this.AdjustHeaderRenderers();

            this.Renderers.AddRange(this.columnsRenderers);

            // The rightmost column (ask edit) has mouse move turned off, as the separator does.
            this.columnsRenderers[this.columnsRenderers.Count - 1].UseMouseMove = false;

            var cnt = 0;

            foreach (var item in this.columnsRenderers)
            {
                item.ColumnIndex = cnt++;
                item.ShowResizer += this.OnColumnShowResizer;
                item.VisibilityChanged += this.OnColumnVisibilityChanged;
            }

            // The header gets the same list instance. RecalculateRelativeWidth counts columns
            // through the header, so this assignment has to come before that call.
            this.mdHeaderRenderer.Columns = this.columnsRenderers;

            this.mdHeaderRenderer.AllowSetColumnsVisibility = true;

            this.Renderers.Add(this.headerDateChangeRenderer = new MarketDepthHeaderDateChangeRenderer(this.model) { DataChangeDisplayMode = DateTimeDisplayMode.Time });

            // The date-change renderer gets its own copy of the entries, not the list instance.
            this.headerDateChangeRenderer.Columns.AddRange(this.columnsRenderers);

            this.Renderers.Add(this.mdRulerRenderer = new MarketDepthRuleRenderer(this.GeneralSettings, this.model, this.columnsRenderers));

            // With only the four price and volume columns visible and not fixed-width, every one
            // of the 13 columns, hidden ones included, gets 0.25.
            this.RecalculateRelativeWidth();

            this.Renderers.Add(this.resizeRenderer = new MarketDepthResizeRenderer(this.RedrawBuffer, this.marketDepthModel));
        }

        protected override void LayoutRenderers()
        {
            base.LayoutRenderers();

            // Compose layout
            var r = this.positionInfoRenderer;
            // The panel always starts its own Height above the bottom edge. When it is hidden its
            // height is 0, and the row height below uses the full control height instead.
            r.ControlBounds = new Rectangle { X = 0, Y = this.Bounds.Height - this.positionInfoRenderer.Height, Width = this.Bounds.Width + 1, Height = this.positionInfoRenderer.Visible ? this.positionInfoRenderer.Height : 0 };

            // The strip is 30 pixels when visible and 0 otherwise, so the header starts at Y 30 or
            // Y 0.
            this.mdRenderer.Rectangle = new Rectangle(0, 0, this.Bounds.Width, this.mdRenderer.Visible ? 30 : 0);

            this.mdHeaderRenderer.Rectangle = new Rectangle(0, this.mdRenderer.Rectangle.Bottom, this.Bounds.Width, MarketDepthControl.headerHeight);

            // The column loop below reuses the separator's width of 2 because the separator is
            // fixed-width; the loop then overwrites its X and Y.
            this.mdSeparatorRenderer.Rectangle = new Rectangle(this.Bounds.Width / 2, 0, 2, this.Bounds.Height);

            this.headerDateChangeRenderer.Rectangle = new Rectangle(0, this.mdHeaderRenderer.Rectangle.Bottom, this.Bounds.Width, this.positionInfoRenderer.ControlBounds.Top - this.mdHeaderRenderer.Rectangle.Bottom);

            var totalLeft = 0;

            // Rows take the height between the header bottom and either the panel top or the
            // control bottom.
            this.model.Height = (this.positionInfoRenderer.Visible ? this.positionInfoRenderer.ControlBounds.Top : this.Bounds.Height) - this.mdHeaderRenderer.Rectangle.Bottom;

            // Example with width 400 and visible bid price, bid volume, separator, ask volume and
            // ask price at 0.25 each: their X spans are 0–100, 100–200, 200–202, 202–302 and
            // 302–402. Hidden columns keep their old rectangles and take no space. The last entry
            // gets all remaining width instead of its share, but only when it is visible.
            for (var i = 0; i < this.columnsRenderers.Count; i++)
            {
                var column = this.columnsRenderers[i];

                if (column.Visible)
                {
                    var width = i == this.columnsRenderers.Count - 1
                                    ? this.Bounds.Width -  totalLeft
                                    : (int)(column.RelativeWidth * this.Bounds.Width);

                    // Fixed-width columns keep their current pixel width instead of a share of the
                    // control width.
                    if (column.IsFixedWidth)
                    {
                        width = column.Rectangle.Width;
                    }

                    column.Rectangle = new Rectangle(totalLeft, this.mdHeaderRenderer.Rectangle.Bottom, width, this.model.Height);

                    totalLeft += width;
                }
            }

            // The ruler is one tick row high and sits directly above the position panel, or at the
            // bottom edge when the panel has zero height.
            this.mdRulerRenderer.Rectangle = new Rectangle(0, this.Bounds.Height - this.positionInfoRenderer.ControlBounds.Height - this.model.Tick_HeightPixel, this.Bounds.Width, this.model.Tick_HeightPixel);

            // A 16-pixel-wide handle starts 8 pixels left of the right edge and spans the row
            // area.
            this.resizeRenderer.Rectangle = new Rectangle { X = this.Bounds.Right - 4 - 4, Y = this.mdHeaderRenderer.Rectangle.Bottom, Width = 16, Height = this.model.Height };
        }

        public override void Populate()
        {
            base.Populate();

            // Puts the list back into ColumnIndex order after base.Populate, because the layout
            // loop and the resize handler read it by position.
            this.columnsRenderers.Sort((a, b) => a.ColumnIndex.CompareTo(b.ColumnIndex));
        }

        public override void Draw(Graphics gr)
        {
            base.Draw(gr);

            // Drawn after the base on the same Graphics, so the panel paints over what lies
            // beneath it.
            this.positionInfoRenderer?.Draw(gr);
        }

        public override void Localize()
        {
            base.Localize();

            this.positionInfoRenderer?.Localize();
            this.columnsRenderers.ForEach(item => item.Localize());
        }

        protected override void InstanceOnTimer1BackgrEvent()
        {
            // The panel is recalculated on each tick before the base timer work runs.
            this.positionInfoRenderer?.Recalculate();

            base.InstanceOnTimer1BackgrEvent();
        }

        /// <summary>
        /// Initially only the price and volume columns of each side are shown; the edit, exchange,
        /// orders and total columns start hidden. The separator is left as constructed.
        /// </summary>
        private void AdjustHeaderRenderers()
        {
            this.askEditRenderer.Visible = false;
            this.askPriceRenderer.Visible = true;
            this.askVolumeRenderer.Visible = true;
            this.askExchangeRenderer.Visible = false;
            this.askOrdersRenderer.Visible = false;
            this.askTotalRenderer.Visible = false;

            this.bidEditRenderer.Visible = false;
            this.bidPriceRenderer.Visible = true;
            this.bidVolumeRenderer.Visible = true;
            this.bidExchangeRenderer.Visible = false;
            this.bidOrdersRenderer.Visible = false;
            this.bidTotalRenderer.Visible = false;
        }

        private void RecalculateRelativeWidth()
        {
            // Counts through the header's column list. The fixed-width separator is excluded, so
            // the shares of the resizable visible columns add up to 1.
            var visibleColumnsCount = this.mdHeaderRenderer.Columns.Count(i => i.Visible && !i.IsFixedWidth);

            var relativeWidth = 1.0 / visibleColumnsCount;

            foreach (var item in this.columnsRenderers)
            {
                item.RelativeWidth = relativeWidth;
            }
        }

        private void OnHeaderShowCorner()
        {
            this.LayoutRenderers();
        }

        /// <summary>
        /// Unpacks the event args and forwards them to the overload that does the width arithmetic.
        /// </summary>
        private void OnColumnShowResizer(MarketDepthResizeEventArgs args)
        {
            this.OnColumnShowResizer(args.Column, args.NewWidth);
        }

        protected override void ProcessMouseMove(ScalperMouseNativeEventArgs e)
        {
            base.ProcessMouseMove(e);

            var requiredHSplitCursor = false;

            // The cursor becomes VSplit when a column's X check passes for the pointer's x while
            // the pointer is within the header row; otherwise it returns to the default.
            foreach (var column in this.columnsRenderers)
            {
                if (column.X(e.Location.X))
                {
                    if (e.Y >= this.mdHeaderRenderer.Rectangle.Top &&
                        e.Y <= this.mdHeaderRenderer.Rectangle.Bottom)
                    {
                        requiredHSplitCursor = true;
                        break;
                    }
                }
            }

            if (requiredHSplitCursor)
            {
                this.NativeControl.CursorNative = NativeCursors.VSplit;
            }
            else
            {
                this.NativeControl.CursorNative = NativeCursors.Default;
            }

            // The first renderer, in Renderers order, that returns non-empty text wins. If none
            // does, the empty string clears the tooltip.
            var tooltip = string.Empty;

            foreach (var renderer in this.Renderers)
            {
                tooltip = renderer.GetToolTip(e.Location);

                if (!string.IsNullOrEmpty(tooltip))
                {
                    break;
                }
            }

            this.NativeControl.ToolTip = tooltip;
        }

        /// <summary>
        /// Rescales visible columns so the shares of the visible non-separator columns add up to 1
        /// again. Example: hiding one of four 0.25 columns leaves a sum of 0.75, and each remaining
        /// column becomes 0.25 / 0.75 ≈ 0.333. Hidden columns keep their old values, so a column
        /// shown again brings its previous share into the sum.
        /// </summary>
        private void OnColumnVisibilityChanged(ScalperRendererBase obj)
        {
            var totalRelativeVisibleWidth = 0.0;

            for (var i = 0; i < this.columnsRenderers.Count; i++)
            {
                if (this.columnsRenderers[i].Visible)
                {
                    if (!this.columnsRenderers[i].IsSeparator)
                    {
                        totalRelativeVisibleWidth += this.columnsRenderers[i].RelativeWidth;
                    }
                }
            }

            for (var i = 0; i < this.columnsRenderers.Count; i++)
            {
                if (this.columnsRenderers[i].Visible)
                {
                    this.columnsRenderers[i].RelativeWidth /= totalRelativeVisibleWidth;
                }
            }

            this.LayoutRenderers();
            RedrawBuffer();
        }

        /// <summary>
        /// The new width is clamped to at least 20 pixels, or to the column's current width if that
        /// is smaller, and then taken as a share of the control width. The share it frees, or takes
        /// when growing, is spread over the columns to its right in proportion to each one's share
        /// of their visible total. Example: at width 400, a 0.25 column dragged to 60 px gets 0.15
        /// and frees 0.10. If only two columns at 0.25 lie to its right, each gains 0.05.
        /// </summary>
        private void OnColumnShowResizer(MarketDepthColumnBase relativeColumn, int newWidth)
        {
            if (relativeColumn == null)
            {
                return;
            }

            var min = Math.Min(MarketDepthControl.minColumnSize, relativeColumn.Rectangle.Width);

            newWidth = Math.Max(newWidth, min);

            var newRelativeWidth  = newWidth / (double)this.Bounds.Width;
            var columnIndex       = this.columnsRenderers.IndexOf(relativeColumn) + 1;

            var newLeftRelativeWidth = relativeColumn.RelativeWidth - newRelativeWidth;

            relativeColumn.RelativeWidth = newRelativeWidth;

            double totalVisibleWidth = 0;

            for (int i = columnIndex; i < this.columnsRenderers.Count; i++)
            {
                if (this.columnsRenderers[i].Visible)
                {
                    totalVisibleWidth += this.columnsRenderers[i].RelativeWidth;
                }
            }

            // When no visible column lies to the right, the freed share goes nowhere; the resized
            // column still takes its new share.
            if (totalVisibleWidth > 0)
            {
                for (int i = columnIndex; i < this.columnsRenderers.Count; i++)
                {
                    this.columnsRenderers[i].RelativeWidth += newLeftRelativeWidth * (this.columnsRenderers[i].RelativeWidth / totalVisibleWidth);
                }
            }

            this.LayoutRenderers();
        }

        protected override void ProcessMouseDown(ScalperMouseNativeEventArgs e)
        {
            // Clicks inside the visible position panel go only to the panel; every other click
            // goes to the base handling.
            if (this.positionInfoRenderer != null &&
                this.positionInfoRenderer.Visible &&
                this.positionInfoRenderer.ControlBounds.Contains(e.Location))
            {
                this.positionInfoRenderer.ProcessMouseDown(e);
            }
            else
            {
                base.ProcessMouseDown(e);
            }
        }

        protected override void ProcessMouseEnter(EventArgs e)
        {
            base.ProcessMouseEnter(e);

            this.resizeRenderer.ProcessMouseEnter(e);
        }

        public override IList<SettingItem> Settings
        {
            get
            {
                // The panel's settings travel as one nested group. The setter looks the group up
                // by the same call, so the getter and setter have to keep using the same key.
                var res = base.Settings;
                res.Add(new SettingItemGroup(g.pe.쓈쒵(), this.positionInfoRenderer.Settings));

                return res;
            }
            set
            {
                base.Settings = value;

                var holder = new SettingsHolder(value);

                // If the group is absent, the panel keeps its current settings.
                if (holder.TryGetValue(g.pe.쓈쒵(), out var group))
                {
                    this.positionInfoRenderer.Settings = (IList<SettingItem>)group.Value;
                }
            }
        }

        public override void Dispose()
        {
            if (this.positionInfoRenderer != null)
            {
                // Unhooks the layout handler before disposing the panel, then lets the base
                // dispose the rest.
                this.positionInfoRenderer.VisabilityChanged -= this.LayoutRenderers;
                this.positionInfoRenderer.Dispose();
            }

            base.Dispose();
        }

        public override void OnThemeChanged()
        {
            base.OnThemeChanged();

            this.positionInfoRenderer?.ThemeChanged(true);
            // Five depth levels take the accent colour at alpha 255, 200, 150, 100 and 50, so
            // Parameters needs at least five entries. Their pens use alpha 0 and draw nothing
            // visible.
            this.marketDepthModel.Parameters[0].Color = Color.FromArgb(255, (Application.Instance.Themes.SelectedTheme.AccentColor));
            this.marketDepthModel.Parameters[0].ColorFont = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.Parameters[0].pen = new Pen(Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.AccentColor));

            this.marketDepthModel.Parameters[1].Color = Color.FromArgb(200, (Application.Instance.Themes.SelectedTheme.AccentColor));
            this.marketDepthModel.Parameters[1].ColorFont = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.Parameters[1].pen = new Pen(Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.AccentColor));

            this.marketDepthModel.Parameters[2].Color = Color.FromArgb(150, (Application.Instance.Themes.SelectedTheme.AccentColor));
            this.marketDepthModel.Parameters[2].ColorFont = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.Parameters[2].pen = new Pen(Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.AccentColor));

            this.marketDepthModel.Parameters[3].Color = Color.FromArgb(100, (Application.Instance.Themes.SelectedTheme.AccentColor));
            this.marketDepthModel.Parameters[3].ColorFont = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.Parameters[3].pen = new Pen(Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.AccentColor));

            this.marketDepthModel.Parameters[4].Color = Color.FromArgb(50, (Application.Instance.Themes.SelectedTheme.AccentColor));
            this.marketDepthModel.Parameters[4].ColorFont = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.Parameters[4].pen = new Pen(Color.FromArgb(0, Application.Instance.Themes.SelectedTheme.AccentColor));

            // Both volume-based and step-to-max highlighting put the theme's sell colour behind
            // ask rows and its buy colour behind bid rows, with primary text colour on both.
            this.marketDepthModel.MostSaturatedAskForeColorRelativeToVolume = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.MostSaturatedAskBackColorRelativeToVolume = Application.Instance.Themes.SelectedTheme.SellColor;
            this.marketDepthModel.MostSaturatedBidForeColorRelativeToVolume = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.MostSaturatedBidBackColorRelativeToVolume = Application.Instance.Themes.SelectedTheme.BuyColor;

            this.marketDepthModel.MostSaturatedAskForeColorStepToMax = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.MostSaturatedAskBackColorStepToMax = Application.Instance.Themes.SelectedTheme.SellColor;
            this.marketDepthModel.MostSaturatedBidForeColorStepToMax = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            this.marketDepthModel.MostSaturatedBidBackColorStepToMax = Application.Instance.Themes.SelectedTheme.BuyColor;

            // Rows without highlighting, and the separator pen, use the theme's secondary back
            // colour.
            this.marketDepthModel.RowDefaultColor = Application.Instance.Themes.SelectedTheme.SecondaryBackColor;
            this.marketDepthModel.RowFontDefaultColor = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;

            this.marketDepthModel.SeparatorDefaultPen = new Pen(Application.Instance.Themes.SelectedTheme.SecondaryBackColor);
        }
    }
}
