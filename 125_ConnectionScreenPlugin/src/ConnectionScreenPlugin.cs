/*
 * Shows a connection-selection screen as two sets of collapsible group menus: one built from every
 * visible connection grouped by group name, and one for the groups held in the shared
 * RecentConnectionsCache. A group name is kept in at most one of the two dictionaries, because a
 * cached group evicts its plain copy and the plain list skips names that are already cached. Cache
 * events drive AddCachedGroup, UpdateCachedGroup and RemoveCachedGroup, while Populate and the
 * search box rebuild the plain list through UpdateGroups. SelectConnection keeps the highlight in
 * step across both sets, and Enter connects the selected entry. callback tears all menus down; it
 * runs before each repopulation, on window close and on dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using StringTables;

namespace ConnectionScreenPlugin
{
    public class ConnectionScreenPlugin : Plugin
    {
        public static PluginInfo GetInfo()
        {
            // The cache is started when the plugin info is requested, before any window exists;
            // each window holds it as well, so closing one window does not end it.
            RecentConnectionsCache.Instance.Initialize();
            return new PluginInfo
            {
                Name = StringTable.PluginName(),
                Title = StringTable.PluginTitle(),
                HelpURL = StringTable.HelpUrl(),
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    CachingBehavior = CachingBehavior.Daily,
                    HeaderVisible = true,
                },
            };
        }

        public override Size DefaultSize
        {
            get
            {
                return new Size(576, 488);
            }
        }

        #region Plugin settings

        public static IList<SettingItem> GeneralSettings
        {
            get
            {
                var settings = new List<SettingItem>();
                // The group wraps the cache's own settings list, so the plugin exposes the
                // settings of the shared cache rather than keeping a copy of its own.
                settings.Add(new SettingItemGroup(StringTable.GeneralSettingsGroupName(), RecentConnectionsCache.Instance.Settings, 0)
                {
                    VisibilityMode = VisibilityMode.Auto,
                });
                return settings;
            }
            set
            {
                // If the incoming list has no group under this name, or its value is not a setting
                // list, the cache settings stay unchanged.
                var generalSettings = value.GetItemByName(StringTable.GeneralSettingsGroupName())?.Value as IList<SettingItem>;
                if (generalSettings != null)
                {
                    RecentConnectionsCache.Instance.Settings = generalSettings;
                }
            }
        }

        #endregion

        /// <summary>
        /// Menus of the plain list, keyed by group name and rebuilt as a whole by UpdateGroups.
        /// </summary>
        private readonly Dictionary<string, ConnectionMenu> baseList;
        /// <summary>
        /// Menus for the groups held in the cache, keyed by group name; a key here keeps the same
        /// group out of baseList.
        /// </summary>
        private readonly Dictionary<string, GroupConnectionMenu> extendedList;
        private ConnectionScreenViewController listView;
        private TextBoxViewController searchTextBox;
        private LabelViewController emptyListLabel;
        /// <summary>
        /// Taken from the Populate parameters and handed to every menu built afterwards; it is null
        /// if the caller supplied none.
        /// </summary>
        private Action buildConnectionWindow;

        /// <summary>
        /// Set by non-empty search text and cleared once the delayed rebuild in OnAsyncTimer has
        /// run.
        /// </summary>
        private bool updateServersOnSearch;
        /// <summary>
        /// Counts async timer ticks while a search rebuild is pending; the rebuild runs when a tick
        /// finds the count at 1.
        /// </summary>
        private int updateServersIn;

        public ConnectionScreenPlugin()
        {
            baseList = new Dictionary<string, ConnectionMenu>();
            extendedList = new Dictionary<string, GroupConnectionMenu>();
        }

        public override void Initialize()
        {
            base.Initialize();

            emptyListLabel = new LabelViewController(Window.Browser, StringTable.EmptyListLabelId());
            emptyListLabel.Initialize();

            listView = new ConnectionScreenViewController(Window.Browser);
            listView.Initialize();

            searchTextBox = new TextBoxViewController(Window.Browser, StringTable.SearchTextBoxId(), true);
            searchTextBox.Initialize();
            searchTextBox.OnTextChanged += OnSearchTextChanged;

            RecentConnectionsCache.Instance.Hold();
            RecentConnectionsCache.Instance.AllowUpdateTimePosition = true;
            // The three handlers are removed again in Dispose, so the cache does not call into
            // menus after this plugin is gone.
            RecentConnectionsCache.Instance.AddGroupAddedHandler(AddCachedGroup);
            RecentConnectionsCache.Instance.AddGroupUpdatedHandler(UpdateCachedGroup);
            RecentConnectionsCache.Instance.AddGroupRemovedHandler(RemoveCachedGroup);
        }

        public override void Populate(PluginParameters args = null)
        {
            // Drops the menus left from any earlier Populate so the rebuild below does not produce
            // duplicate groups or markup.
            callback();
            base.Populate(args);
            listView?.Populate();
            searchTextBox?.Populate();

            var _param = args?.GetParam(StringTable.ConnectionInfoParam()) as ConnectionInfo;
            buildConnectionWindow = args?.GetParam(StringTable.BuildConnectionWindowParam()) as Action;

            // The plain list is built before the cached groups are added, so that AddCachedGroup
            // can evict the plain copy of each cached group.
            UpdateGroups(searchTextBox?.Text);
            foreach (var item in RecentConnectionsCache.Instance.Cache)
            {
                AddCachedGroup(item);
            }
            // The selection falls back in order: the connection passed in the parameters, then the
            // first visible connection, then the first connection of any kind; the chosen item is
            // scrolled into view.
            SelectConnection(_param ?? GetVisibleConnections().FirstOrDefault() ?? Core.Instance.Connections.ConnectionsInfo.FirstOrDefault(), true);

            UpdateEmptyListLabel();
        }

        public override void OnKeyDown(NativeKeyEventArgs ev)
        {
            // Enter is consumed here and is not passed on to the base handler.
            if (ev.Key == NativeKey.Enter)
            {
                listView.Connect();
                return;
            }

            base.OnKeyDown(ev);
        }

        protected override void OnWindowClose()
        {
            callback();
            // Clearing the selection means the next Populate starts without an old highlight.
            listView.ConnectionInfo = null;
            base.OnWindowClose();
        }

        public override void Localize()
        {
            base.Localize();
            emptyListLabel.Text = loc._(StringTable.EmptyListText(), null, StringTable.LocalizationHeader());
            listView?.Localize();
        }

        public override void Dispose()
        {
            // Handlers are removed before the menus are disposed, so cache events arriving during
            // teardown cannot rebuild menus on a closing window.
            RecentConnectionsCache.Instance.RemoveGroupAddedHandler(AddCachedGroup);
            RecentConnectionsCache.Instance.RemoveGroupUpdatedHandler(UpdateCachedGroup);
            RecentConnectionsCache.Instance.RemoveGroupRemovedHandler(RemoveCachedGroup);
            callback();
            listView.Dispose();

            if (searchTextBox != null)
            {
                searchTextBox.OnTextChanged -= OnSearchTextChanged;
                searchTextBox.Dispose();
            }

            // Balances the Hold call made in Initialize.
            RecentConnectionsCache.Instance.Release();
            base.Dispose();
        }

        /// <summary>
        /// Disposes every menu in both dictionaries, clears the search text and empties the groups
        /// container markup; cached menus are also removed from the view.
        /// </summary>
        private void callback()
        {
            foreach (var item in baseList)
                item.Value.Dispose();
            baseList.Clear();

            foreach (var item in extendedList)
            {
                item.Value.RemoveFromView();
                item.Value.Dispose();
            }
            extendedList.Clear();

            if (searchTextBox != null)
                searchTextBox.Text = string.Empty;
            Window.Browser.UpdateHtml(StringTable.GroupsContainerId(), HtmlAction.InnerHtml, string.Empty);
        }

        public override void OnAsyncTimer()
        {
            base.OnAsyncTimer();

            // Debounce: after the first non-empty text change, the first tick raises the count
            // from 0 to 1 and the second tick rebuilds using whatever text is current at that
            // moment. Later edits inside the wait do not reset the count.
            if (updateServersOnSearch)
            {
                if (updateServersIn == 1)
                {
                    UpdateGroups(searchTextBox.Text);

                    updateServersOnSearch = false;
                    updateServersIn = 0;
                    return;
                }

                updateServersIn++;
            }
        }

        private void OnSearchTextChanged()
        {
            // Clearing the search restores the full list at once instead of waiting for the timer.
            if (string.IsNullOrEmpty(searchTextBox.Text))
            {
                UpdateGroups(searchTextBox.Text);
                return;
            }

            updateServersOnSearch = true;
        }

        private void AddCachedGroup(string groupName)
        {
            // A null name or a group that is already shown in the cached section is ignored, so
            // repeated events do not stack menus.
            if (groupName == null || extendedList.ContainsKey(groupName))
                return;

            // Unlike the plain list, these items are not filtered by branding, and they are sorted
            // by connection name.
            var items = Core.Instance.Connections.ConnectionsInfo
                .Where(x => x.Group.Equals(groupName))
                .OrderBy(x => x.Name)
                .ToList();

            var list = new GroupConnectionMenu(
                Window.Browser,
                items,
                server => SelectConnection(server, false),
                buildConnectionWindow);
            list.OptionSelected += OnGroupRemoveRequested;
            list.Initialize();
            list.Populate();

            // Removes the plain menu of the same group so that the connection is shown only in the
            // cached section.
            RemoveGroup(groupName);
            extendedList.Add(groupName, list);

            UpdateEmptyListLabel();

            // Reapplies the current selection so that an item in the new menu gets highlighted if
            // it holds the selected connection.
            if (listView.ConnectionInfo != null)
                SelectConnection(listView.ConnectionInfo, false);
        }

        private void UpdateCachedGroup(string groupName)
        {
            // update is false, so the plain list is not rebuilt and the group does not flash back
            // into it before AddCachedGroup adds it again.
            RemoveCachedGroupView(groupName, false);
            AddCachedGroup(groupName);
        }

        private void RemoveCachedGroup(string groupName)
        {
            RemoveCachedGroupView(groupName, true);
        }

        /// <summary>
        /// Only the cache entry is removed here; the menu itself is torn down in
        /// RemoveCachedGroupView.
        /// </summary>
        private void OnGroupRemoveRequested(string groupName, GroupConnectionMenu group)
        {
            RecentConnectionsCache.Instance.RemoveGroup(groupName);
        }

        /// <summary>
        /// Because a group name sits in only one dictionary, at most one of the two lookups finds
        /// an item. Both lookups run anyway, so the old highlight is cleared wherever it is.
        /// Passing null deselects everything.
        /// </summary>
        private void SelectConnection(ConnectionInfo connectionInfo, bool scrollIntoView = false)
        {
            // unselected prev item
            var prevListItem = FindGroupItem(listView.ConnectionInfo);
            if (prevListItem != null)
            {
                prevListItem.Selected = false;
            }

            var prevGroupItem = FindCachedGroupItem(listView.ConnectionInfo);
            if (prevGroupItem != null)
            {
                prevGroupItem.Selected = false;
            }

            // selected new item
            if (!Equals(connectionInfo, listView.ConnectionInfo))
            {
                listView.ConnectionInfo = connectionInfo;
            }

            // update selected state and scroll into view
            prevListItem = FindGroupItem(listView.ConnectionInfo);
            if (prevListItem != null)
            {
                prevListItem.Selected = true;

                // if group is collapsed - expand it
                if (baseList.TryGetValue(listView.ConnectionInfo.Group, out var g1))
                {
                    // The group's menu is expanded when it is collapsed, unless the item that was
                    // found is that menu itself.
                    if (!ReferenceEquals(g1, prevListItem) &&
                        g1.IsCollapsed)
                    {
                        g1.IsCollapsed = false;
                    }
                }

                // scroll to item
                if (scrollIntoView)
                    prevListItem.ScrollIntoView();
            }

            prevGroupItem = FindCachedGroupItem(listView.ConnectionInfo);
            if (prevGroupItem != null)
            {
                prevGroupItem.Selected = true;

                // if group is collapsed - expand it
                if (extendedList.TryGetValue(listView.ConnectionInfo.Group, out GroupConnectionMenu g2))
                {
                    if (!ReferenceEquals(g2, prevGroupItem) &&
                        g2.IsCollapsed)
                    {
                        g2.IsCollapsed = false;
                    }
                }

                // scroll to item
                if (scrollIntoView)
                    prevGroupItem.ScrollIntoView();
            }
        }

        /// <summary>
        /// With update true, the plain list is rebuilt so the removed group reappears there,
        /// provided it is visible and matches the search.
        /// </summary>
        private void RemoveCachedGroupView(string groupName, bool update = false)
        {
            if (extendedList.TryGetValue(groupName, out GroupConnectionMenu list))
            {
                list.OptionSelected -= OnGroupRemoveRequested;
                list.RemoveFromView();
                list.Dispose();
                extendedList.Remove(groupName);
            }

            // Captured before UpdateGroups, which disposes the plain menus; reselecting afterwards
            // restores the highlight in the new menus.
            var oldSelectedConnectionInfo = listView.ConnectionInfo;
            if (update)
                UpdateGroups(searchTextBox.Text);

            if (oldSelectedConnectionInfo != null)
            {
                SelectConnection(oldSelectedConnectionInfo);
            }

            UpdateEmptyListLabel();
        }

        private void UpdateGroups(string search = null)
        {
            // Remove all alias cache groups
            foreach (var entry in baseList.ToList())
            {
                RemoveGroup(entry.Key);
            }

            // add|update all matching groups
            var groups = GetVisibleConnections().OrderBy(x => x.Group)
                .GroupBy(x => x.Group)
                .ToDictionary(x => x.Key, x => x.OrderBy(p => p.Name).ToList());

            foreach (var groupItem in groups)
            {
                // A group stays in the list as a whole if any of its connection names matches. For
                // example, the search "demo" keeps a group of "Demo A" and "Live B" with both
                // entries shown.
                if (!extendedList.ContainsKey(groupItem.Key) &&
                    (string.IsNullOrEmpty(search) || groupItem.Value.FirstOrDefault(MatchesSearch) != null))
                {
                    var list = new ConnectionMenu(Window.Browser, groupItem.Value.ToList(),
                        OnConnectionSelected, buildConnectionWindow, StringTable.GroupsContainerId());

                    list.Initialize();
                    list.Populate();

                    baseList.Add(groupItem.Key, list);
                }
            }
        }

        private void RemoveGroup(string groupName)
        {
            if (baseList.TryGetValue(groupName, out var list))
            {
                list.Dispose();
                baseList.Remove(groupName);
                list.RemoveFromView();
            }
        }

        /// <summary>
        /// Looks only in the plain list; it returns null for a null connection or for a group
        /// without a plain menu.
        /// </summary>
        private ConnectionMenuItem FindGroupItem(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                return null;

            if (baseList.TryGetValue(connectionInfo.Group, out var list))
            {
                return list.Item(connectionInfo);
            }

            return null;
        }

        /// <summary>
        /// Same lookup as FindGroupItem, but in the cached section.
        /// </summary>
        private ConnectionMenuItem FindCachedGroupItem(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                return null;

            if (extendedList.TryGetValue(connectionInfo.Group, out var list))
            {
                return list.Item(connectionInfo);
            }

            return null;
        }

        private void UpdateEmptyListLabel()
        {
            // The notice is shown while the cache holds no items, and hidden once it holds any.
            emptyListLabel.Visible = !RecentConnectionsCache.Instance.HasItems;
        }

        /// <summary>
        /// Drops connections that branding hides by vendor name, by vendor name plus the vendor
        /// suffix, or by connection name.
        /// </summary>
        private List<ConnectionInfo> GetVisibleConnections()
        {
            var infoItems = Core.Instance.Connections.ConnectionsInfo;
            var result = new List<ConnectionInfo>();

            foreach (var conInfo in infoItems)
            {
                if (Application.Instance.BrandingInformation.IsItemHidden(StringTable.BrandingConnectionsKey(), conInfo.VendorName) ||
                    Application.Instance.BrandingInformation.IsItemHidden(StringTable.BrandingConnectionsKey(), conInfo.VendorName + StringTable.VendorSuffix()) ||
                    Application.Instance.BrandingInformation.IsItemHidden(StringTable.BrandingConnectionsKey(), conInfo.Name))
                {
                    continue;
                }

                result.Add(conInfo);
            }

            return result;
        }

        /// <summary>
        /// Compares against the current search box text as a case-insensitive substring under the
        /// invariant culture.
        /// </summary>
        private bool MatchesSearch(ConnectionInfo connInfo)
        {
            return connInfo.Name.Contains(searchTextBox.Text, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Clicks in the plain list select without scrolling, since the clicked item is already
        /// visible.
        /// </summary>
        private void OnConnectionSelected(ConnectionInfo connInfo)
        {
            SelectConnection(connInfo);
        }
    }
}
