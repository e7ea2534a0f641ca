// Stand-in for the trading platform's API: the style of a kind of trading tool on the chart (orders, positions, their
// brackets): its name (the prefix of its settings' names), shown or not, and its settings: the visibility switch first,
// in the general group, the style's other settings shown while it is on.
using System.Collections.Generic;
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
        }

        public string UniqueId { get; }

        public bool Visible { get; set; } = true;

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
    }
}
