/*
 * Shows a filter dropdown of notification categories and records which categories are checked.
 * Each populate rebuilds the menu from the notifications manager: the default category comes
 * first, then the custom ones. Each item's checked state is read from FilteredCategoryNames, so
 * SetCategories must run before populate if saved checks are to appear. Check changes and clearing
 * write back into that set, and UpdateFilterStatus writes a checked-count summary into the
 * button's value element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace NotificationCenterPlugin
{
    internal sealed class NotificationFilterButtonViewController : FilterButtonViewController
    {
        /// <summary>
        /// Holds category Ids, not names, taken from each item's Tag. A null entry stands for the
        /// default category, which HashSet&lt;string&gt; permits.
        /// </summary>
        private readonly HashSet<string> FilteredCategoryNames;

        public IEnumerable<string> FilteredCategories => FilteredCategoryNames;

        public NotificationFilterButtonViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
        {
            FilteredCategoryNames = [];
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            var items = NotificationCenterPlugin.NotificationsManager.CustomCategories.Select(c => new TableStringFilterMenuItem
            {
                Key = c.Name,
                Tag = c.Id,
                IsChecked = FilteredCategoryNames.Contains(c.Id),
            }).ToList();
            // The default category goes first with a null Tag, so checking it adds null to the set
            // rather than an Id.
            items.Insert(0, new TableStringFilterMenuItem { Key = NotificationCenterPlugin.NotificationsManager.DefaultCategory.Name, Tag = null, IsChecked = FilteredCategoryNames.Contains(null), });
            // The button is enabled only when at least one custom category exists besides the
            // default item.
            Enabled = items.Count > 1;
            filterMenu.Items = items;
            filterMenu.ColumnName = loc.key(a.j.쒍());
            UpdateFilterStatus();
        }

        public override void UpdateFilterStatus()
        {
            var count = filterMenu.Items.Count;
            var countChacked = filterMenu.Items.Where(x => x.IsChecked).Count();
            string statusValue;
            // All checked and none checked both mean nothing is filtered out, so they share one
            // status text. Otherwise the counts fill the format, for example "2" and "5" when 2 of
            // 5 items are checked.
            if (countChacked == count || countChacked == 0)
            {
                statusValue = loc._(a.j.쑽(), null, a.j.쓈());
            }
            else
            {
                statusValue = string.Format(loc._(a.j.쓛(), null, a.j.쓈()), countChacked.ToString(), count.ToString());
            }
            BindedObject.UpdateHtml(ValueId, HtmlAction.SetHtml, statusValue);
        }

        internal void SetCategories(IEnumerable<string> categories)
        {
            // A null argument is ignored. Otherwise ids are added to whatever the set already
            // holds, so this never removes an entry.
            if (categories == null)
            {
                return;
            }
            foreach (var category in categories)
            {
                FilteredCategoryNames.Add(category);
            }
        }

        protected override void OnItemCheckedChanged(TableStringFilterMenuItem menuItem)
        {
            // The default item's Tag is null, so toggling it adds or removes the null entry.
            var name = menuItem.Tag as string;
            if (menuItem.IsChecked)
            {
                FilteredCategoryNames.Add(name);
            }
            else
            {
                FilteredCategoryNames.Remove(name);
            }
            // The set is updated before the base handling runs.
            base.OnItemCheckedChanged(menuItem);
        }

        protected override void OnClearFilter()
        {
            base.OnClearFilter();
            FilteredCategoryNames.Clear();
            // The set is emptied first, then the visible items are unchecked to match it, and only
            // then is filtration change signalled.
            filterMenu.Items.ForEach(item => item.IsChecked = false);
            OnFiltrationChanged();
        }
    }
}
