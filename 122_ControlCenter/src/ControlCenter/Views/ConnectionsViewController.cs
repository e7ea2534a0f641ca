/*
 * Builds the connections part of the control center: a status button plus one tile for each
 * favourite connection. OnInitialize creates the button and subscribes to the connection
 * collection's events, and Dispose removes those handlers and tears the tiles down. Each populate
 * disposes the old tiles, walks the connection infos sorted by name, keeps the favourites that
 * branding does not hide, and wires each tile to open settings, toggle the connection, or
 * repopulate. Any connection state change is folded into one aggregate state on the status button.
 * OnInitialize must run before populate or Dispose, because both use the list and button it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using a;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
#pragma warning disable 1591

namespace ControlCenter.Views
{
	
	internal class ConnectionsViewController : ViewController
	{
		
		/// <summary>
		/// Tiles currently shown. The whole list is replaced on each populate, and OnInitialize
		/// sets it to an empty list so the first clear has something to iterate.
		/// </summary>
		private IList<FavoriteConnectionViewController> FavoriteConnectionControllers { get; set; }

		
		private const string FavoritesConnectionElementId = "favoritesConnection";

		
		private const string ConnectionsHolderElementId = "connections_holder";

		
		private const string ConnectionManagerElementId = "connection_manager";

		
		/// <summary>
		/// Forwards to the status button, so it works only after OnInitialize has created that
		/// button.
		/// </summary>
		public override string Tooltip
		{
			get
			{
				return connectionManager.Tooltip;
			}
			set
			{
				connectionManager.Tooltip = value;
			}
		}

		
		public ConnectionsViewController(IHtmlBindable bindable) : base(bindable, n.쓢쓄())
		{
		}

		
		protected override void OnInitialize()
		{
			base.OnInitialize();
			FavoriteConnectionControllers = new List<FavoriteConnectionViewController>();
			// The button gets RefreshView as its callback, so actions on it can trigger a full
			// repopulate of this view.
			connectionManager = new ConnectionStatusButtonViewController(base.BindedObject, n.쓢쒲(), new Action(RefreshView));
			connectionManager.Initialize();
			// Dispose removes these handlers by building new delegates from the same methods,
			// which works because delegate equality compares target and method.
			Core.Instance.Connections.ConnectionAdded += new Action<Connection>(OnConnectionAdded);
			Core.Instance.Connections.ConnectionRemoved += new Action<Connection>(OnConnectionRemoved);
			Core.Instance.Connections.ConnectionStateChanged += new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
			Core.Instance.Connections.ConnectionInfoRemoved += new Action<ConnectionInfo>(OnConnectionInfoRemoved);
		}

		
		protected override void OnPopulate()
		{
			base.OnPopulate();
			connectionManager.Populate();
			// Old tiles are disposed and the holder markup is reset first, so repeated populates
			// do not stack duplicate tiles.
			ClearFavoriteControllers();
			// Sorting fixes the display order: infos named "B" and "A" render as A, then B.
			IOrderedEnumerable<ConnectionInfo> orderedEnumerable = Core.Instance.Connections.ConnectionsInfo.OrderBy(info => info.Name);
			List<FavoriteConnectionViewController> list = new List<FavoriteConnectionViewController>();
			foreach (ConnectionInfo connectionInfo in orderedEnumerable)
			{
				// A favourite is skipped if branding hides its vendor name, its vendor name with
				// the added suffix, or its own name. Any one match hides it.
				if (connectionInfo.IsFavourite && !Application.Instance.BrandingInformation.IsItemHidden(n.쓢쒟(), connectionInfo.VendorName) && !Application.Instance.BrandingInformation.IsItemHidden(n.쓢쒟(), connectionInfo.VendorName + n.쓢쒫()) && !Application.Instance.BrandingInformation.IsItemHidden(n.쓢쒟(), connectionInfo.Name))
				{
					FavoriteConnectionViewController favoriteConnectionViewController = new FavoriteConnectionViewController(base.BindedObject, connectionInfo);
					((ViewController)favoriteConnectionViewController).Initialize();
					((ViewController)favoriteConnectionViewController).Populate();
					favoriteConnectionViewController.ConnectionClicked += new Action<ConnectionInfo>(OnConnectionClicked);
					favoriteConnectionViewController.ConnectionRequested += new Action<ConnectionInfo>(ToggleConnection);
					// Changing a tile's favourite flag reruns the whole populate, so a tile that
					// is no longer a favourite disappears and the rest stay sorted.
					favoriteConnectionViewController.FavoriteStatusUpdated += new Action(base.Populate);
					list.Add(favoriteConnectionViewController);
				}
			}
			// The tiles are collected in a local list and published in one assignment after the
			// loop.
			FavoriteConnectionControllers = list;
			// Runs after all tiles exist, so the scroll refresh covers the new content.
			RefreshFavoritesLayout();
		}

		
		protected override void UpdateVisibility()
		{
			base.BindedObject.UpdateHtml(n.쓢쓄(), base.Visible ? HtmlAction.Show : HtmlAction.Hide, n.쓧());
		}

		
		/// <summary>
		/// Looks up the live connection by id and creates one from the info if none exists. A
		/// connection that is Disconnecting is left alone. If it is Connected or Connecting, it is
		/// disconnected; in any other state it is connected.
		/// </summary>
		private void ToggleConnection(ConnectionInfo connectionInfo)
		{
			Connection connection = Core.Instance.Connections[connectionInfo.ConnectionId];
			if (connection == null)
			{
				connection = Core.Instance.Connections.CreateConnection(connectionInfo);
			}
			if (connection.State == ConnectionState.Disconnecting)
			{
				return;
			}
			switch (connection.State)
			{
			case ConnectionState.Connected:
				// If any local order belongs to this connection, the disconnect goes through a
				// confirmation prompt instead of happening at once.
				if (Core.Instance.LocalOrders.Any(order => order.ConnectionId == connection.Id))
				{
					connection.DisconnectWithConfirmation(n.쓢쓳() + connection.Name + n.쓢쒑());
					return;
				}
				// The disconnect runs on the thread pool so the UI thread is not blocked; its
				// completion is not awaited.
				Task.Run(connection.Disconnect);
				return;
			case ConnectionState.Connecting:
				// A connection attempt that is still in progress is stopped by disconnecting.
				Task.Run(connection.Disconnect);
				return;
			default:
				Task.Run<ConnectionResult>(connection.Connect);
				return;
			}
		}

		
		public override void Dispose()
		{
			base.Dispose();
			Core.Instance.Connections.ConnectionAdded -= new Action<Connection>(OnConnectionAdded);
			Core.Instance.Connections.ConnectionRemoved -= new Action<Connection>(OnConnectionRemoved);
			Core.Instance.Connections.ConnectionStateChanged -= new EventHandler<ConnectionStateChangedEventArgs>(OnConnectionStateChanged);
			Core.Instance.Connections.ConnectionInfoRemoved -= new Action<ConnectionInfo>(OnConnectionInfoRemoved);
			ClearFavoriteControllers();
		}

		
		internal void RefreshFavoritesLayout()
		{
			base.BindedObject.UpdateHtml(n.쒽(), HtmlAction.RefreshScroll, n.쓅());
		}

		
		/// <summary>
		/// Disposes every tile, empties the list and resets the holder markup, so the list and the
		/// screen agree afterwards.
		/// </summary>
		private void ClearFavoriteControllers()
		{
			foreach (FavoriteConnectionViewController favoriteConnectionViewController in FavoriteConnectionControllers)
			{
				favoriteConnectionViewController.ConnectionClicked -= new Action<ConnectionInfo>(OnConnectionClicked);
				favoriteConnectionViewController.Dispose();
			}
			FavoriteConnectionControllers.Clear();
			base.BindedObject.UpdateHtml(n.쓢쓌(), HtmlAction.SetHtml, n.쒽());
		}

		
		private void OnConnectionClicked(ConnectionInfo connectionInfo)
		{
			OpenConnectionSettings(connectionInfo);
		}

		
		internal void OpenConnectionSettings(ConnectionInfo connectionInfo)
		{
			// The settings plugin receives the clicked info, every known connection info and a
			// callback that repopulates this view.
			PluginParameters parameters = new PluginParameters().Add(n.쒈(), connectionInfo).Add(n.쒛(), Core.Instance.Connections.ConnectionsInfo).Add(n.쓬(), new Action(RefreshView));
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = n.쓢쓐(),
				Parameters = parameters
			});
		}

		
		private void RefreshView()
		{
			base.Populate();
		}

		
		private void OnConnectionAdded(Connection connection)
		{
		}

		
		private void OnConnectionRemoved(Connection connection)
		{
		}

		
		/// <summary>
		/// The event arguments are ignored and the whole collection is re-read. Connected wins over
		/// Connecting, which wins over Disconnected: one Connecting info plus one Connected info
		/// gives Connected, and no info in either state gives Disconnected.
		/// </summary>
		private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
		{
			ConnectionInfo[] connectionsInfo = Core.Instance.Connections.ConnectionsInfo;
			ConnectionState connectionState = ConnectionState.Disconnected;
			if (connectionsInfo.Any(info => info.ConnectionState == ConnectionState.Connected))
			{
				connectionState = ConnectionState.Connected;
			}
			else if (connectionsInfo.Any(info => info.ConnectionState == ConnectionState.Connecting))
			{
				connectionState = ConnectionState.Connecting;
			}
			connectionManager.UpdateState(connectionState);
		}

		
		private void OnConnectionInfoRemoved(ConnectionInfo connectionInfo)
		{
			// Tiles are matched with Equals on the info. A removed info that had no tile, because
			// it was not a favourite or was hidden, needs no work.
			FavoriteConnectionViewController favoriteConnectionViewController = FavoriteConnectionControllers.FirstOrDefault(controller => connectionInfo.Equals(controller.ConnectionInfo));
			if (favoriteConnectionViewController == null)
			{
				return;
			}
			FavoriteConnectionControllers.Remove(favoriteConnectionViewController);
			// The tile's markup is removed before the controller is disposed.
			favoriteConnectionViewController.Remove();
			favoriteConnectionViewController.ConnectionClicked -= new Action<ConnectionInfo>(OnConnectionClicked);
			favoriteConnectionViewController.Dispose();
		}

		
		private ConnectionStatusButtonViewController connectionManager;
	}
}
