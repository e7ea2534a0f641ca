// Stand-in for the trading platform's API: a setting that picks one of its items; its value is the picked SelectItem.
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSelectorLocalized : SettingItemSelector
    {
        public SettingItemSelectorLocalized(string name, object value, IList<SelectItem> items, int sortIndex = 0) : base(name, sortIndex)
        {
            this.Items = items;
            this.Value = value;
        }

        public new IList<SelectItem> Items { get; set; }

        /// <summary>Takes a SelectItem or one item's value; keeps the matching item (the first item when it is given none).</summary>
        public override object Value
        {
            get => base.Value;
            set => base.Value = value is SelectItem || this.Items == null ? value : this.Items.FirstOrDefault(i => object.Equals(i.Value, value)) ?? value ?? this.Items.FirstOrDefault();
        }
    }
}
