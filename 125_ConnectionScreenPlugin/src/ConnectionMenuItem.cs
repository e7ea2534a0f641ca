/*
 * Renders one connection entry in a list and keeps it in step with the platform's connection
 * events. The constructor derives child element IDs and button controllers, OnInitialize wires the
 * buttons and the Core connection events, and OnPopulate looks up the live Connection and draws
 * state, name and favourite mark. A click on the item passes its ConnectionInfo to the select
 * callback. A right-click opens a menu whose edit entry opens another plugin and whose remove
 * entry asks for confirmation before deleting the connection info. Dispose drops the Core
 * subscriptions and clears ConnectionInfo, so any handler that still runs returns early.
 */
using System;
using System.Collections.Generic;
using StringTables;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
namespace ConnectionScreenPlugin
{
    internal partial class ConnectionMenuItem : TemplateViewController
    {
        private const string ConnectingClass = "connecting";
        private const string ConnectedClass = "connected";
        private const string WarningClass = "warning";
        private ConnectionInfo connectionInfo;
        /// <summary>
        /// Live connection matching ConnectionInfo.ConnectionId; it may be null, and
        /// OnConnectionAdded and OnConnectionRemoved keep it current after populate.
        /// </summary>
        private Connection connection;
        protected readonly Action<ConnectionInfo> selectAction;
        protected readonly Action startReconnectionAction;
        private readonly string nameElementId;
        private readonly string stateElementId;
        private readonly string favouriteButtonId;
        private readonly string secondFavouriteButtonId;
        private readonly ButtonViewController favouriteButton;
        private readonly ButtonViewController secondFavouriteButton;
        private bool selected;
        public ConnectionInfo ConnectionInfo
        {
            get => connectionInfo;
            protected set => connectionInfo = value;
        }
        /// <summary>
        /// Element that receives the selection class; it defaults to the main element, and
        /// subclasses can point it elsewhere.
        /// </summary>
        protected virtual string ContainerId => MainElementId;
        protected string Name
        {
            set => BindedObject.UpdateHtml(nameElementId, HtmlAction.Text, value);
        }
        public bool Selected
        {
            get => selected;
            set
            {
                // The field is stored before the class is toggled, so the getter reports the new
                // value even if the HTML update fails.
                selected = value;
                if (selected)
                    BindedObject.UpdateHtml(ContainerId, HtmlAction.AddClass, StringTable.쓏());
                else
                    BindedObject.UpdateHtml(ContainerId, HtmlAction.RemoveClass, StringTable.쓏());
            }
        }
        protected override string MainElementId => ElementId;
        public ConnectionMenuItem(IHtmlBindable bindable, ConnectionInfo connectionInfo, string templatePath, string elementId, Action<ConnectionInfo> action, Action startReconnection)
            : base(bindable, templatePath, elementId)
        {
            ConnectionInfo = connectionInfo;
            selectAction = action;
            startReconnectionAction = startReconnection;
            // Each child ID is ElementId plus a fixed suffix, so the IDs stay distinct between
            // items as long as ElementId does.
            nameElementId = ElementId + StringTable.쒹();
            stateElementId = ElementId + StringTable.쒜();
            favouriteButtonId = ElementId + StringTable.쒌();
            secondFavouriteButtonId = ElementId + StringTable.쒿();
            // The buttons are only created here; their Initialize and Click wiring wait for
            // OnInitialize.
            favouriteButton = new ButtonViewController(BindedObject, favouriteButtonId);
            secondFavouriteButton = new ButtonViewController(BindedObject, secondFavouriteButtonId);
        }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            favouriteButton.Initialize();
            favouriteButton.Click += OnFavouriteButtonClick;
            secondFavouriteButton.Initialize();
            secondFavouriteButton.Click += OnFavouriteButtonClick;
            // These Core subscriptions are removed only in Dispose, so an item that is never
            // disposed keeps receiving connection events.
            Core.Instance.Connections.ConnectionAdded += OnConnectionAdded;
            Core.Instance.Connections.ConnectionStateChanged += OnConnectionStateChanged;
            Core.Instance.Connections.ConnectionRemoved += OnConnectionRemoved;
            Core.Instance.Connections.ConnectionInfoRenamed += OnConnectionInfoRenamed;
        }
        protected override void OnPopulate()
        {
            base.OnPopulate();
            // The lookup must run before UpdateState, which reads the connection's last result.
            if (ConnectionInfo != null)
                connection = Core.Instance.Connections[ConnectionInfo.ConnectionId];
            // Both favourite buttons are populated here; they are initialized together and
            // share the same click handler.
            favouriteButton.Populate();
            secondFavouriteButton.Populate();
            UpdateState();
            UpdateName();
            UpdateFavourite();
        }
        protected override void SubscribeEvents()
        {
            // Both handlers are registered on the main element, and UnsubscribeEvents removes them
            // using the same event names.
            BindedObject.AddEventHandler(MainElementId, StringTable.쓮(), OnItemClick, true, StringTable.쑾());
            BindedObject.AddEventHandler(MainElementId, StringTable.쓎(), OnContextMenuRequested, true, StringTable.쑾());
        }
        protected override void UnsubscribeEvents()
        {
            BindedObject.RemoveEventHandler(MainElementId, StringTable.쓮(), OnItemClick);
            BindedObject.RemoveEventHandler(MainElementId, StringTable.쓎(), OnContextMenuRequested);
        }
        public override void Dispose()
        {
            // Handlers are detached before ConnectionInfo is cleared; the null checks in every
            // handler cover events that arrive in between.
            Core.Instance.Connections.ConnectionAdded -= OnConnectionAdded;
            Core.Instance.Connections.ConnectionStateChanged -= OnConnectionStateChanged;
            Core.Instance.Connections.ConnectionRemoved -= OnConnectionRemoved;
            Core.Instance.Connections.ConnectionInfoRenamed -= OnConnectionInfoRenamed;
            ConnectionInfo = null;
            base.Dispose();
        }
        private void OnFavouriteButtonClick(object sender, EventArgs e)
        {
            if (ConnectionInfo == null)
                return;
            // The flag is flipped on the shared ConnectionInfo object, then redrawn, then the
            // optional reconnection callback is invoked.
            ConnectionInfo.IsFavourite = !ConnectionInfo.IsFavourite;
            UpdateFavourite();
            startReconnectionAction?.Invoke();
        } 
        protected virtual void OnItemClick(string itemId, object eventParams)
        {
            Activate();
        }
        public void Activate()
        {
            // This does nothing without a ConnectionInfo or a select callback; it is public so
            // callers can select the item without a click.
            if (ConnectionInfo == null || selectAction == null)
                return;
            selectAction(ConnectionInfo);
        }
        public void RemoveFromView()
        {
            // Replacing the outer HTML with an empty string removes the element itself from the
            // page; the controller is not disposed by this call.
            BindedObject.UpdateHtml(ElementId, HtmlAction.OuterHtml, string.Empty);
        } 
        protected virtual void OnContextMenuRequested(string itemId, object eventParams)
        {
            if (ConnectionInfo == null)
                return;
            var menu = new NativeContextMenu()
            {
                MenuType = ContextMenuType.List,
                Items = new List<NativeMenuItem>()
                {
                    new NativeMenuItem() { Text = StringTable.쓤(),
                        Action = OnEditMenuItemClick
                    },
                    new NativeMenuItem() { Text = StringTable.쒮(),
                        Action = OnRemoveMenuItemClick,
                        Enabled = ConnectionInfo.CreationType == ConnectionCreationType.CustomTap
                    }
                }
            };
            // The menu is displayed by opening a plugin that receives the menu object and its
            // Position as parameters.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = StringTable.쒏(),
                Parameters = new PluginParameters(StringTable.쒁(), menu)
                .Add(StringTable.쒥(), menu.Position)
            });
        }
        private void OnEditMenuItemClick(NativeMenuItem menuItem)
        {
            if (ConnectionInfo == null)
                return;
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = StringTable.쒀(),
                Parameters = new PluginParameters(StringTable.쒁(), ConnectionInfo)
                .Add(StringTable.쒍(), StringTable.쓤())
                .Add(StringTable.쑽(), StringTable.쓈())
            });
        }
        private void OnRemoveMenuItemClick(NativeMenuItem sender)
        {
            if (ConnectionInfo == null)
                return;
            var parameters = new MessageBoxParameters()
            {
                Message = StringTable.쓛() + ConnectionInfo.Name,
                Buttons = MessageBoxButton.YesNo,
                Callback = OnRemoveConfirmed
            };
            Application.Instance.Notifications.ShowMessageBox(parameters, StringTable.쓸());
        }
        private void OnConnectionAdded(Connection connection)
        {
            if (ConnectionInfo == null)
                return;
            // This picks up a connection created after OnPopulate ran; connections with other IDs
            // are ignored.
            if (ConnectionInfo.ConnectionId == connection.Id)
                this.connection = connection;
        }
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (ConnectionInfo == null)
                return;
            if (!(sender is Connection connection))
                return;
            if (connection.Id != ConnectionInfo.ConnectionId)
                return;
            // The Error-to-Disconnected transition is skipped, so the indicator keeps the look it
            // was given for the error instead of being redrawn.
            if (e.NewState == ConnectionState.Disconnected && e.PreviousState == ConnectionState.Error)
                return;
            UpdateState();
        }
        private void OnConnectionRemoved(Connection connection)
        {
            if (ConnectionInfo == null)
                return;
            if (ConnectionInfo.ConnectionId == connection.Id)
            {
                // Clearing the reference stops UpdateState from consulting the removed
                // connection's last result.
                this.connection = null;
                UpdateState();
            }
        }
        private void OnConnectionInfoRenamed(ConnectionInfo connectionInfo)
        {
            // The event is raised for every connection info, so only the one equal to this item's
            // info triggers a redraw.
            if (!connectionInfo.Equals(ConnectionInfo))
                return;
            UpdateName();
        }
        protected void UpdateState()
        {
            if (ConnectionInfo == null)
                return;
            // All four state classes are removed first, so at most one state class is on the
            // element after each call.
            RemoveClass(StringTable.쒄(), stateElementId);
            RemoveClass(StringTable.쒓(), stateElementId);
            RemoveClass(StringTable.쒦(), stateElementId);
            RemoveClass(StringTable.쓧(), stateElementId);
            // A failed last connection result wins over ConnectionInfo.ConnectionState: for
            // example, a state of Connected with an Error result shows only the error class.
            if (connection?.LastConnectionResult?.State == ConnectionState.Error)
            {
                AddClass(StringTable.쒦(), stateElementId);
                return;
            }
            switch (ConnectionInfo.ConnectionState)
            {
                case ConnectionState.Connecting:
                    AddClass(StringTable.쒄(), stateElementId);
                    break;
                case ConnectionState.Connected:
                    AddClass(StringTable.쒓(), stateElementId);
                    break;
                case ConnectionState.Error:
                    AddClass(StringTable.쒦(), stateElementId);
                    break;
                // Reconnecting is drawn with the same class as Connecting.
                case ConnectionState.Reconnecting:
                    AddClass(StringTable.쒄(), stateElementId);
                    break;
                // Other states, such as Disconnected, leave the element with no state class.
                default:
                    break;
            }
        }
        protected virtual void UpdateName()
        {
            if (ConnectionInfo == null)
                return;
            // Two specific names are shown with an extra suffix appended; every other name is
            // shown as it is.
            if (ConnectionInfo.Name == StringTable.쓗())
            {
                Name = ConnectionInfo.Name + StringTable.쒷();
            }
            else if (ConnectionInfo.Name == StringTable.쓝())
            {
                Name = ConnectionInfo.Name + StringTable.쒷();
            }
            else
                Name = ConnectionInfo.Name;
        }
        protected void UpdateFavourite()
        {
            // A null ConnectionInfo counts as not favourite, and the class is applied only to the
            // first favourite button's element.
            if (ConnectionInfo?.IsFavourite ?? false)
                AddClass(StringTable.쓏(), favouriteButtonId);
            else
                RemoveClass(StringTable.쓏(), favouriteButtonId);
        }
        private void OnRemoveConfirmed(MessageBoxResult result)
        {
            // Only a Yes answer removes anything, and ConnectionInfo is read when the callback
            // runs, not when the prompt was shown.
            if (result == MessageBoxResult.Yes)
                Core.Instance.Connections.RemoveConnectionInfo(ConnectionInfo);
        }
    }
}
