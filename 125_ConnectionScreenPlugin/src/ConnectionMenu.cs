/*
 * Shows one connection group in the connection screen and switches between two modes. In single
 * mode, the menu itself holds the group's only ConnectionInfo. In multiple mode, the menu holds no
 * connection and acts as a collapsible header over child ConnectionMenuItem rows. Child rows are
 * created when the group is populated with several infos, when the add button creates a custom
 * connection, and are dropped again when Core reports a removal. Handlers are attached in
 * OnInitialize and detached in Dispose. GroupConnectionMenu renders into its own container and
 * adds a context menu that raises OptionSelected with the group name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StringTables;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
#pragma warning disable

namespace ConnectionScreenPlugin
{
    internal class ConnectionMenu : ConnectionMenuItem
    {
        private const string SubscriptionsClass = "subs";
        private const string OpenClass = "open";
        private const char NumberSeparator = '#';
        /// <summary>
        /// The caller's list is stored without copying, so Dispose clearing it also empties the
        /// caller's list.
        /// </summary>
        private readonly List<ConnectionInfo> connectionInfos;
        /// <summary>
        /// Empty in single mode; holds one row per connection in multiple mode.
        /// </summary>
        private readonly List<ConnectionMenuItem> items;
        private readonly ButtonViewController collapseButton;
        private readonly ButtonViewController addButton;
        private readonly string containerId;
        private readonly string itemsContainerId;
        protected readonly string group;
        private readonly string vendorName;
        private readonly string customNamePrefix;
        private bool isCollapsed;
        private bool isExcludedFromAllCollection;
        private bool isExcludedBySearching;

        protected override string ContainerId => containerId;

        /// <summary>
        /// The CSS class is present while expanded and removed while collapsed.
        /// </summary>
        public bool IsCollapsed { get => isCollapsed;
            set
            {
                isCollapsed = value;
                if (isCollapsed)
                {
                    RemoveClass(StringTable.쒾());
                }
                else
                {
                    AddClass(StringTable.쒾());
                }
            }
        }

        /// <summary>
        /// True only when the menu has handed its own connection over and has at least one child
        /// row.
        /// </summary>
        internal bool IsMultipleConnectionsMode => ConnectionInfo == null
                           && items.Count > 0;

        /// <summary>
        /// Both exclusion setters recompute Visible, so the menu shows only while neither flag is
        /// set.
        /// </summary>
        public bool IsExcludedFromAllCollection { get => isExcludedFromAllCollection;
            internal set
            {
                isExcludedFromAllCollection = value;
                Visible = !isExcludedFromAllCollection && !IsExcludedBySearching;
            }
        }

        public bool IsExcludedBySearching { get => isExcludedBySearching;
            internal set
            {
                isExcludedBySearching = value;
                Visible = !IsExcludedFromAllCollection && !IsExcludedBySearching;
            }
        }

        /// <summary>
        /// The list must contain at least one info, because First throws on an empty list. Group,
        /// vendor and the custom-name prefix all come from that first entry.
        /// </summary>
        public ConnectionMenu(
            IHtmlBindable bindable,
            List<ConnectionInfo> connectionInfos,
            Action<ConnectionInfo> connectionInfoRemovedAction,
            Action renameAction,
            string cssClass = null)
            : base(bindable, null, StringTable.쒃(), cssClass, connectionInfoRemovedAction, renameAction)
        {
            containerId = ElementId + StringTable.쓅();
            itemsContainerId = ElementId + StringTable.쓬();
            this.connectionInfos = connectionInfos;
            collapseButton = new ButtonViewController(BindedObject, ElementId + StringTable.쒰());
            addButton = new ButtonViewController(BindedObject, ElementId + StringTable.쓁());
            items = new List<ConnectionMenuItem>();
            var firstConnectionInfo = connectionInfos.First();
            group = firstConnectionInfo.Group;
            vendorName = firstConnectionInfo.VendorName;
            customNamePrefix = $"{group}{StringTable.쓙()}{NumberSeparator}";
        }

        /// <summary>
        /// Checks the menu itself before the children and matches with Equals. In single mode this
        /// returns the menu; a null argument returns null.
        /// </summary>
        public ConnectionMenuItem Item(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                return null;
            }

            List<ConnectionMenuItem> allItems = new List<ConnectionMenuItem>(items);
            allItems.Insert(0, this);
            foreach (ConnectionMenuItem item in allItems)
            {
                if (connectionInfo.Equals(item.ConnectionInfo))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a snapshot, so callers cannot change the internal list through it.
        /// </summary>
        public ConnectionInfo[] GetConnectionInfos() =>
            connectionInfos.ToArray() ?? Array.Empty<ConnectionInfo>();

        /// <summary>
        /// Subscribes to the global removal event; Dispose detaches it again.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            collapseButton.Initialize();
            collapseButton.Click += OnCollapseButtonClick;
            addButton.Initialize();
            addButton.Click += OnAddButtonClick;
            Core.Instance.Connections.ConnectionInfoRemoved += OnConnectionInfoRemoved;
        }

        /// <summary>
        /// With more than one info, each gets a child row; with exactly one, the menu holds it
        /// itself. The menu always starts collapsed, and the add button shows if any info allows
        /// custom connections.
        /// </summary>
        protected override void OnPopulate()
        {
            if (connectionInfos.Count > 1)
            {
                foreach (ConnectionInfo connectionInfo in connectionInfos)
                {
                    AddItem(connectionInfo);
                }
            }
            else
            {
                ConnectionInfo = connectionInfos.FirstOrDefault();
            }

            base.OnPopulate();
            IsCollapsed = true;
            collapseButton.Populate();
            addButton.Populate();
            addButton.Visible = connectionInfos.Any(c => c.AllowCreateCustomConnections);

            UpdateSingleConnectionMode();
        }

        /// <summary>
        /// An excluded menu is forced hidden and returns before the base update and context-menu
        /// refresh run.
        /// </summary>
        protected override void UpdateVisibility()
        {
            if (Visible)
            {
                if (IsExcludedFromAllCollection || IsExcludedBySearching)
                {
                    Visible = false;
                    return;
                }
            }

            base.UpdateVisibility();
            UpdateContextMenu();
        }

        /// <summary>
        /// Unsubscribes first so no removal callback reaches children that are being disposed.
        /// </summary>
        public override void Dispose()
        {
            Core.Instance.Connections.ConnectionInfoRemoved -= OnConnectionInfoRemoved;
            foreach (ConnectionMenuItem item in items)
            {
                item.Dispose();
            }

            items.Clear();
            connectionInfos.Clear();
            base.Dispose();
        }

        #region  

        /// <summary>
        /// Two specific group values get a suffix appended; every other group is shown as is.
        /// </summary>
        protected override void UpdateName()
        {
            if (group == StringTable.쓗())
            {
                Name = group + StringTable.쒷();
                return;
            }

            if (group == StringTable.쓝())
            {
                Name = group + StringTable.쒷();
                return;
            }

            Name = group;
        }

        /// <summary>
        /// In multiple mode the header has no connection to act on, so a click only toggles
        /// collapse.
        /// </summary>
        protected override void OnItemClick(string elementId, object args)
        {
            if (IsMultipleConnectionsMode)
            {
                IsCollapsed = !IsCollapsed;
                return;
            }

            base.OnItemClick(elementId, args);
        }

        /// <summary>
        /// Left empty so a plain group menu offers no context menu.
        /// </summary>
        protected override void OnContextMenuRequested(string elementId, object args)
        {
        }

        /// <summary>
        /// The CSS class marks multiple mode; the view and context menu are refreshed afterwards to
        /// match.
        /// </summary>
        private void UpdateSingleConnectionMode()
        {
            if (IsMultipleConnectionsMode)
            {
                AddClass(StringTable.쒝());
            }
            else
            {
                RemoveClass(StringTable.쒝());
            }

            base.UpdateView();
            UpdateContextMenu();
        }

        private void OnCollapseButtonClick(object sender, EventArgs e)
        {
            IsCollapsed = !IsCollapsed;
        }

        /// <summary>
        /// When there are no children yet, the menu's own connection is moved into the first child
        /// row and the menu becomes a header. Only then is the new custom connection added, so a
        /// single "A" becomes rows "A" and the new one.
        /// </summary>
        private void OnAddButtonClick(object sender, EventArgs e)
        {
            if (items.Count == 0)
            {
                AddItem(ConnectionInfo);
                ConnectionInfo = null;
                Selected = false;
                UpdateSingleConnectionMode();
            }

            // Registered with Core before the row is added, so it also exists outside this menu.
            var connectionInfo = Core.Instance.Connections.CreateCustomConnectionInfo(GenerateCustomConnectionName(), vendorName, group);
            Core.Instance.Connections.AddConnectionInfo(connectionInfo);
            AddItem(connectionInfo);
            IsCollapsed = false;
            // The new row is last because AddItem appends.
            items.Last().Select();
        }

        /// <summary>
        /// Events for other groups are ignored. If one row remains, it is folded back into the
        /// menu, which returns to single mode and is selected.
        /// </summary>
        private void OnConnectionInfoRemoved(ConnectionInfo connectionInfo)
        {
            if (group != connectionInfo.Group)
            {
                return;
            }

            // Index is -1 when nothing was removed, for example in single mode where Item returns
            // the menu itself.
            int index = RemoveItem(connectionInfo);
            if (items.Count == 1)
            {
                connectionInfo = items.First().ConnectionInfo;
                RemoveItem(connectionInfo);
                ConnectionInfo = connectionInfo;
                UpdateSingleConnectionMode();
                base.Select();
                return;
            }

            if (items.Count == 0)
            {
                // Reached in single mode, where items stays empty; nothing more to select.
                return;
            }

            // Selects the previous neighbour: removing index 2 selects items[1], while removing
            // index 0, or an index of -1, selects items[0].
            items[Math.Max(index - 1, 0)].Select();
        }

        /// <summary>
        /// A null info is skipped, which matters when the add button runs with no own connection.
        /// Each row renders inside the items container and shares the menu's removal and rename
        /// callbacks.
        /// </summary>
        private void AddItem(ConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                return;
            }

            var item = new ConnectionMenuItem(BindedObject, connectionInfo, StringTable.쓦(), itemsContainerId, ConnectionInfoRemovedAction, RenameAction);
            item.Initialize();
            item.Populate();
            items.Add(item);
        }

        /// <summary>
        /// Returns the row's former index, or -1 when no row matches or the match is the menu
        /// itself, which is never removed here. The row is disposed and its element removed from
        /// the view.
        /// </summary>
        private int RemoveItem(ConnectionInfo connectionInfo)
        {
            int index = -1;
            var item = Item(connectionInfo);
            if (item == null || item == this)
            {
                return index;
            }

            index = items.IndexOf(item);
            items.Remove(item);
            item.Dispose();
            item.RemoveElement();
            return index;
        }

        /// <summary>
        /// Takes the number after the prefix from each child name containing it and returns the
        /// smallest positive integer missing from the sorted run starting at 1. For example,
        /// existing numbers 1, 2 and 4 yield 3, and 2 and 3 yield 1. Only child rows are scanned;
        /// the add handler has already moved the menu's own connection into a row.
        /// </summary>
        private string GenerateCustomConnectionName()
        {
            List<int> numbers = new List<int>();
            items.Where(i => i.ConnectionInfo.Name.Contains(customNamePrefix))
                .Select(i => i.ConnectionInfo.Name.Substring(customNamePrefix.Length))
                .ToList()
                .ForEach(text =>
                {
                    if (int.TryParse(text, out int number))
                    {
                        numbers.Add(number);
                    }
                });
            numbers.Sort();
            int nextNumber = 1;
            for (int i = 0; i < numbers.Count; i++)
            {
                if (numbers[i] != nextNumber)
                {
                    break;
                }

                nextNumber++;
            }

            return $"{customNamePrefix}{nextNumber}";
        }

        #endregion
    }

    /// <summary>
    /// Replaces the base container id, so the group is inserted at the start of its own container
    /// rather than the shared one.
    /// </summary>
    internal class GroupConnectionMenu : ConnectionMenu
    {
        private readonly string groupContainerId;

        protected override string ContainerId => groupContainerId;

        protected override HtmlInsertPosition HtmlInsertPosition => HtmlInsertPosition.AfterBegin;

        public event Action<string, GroupConnectionMenu> OptionSelected;

        public GroupConnectionMenu(
            IHtmlBindable bindable,
            List<ConnectionInfo> connectionInfos,
            Action<ConnectionInfo> connectionInfoRemovedAction,
            Action renameAction)
            : base(bindable, connectionInfos, connectionInfoRemovedAction, renameAction, StringTable.쒂())
        {
            groupContainerId = ElementId + StringTable.쓅();
        }

        /// <summary>
        /// Builds a one-entry native menu with localized text and opens it through an application
        /// plugin command, passing the menu and its position.
        /// </summary>
        protected override void OnContextMenuRequested(string elementId, object args)
        {
            var contextMenu = new NativeContextMenu()
            {
                MenuType = ContextMenuType.Default,

                Items = new List<NativeMenuItem>()
                {
                    new NativeMenuItem()
                    {
                        Text = loc._(StringTable.쒩(), null, StringTable.쓉()),
                        Action = OnOptionSelected
                    }
                }
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = StringTable.쒏(),
                Parameters = new PluginParameters(StringTable.쒁(), contextMenu)
                            .Add(StringTable.쒥(), contextMenu.Position)
            });
        }

        private void OnOptionSelected(NativeMenuItem menuItem)
        {
            // Copying to a local keeps the handler from becoming null between the check and the
            // call if a subscriber detaches meanwhile.
            var handler = OptionSelected;
            if (handler == null)
            {
                return;
            }

            // Subscribers receive the group name and this menu as sender.
            DelegateExtensions.InvokeSafely(handler, new object[] { group, this });
        }
    }
}
