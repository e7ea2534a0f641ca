/*
 * Shows the favourite connections in a modal, non-resizable window opened at the cursor, and lets
 * the user connect, disconnect or open each one. GetInfo registers the window and its one closed
 * event. Initialize must run before Populate: it creates the controller list and hooks visibility,
 * so hiding the window raises that event. Populate builds one FavoriteConnectionViewController per
 * favourite connection and routes its clicks, connect requests and favourite updates back here. A
 * request connects or disconnects according to the connection's current state, and a click opens
 * the connection plugin and closes this window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Resources;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ConnectionsSelectorPlugin;

public class ConnectionsSelectorPlugin : Plugin
{
    #region 属性

    private const string TemplateBinding = "favoritesConnection";
    /// <summary>
    /// Fixed width, which DefaultSize pairs with a height of 500.
    /// </summary>
    private const int Width = 220;
    private List<FavoriteConnectionViewController> _connectionViewControllers;
    private List<ConnectionInfo> _connections;
    /// <summary>
    /// Comes from the Populate parameters through an "as" cast, so it is null when the parameter is
    /// missing or is not an Action; every call therefore uses "?.".
    /// </summary>
    public Action UpdateFavoriteStateAction { get; private set; }

    #endregion

    #region 方法

    public static PluginInfo GetInfo()
    {
        return new PluginInfo
        {
            Name = StringResources.PluginName(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                CachingBehavior = CachingBehavior.ByInstance,
                PluginType = PluginType.Window,
                WindowBehavior = NativeWindowBehavior.ModalWindow,
                AllowsTransparency = true,
                ResizeMode = NativeResizeMode.NoResize,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.Cursor
            },
            SupportedEvents = new[] { StringResources.ClosedEventName() }
        };
    }


    public override Size DefaultSize => new(Width, 500);


    public override void Initialize()
    {
        base.Initialize();

        _connectionViewControllers = new List<FavoriteConnectionViewController>();

        Window.VisibleChangedNative += OnVisibleChanged;
    }


    private void OnVisibleChanged(INativeWindow window)
    {
        // Only the change to hidden raises the closed event; showing the window does nothing.
        if (!Window.IsVisibleNative)
            RizeEvent(StringResources.ClosedEventName());
    }


    public override void Populate(PluginParameters args = null)
    {
        // With no parameters, the earlier connection list and controllers stay as they were.
        if (args == null)
            return;

        // A snapshot taken at populate time: connections marked favourite later appear only after
        // the next Populate.
        this._connections = Core.Instance.Connections.ConnectionsInfo.Where(x => x.IsFavourite).ToList();
        this.UpdateFavoriteStateAction = args.GetParam(StringResources.UpdateFavoriteStateKey()) as Action;

        base.Populate(args);

        // Old controllers are disposed and the rendered list is cleared before new ones are made,
        // so repeated Populate calls do not stack entries.
        this.ClearControllers();

        var controllers = new List<FavoriteConnectionViewController>();
        foreach (var connection in this._connections)
        {
            if (!connection.IsFavourite)
                continue;

            // Each controller renders into this window's browser and is ready once Initialize and
            // Populate have run.
            var viewController = new FavoriteConnectionViewController(Window.Browser, connection);
            viewController.Initialize();
            viewController.Populate();

            viewController.ConnectionClicked += OnConnectionClicked;
            viewController.ConnectionRequested += OnConnectionRequested;
            viewController.FavoriteStatusUpdated += NotifyUpdateFavoriteState;

            controllers.Add(viewController);
        }
        
        this._connectionViewControllers = controllers;
    }


    private void NotifyUpdateFavoriteState()
    {
        this.UpdateFavoriteStateAction?.Invoke();
    }


    private void OnConnectionRequested(ConnectionInfo info)
    {
        // An existing connection is found by id; if there is none, one is created from the info,
        // so a favourite that has never been used can still connect.
        var connection = Core.Instance.Connections[info.ConnectionId]
                         ?? Core.Instance.Connections.CreateConnection(info);

        ConnectionState state = connection.State;

        // Connect and disconnect run on the thread pool, so the handler returns without waiting
        // for them.
        void DisconnectAction() => Task.Run(connection.Disconnect);
        void ConnectAction() => Task.Run(connection.Connect);

        // A request that arrives while the connection is disconnecting is ignored.
        if (state == ConnectionState.Disconnecting)
            return;

        // Connected with no local orders on this connection gives a plain disconnect; with one or
        // more orders the user confirms a message made of prefix, name and suffix. Connecting
        // gives a disconnect, and any other state, such as Disconnected, gives a connect.
        void ActionByState(ConnectionState state)
        {
            switch (state)
            {
                case ConnectionState.Connected:
                    if (!Core.Instance.LocalOrders.Any(order => order.ConnectionId == connection.Id))
                    {
                        DisconnectAction();
                        break;
                    }
                    connection.DisconnectWithConfirmation(StringResources.ConfirmationPrefix() + connection.Name +
                                                             StringResources.ConfirmationSuffix());
                    break;
                case ConnectionState.Connecting:
                    DisconnectAction();
                    break;
                default:
                    ConnectAction();
                    break;
            }
        }

        ActionByState(state);
    }


    private void ClearControllers()
    {
        foreach (var controller in this._connectionViewControllers)
        {
            controller.ConnectionClicked -= OnConnectionClicked;
            controller.Dispose();
        }
        this._connectionViewControllers.Clear();
        // Empties the HTML area of the connections template, so nothing from the old list stays on
        // screen.
        Window.Browser.UpdateHtml(StringResources.ConnectionsTemplate(), HtmlAction.Clear, StringResources.EmptyContent());
    }


    private void OnConnectionClicked(ConnectionInfo info)
    {
        // Passes on the same favourite callback, so the opened plugin reports to the caller that
        // opened this window.
        Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
        {
            Name = StringResources.ConnectionPluginName(),
            Parameters = new PluginParameters()
                .Add(StringResources.ConnectionDataKey(), info)
                .Add(StringResources.UpdateFavoriteStateKey(), this.UpdateFavoriteStateAction)
        });

        Window.Close();
    }

    #endregion
}
