/*
 * Keeps named menu entries keyed by unique id and offers them two ways: as checkable native menu
 * items and as a settings group of boolean toggles. Both read visibility through each entry's
 * GetVisibleState callback. A menu click or a settings assignment writes back through
 * SetVisibility. SetSettings is only a method form of the Settings setter.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ControlCenter
{
    class MenuBar : ICustomizable
    {
        private Dictionary<string, MenuState> items;
        public Dictionary<string, MenuState> Items { get => items; set => items = value; }

        public MenuBar()
        {
            Items = new Dictionary<string, MenuState>();
        }

        /// <summary>
        /// Null items and ids already present are ignored, so the first entry added under an id is
        /// kept.
        /// </summary>
        internal void Add(MenuState item)
        {
            if (item == null)
                return;

            if (Items.ContainsKey(item.Id))
                return;

            Items[item.Id] = item;
        }

        public List<NativeMenuItem> GetMenu()
        {
            List<NativeMenuItem> menu = new List<NativeMenuItem>();
            // Items keep insertion order only as far as Dictionary enumeration does.
            foreach (var item in Items)
                menu.Add(new NativeMenuItem
                {
                    Text = loc._(item.Value.Name, null, a.n.쓗()),
                    IsCheckable = true,
                    Checked = item.Value.GetVisibleState?.Invoke() ?? false,
                    Tag = item.Value,
                    Action = OnMenuAction,
                    ClickType = NativeMenuClickType.LeftButtonUp
                });
            return menu;
        }

        private void OnMenuAction(NativeMenuItem obj)
        {
            var menuState = obj.Tag as MenuState;
            if (menuState != null)
            {
                // Passes the item's Checked value to the entry's SetVisibility callback, if it has
                // one.
                menuState.SetVisibility?.Invoke(obj.Checked);
            }
        }

        public IList<SettingItem> Settings
        {
            get
            {
                var menu = new List<SettingItem>();
                var toggles = new List<SettingItem>();
                foreach (var item in Items)
                {
                    // Only entries with a GetVisibleState callback become toggles, each named by
                    // its dictionary key so the setter can map it back.
                    if (item.Value.GetVisibleState != null)
                        toggles.Add(new SettingItemBoolean(item.Key, item.Value.GetVisibleState.Invoke())
                        {
                            Text = loc._(item.Value.Name, null, a.n.쓗())
                        });
                }
                menu.Add(new SettingItemBooleanLocalized(a.n.쒷(), toggles)
                {
                    SeparatorGroup = new SettingItemSeparatorGroup(loc._(a.n.쓝(), null, a.n.쓗()))
                });
                return menu;
            }
            // Expects the same group name the getter produces. Toggles with unknown keys are
            // skipped, and each value is cast to bool.
            set
            {
                if (value == null)
                    return;

                var menuBar = value.GetItemByName(a.n.쒷()) as SettingItemBooleanLocalized;
                if (menuBar != null)
                {
                    var menuItems = menuBar.Value as List<SettingItem>;
                    if (menuItems != null)
                    {
                        foreach (var item in menuItems)
                        {
                            if (Items.ContainsKey(item.Name))
                                Items[item.Name].SetVisibility?.Invoke((bool)item.Value);
                        }
                    }
                }
            }
        }

        internal void SetSettings(IList<SettingItem> s)
        {
            Settings = s;
        }
    }
}
