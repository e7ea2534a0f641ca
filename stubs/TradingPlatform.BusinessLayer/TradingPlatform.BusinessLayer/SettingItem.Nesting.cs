// Stand-in for the trading platform's API: a setting item's kind; the item put back inside copies of the groups that
// hold it (so that applying it reaches it where its object keeps it); running an action with the reason of the change.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public virtual SettingItemType Type => this is SettingItemGroup ? SettingItemType.Group : SettingItemType.Value;

        public SettingItem RestoreGroupsNesting()
        {
            SettingItem item = this;
            for (var group = this.Group as SettingItemGroup; group != null; group = group.Group as SettingItemGroup)
                item = new SettingItemGroup(group.Name, new List<SettingItem> { item }) { Text = group.Text, SortIndex = group.SortIndex };
            return item;
        }

        public void InvokeActionWithReason(SettingItemValueChangingReason reason, Action action)
        {
            var previous = this.ValueChangingReason;
            this.ValueChangingReason = reason;
            try
            {
                action();
            }
            finally
            {
                this.ValueChangingReason = previous;
            }
        }
    }
}
