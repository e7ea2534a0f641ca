// Stand-in for the trading platform's API: the style of a kind of trading tool on the chart (orders, positions, their
// brackets): shown or not, its plates' and lines' colours, where its plates sit, its P&L type, and its settings (the
// visibility switch first, the others shown while it is on).
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TradingToolBaseStyle
    {
        protected readonly SettingItemSeparatorGroup generalSeparatorGroup = new SettingItemSeparatorGroup();
        protected readonly SettingItemRelationVisibility visibilityRelation;

        public TradingToolBaseStyle(string name)
        {
            this.Name = name;
            this.visibilityRelation = new SettingItemRelationVisibility(this.UniqueId + nameof(this.Visible), true);
        }

        public string Name { get; }

        public string UniqueId => this.Name;

        public bool Visible { get; set; } = true;

        public double OffsetPercentage { get; set; }

        public ChartTradingToolsRendererPnlType PnLType { get; set; }

        public TradingToolBaseStyleElementVisibility SlTPVisibility { get; set; }

        public bool ShowPriceLabel { get; set; } = true;

        public ColorResource BuyPlateStyle { get; } = new ColorResource { Color = Color.DodgerBlue };

        public ColorResource SellPlateStyle { get; } = new ColorResource { Color = Color.Crimson };

        public ColorResource BuyPlateTextStyle { get; } = new ColorResource { Color = Color.White };

        public ColorResource SellPlateTextStyle { get; } = new ColorResource { Color = Color.White };

        public Pen LinePen { get; } = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash };

        public virtual string LocalizedVisibleSettingText => this.Name;

        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBooleanSwitcher(this.UniqueId + nameof(this.Visible), this.Visible)
                {
                    Text = this.LocalizedVisibleSettingText,
                    SeparatorGroup = this.generalSeparatorGroup
                }
            };
            set
            {
                if (value.GetItemByName(this.UniqueId + nameof(this.Visible)) is SettingItem item)
                    this.Visible = (bool)item.Value;
            }
        }

        public virtual void OnThemeChanged()
        {
        }
    }
}
