// Stand-in for the trading platform's API: the style of a kind of trading tool on the chart (orders, positions, their
// brackets): its name (the prefix of its settings' names), shown or not, and its settings: the visibility switch first,
// in the general group, the style's other settings shown while it is on.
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
            this.UniqueId = name;
            this.visibilityRelation = new SettingItemRelationVisibility(this.VisibleSettingName, true);
            this.OnThemeChanged();
        }

        public string UniqueId { get; }

        public bool Visible { get; set; } = true;

        /// <summary>How far in from the window's side the plates sit, in percent of its width.</summary>
        public double OffsetPercentage { get; set; }

        public ChartTradingToolsRendererPnlType PnLType { get; set; }

        public ColorResource BuyPlateStyle { get; } = new ColorResource();

        public ColorResource SellPlateStyle { get; } = new ColorResource();

        public ColorResource BuyPlateTextStyle { get; } = new ColorResource();

        public ColorResource SellPlateTextStyle { get; } = new ColorResource();

        public virtual string LocalizedVisibleSettingText => this.UniqueId;

        /// <summary>The visibility switch's name, as the styles look it up (the id, then the getter's text).</summary>
        private string VisibleSettingName => this.UniqueId + g.pe.쓠쒅();

        public virtual IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemBooleanSwitcher(this.VisibleSettingName, this.Visible)
                {
                    Text = this.LocalizedVisibleSettingText,
                    SeparatorGroup = this.generalSeparatorGroup
                }
            };
            set
            {
                if (value.GetItemByName(this.VisibleSettingName) is SettingItem item)
                    this.Visible = (bool)item.Value;
            }
        }
    
        /// <summary>Takes the selected theme's colours: buy and sell plates, text on them.</summary>
        public virtual void OnThemeChanged()
        {
            var theme = Plugins.Application.Instance.Themes.SelectedTheme;
            this.BuyPlateStyle.Color = theme.BuyColor;
            this.SellPlateStyle.Color = theme.SellColor;
            this.BuyPlateTextStyle.Color = theme.SecondaryBackColor;
            this.SellPlateTextStyle.Color = theme.SecondaryBackColor;
            this.OnPlateThemeChanged(theme);
        }
    }
}
