/*
 * Builds the panel's context menus from a shared list of exchange times and turns menu clicks into
 * events. Exchanges are grouped by group name into submenus, each headed by an All toggle and a
 * separator, then one checkable item per exchange. Every child's Tag points back to its submenu so
 * click handlers can reach its siblings. Clicking All pushes its state onto the whole submenu,
 * clicking an exchange recomputes All, and the optional Move and Hide entries carry an
 * ExchangeTimeId. UpdateLocalization must run before menus are built, because item texts and the
 * All lookup both use its labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesPanel
{
    internal sealed class ExchangeTimesMenuHelper
    {
        /// <summary>
        /// The caller's list reference is kept, so each CreateContextMenu call reflects the list's
        /// contents at that moment.
        /// </summary>
        private readonly List<ExchangeTime> exchangeTimes;

        /// <summary>
        /// Raised after the group's All item has been brought in line with its exchange items.
        /// </summary>
        internal event Action<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem> ItemCheckedChanged;

        /// <summary>
        /// Raised with the submenu after every item in it has taken the All item's state.
        /// </summary>
        internal event Action<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem> GroupCheckedChanged;

        /// <summary>
        /// Hide and Move pass on the group and name stored in the clicked entry's Tag; entries with
        /// any other Tag raise nothing.
        /// </summary>
        internal event Action<ExchangeTimeId> HideRequested;

        internal event Action<ExchangeTimeId> MoveRequested;

        public string AllMenuItemName { get; private set; }

        public string HideMenuItemName { get; private set; }

        public string MoveMenuItemName { get; private set; }

        public ExchangeTimesMenuHelper()
        {
        }

        public ExchangeTimesMenuHelper(List<ExchangeTime> exchangeTimes)
        {
            this.exchangeTimes = exchangeTimes;
        }

        private void OnHideClick(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem)
        {
            if (menuItem.Tag is ExchangeTimeId exchangeTimeId)
                HideRequested?.Invoke(exchangeTimeId);
        }

        private void OnMoveClick(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem)
        {
            if (menuItem.Tag is ExchangeTimeId exchangeTimeId)
                MoveRequested?.Invoke(exchangeTimeId);
        }

        private void OnAllClick(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem)
        {
            // The All item's Tag is its submenu, and the loop walks every item in it, the All item
            // and separator included.
            foreach (var nativeMenuItem in ((TradingPlatform.PresentationLayer.Plugins.NativeMenuItem)menuItem.Tag).Items)
                nativeMenuItem.Checked = menuItem.Checked;

            GroupCheckedChanged?.Invoke((TradingPlatform.PresentationLayer.Plugins.NativeMenuItem)menuItem.Tag);
        }

        private void OnItemClick(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem)
        {
            TradingPlatform.PresentationLayer.Plugins.NativeMenuItem groupMenuItem = menuItem.Tag as TradingPlatform.PresentationLayer.Plugins.NativeMenuItem;
            // The All item is found by text, so its label must still equal AllMenuItemName.
            TradingPlatform.PresentationLayer.Plugins.NativeMenuItem item = groupMenuItem.Items.Find(new Predicate<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>(IsAllMenuItem));

            if (item != null)
            {
                // All and the separator sit first in the submenu, so skipping them leaves only the
                // exchange items.
                IEnumerable<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem> menuItems = groupMenuItem.Items.SkipWhile(new Func<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem, bool>(IsAllMenuItemOrSeparator));

                // For example, with three exchanges of which two are checked, All becomes
                // unchecked; once the third is checked it becomes checked.
                item.Checked = menuItems.All(_ => _.Checked);
            }

            ItemCheckedChanged?.Invoke(menuItem);
        }

        internal TradingPlatform.PresentationLayer.Plugins.NativeContextMenu CreateContextMenu()
        {
            // GroupBy keeps groups in the order their first exchange appears in the list.
            IEnumerable<IGrouping<string, ExchangeTime>> source = exchangeTimes.GroupBy(_ => _.Info.Group);

            var groupItems = new List<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>();

            foreach (var grouping in source)
            {
                // The submenu's Tag is the group key, while its children's Tags are the submenu
                // itself.
                TradingPlatform.PresentationLayer.Plugins.NativeMenuItem groupItem = new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem()
                {
                    Text = loc._(grouping.Key, null, a.k.쒄()),
                    Items = new List<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>(),
                    Tag = grouping.Key
                };

                var childItems = new List<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>()
                {
                    new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem()
                    {
                        // All starts checked only when every exchange in the group is checked.
                        Text = AllMenuItemName,
                        IsCheckable = true,
                        Checked = grouping.All(_ => _.IsChecked),
                        Tag = groupItem,
                        Action = OnAllClick,
                        ClickType = TradingPlatform.PresentationLayer.Plugins.NativeMenuClickType.Underlying
                    },
                    (TradingPlatform.PresentationLayer.Plugins.NativeMenuItem)new TradingPlatform.PresentationLayer.Plugins.NativeMenuSeparator()
                };

                // Exchange items carry only their name as text and the submenu as Tag, not an
                // ExchangeTimeId.
                foreach (var exchangeTime in grouping)
                {
                    childItems.Add(new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem()
                    {
                        Text = exchangeTime.Info.Name,
                        Action = OnItemClick,
                        IsCheckable = true,
                        Checked = exchangeTime.IsChecked,
                        Tag = groupItem,
                        ClickType = TradingPlatform.PresentationLayer.Plugins.NativeMenuClickType.Underlying
                    });
                }

                // This replaces the empty list given in the initializer, which had to exist before
                // the children could refer to groupItem.
                groupItem.Items = childItems;

                groupItems.Add(groupItem);
            }

            // The menu starts empty and takes the group list as Items, which the overload below
            // extends in place.
            return new TradingPlatform.PresentationLayer.Plugins.NativeContextMenu(Array.Empty<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>())
            {
                Items = groupItems
            };
        }

        internal TradingPlatform.PresentationLayer.Plugins.NativeContextMenu CreateContextMenu(string group, string name)
        {
            var nativeContextMenu = CreateContextMenu();

            ExchangeTimeId exchangeTimeId = new ExchangeTimeId()
            {
                Group = group,
                Name = name
            };

            // Move, Hide and a separator are put at index 0 so they appear above all the group
            // submenus, and both actions share one id.
            nativeContextMenu.Items.InsertRange(0, (IEnumerable<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>)new List<TradingPlatform.PresentationLayer.Plugins.NativeMenuItem>()
            {
                new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem()
                {
                    Text = MoveMenuItemName,
                    Action = OnMoveClick,
                    Tag = exchangeTimeId
                },
                new TradingPlatform.PresentationLayer.Plugins.NativeMenuItem()
                {
                    Text = HideMenuItemName,
                    Action = OnHideClick,
                    Tag = exchangeTimeId
                },
                (TradingPlatform.PresentationLayer.Plugins.NativeMenuItem)new TradingPlatform.PresentationLayer.Plugins.NativeMenuSeparator()
                {
                    Text = a.k.쒓()
                }
            });

            return nativeContextMenu;
        }

        public void UpdateLocalization()
        {
            // Menus built earlier keep their old labels, so build menus again after calling this.
            AllMenuItemName = loc._(a.k.쒦(), null, a.k.쒄());
            HideMenuItemName = loc._(a.k.쓧(), null, a.k.쒄());
            MoveMenuItemName = loc._(a.k.쓗(), null, a.k.쒄());
        }

        /// <summary>
        /// Matching is by text, so the first item whose text equals the All label is taken.
        /// </summary>
        private bool IsAllMenuItem(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem) => menuItem.Text == AllMenuItemName;

        /// <summary>
        /// Used with SkipWhile, so only the leading All and separator items are skipped; later
        /// items are kept even if they match.
        /// </summary>
        private bool IsAllMenuItemOrSeparator(TradingPlatform.PresentationLayer.Plugins.NativeMenuItem menuItem) => menuItem.Text == AllMenuItemName || menuItem is TradingPlatform.PresentationLayer.Plugins.NativeMenuSeparator;
    }
}
