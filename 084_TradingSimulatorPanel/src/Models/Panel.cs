using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SimulationEnvironmentControls.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomRequests;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingSimulatorPanel.Models
{
	/// <summary>
	/// Panel model: owns the symbol items and the replay period, and creates, runs and removes one
	/// technical emulation connection at a time.
	/// </summary>
	internal sealed class Panel : ICustomizable, IConnectionStateDependent
	{
		#region Constants

		private const string TECHNICAL_GROUP = "Trading Simulator";
		#endregion Constants

		#region Events

		/// <summary>
		/// Symbol was added.
		/// </summary>
		public event Action<SymbolItem>? SymbolAdded;

		/// <summary>
		/// Symbol was removed.
		/// </summary>
		public event Action<SymbolItem>? SymbolRemoved;

		#endregion Events

		#region Fields

		/// <summary>
		/// Panel state.
		/// </summary>
		private State state;

		/// <summary>
		/// Last error description.
		/// </summary>
		private string? lastError;

		/// <summary>
		/// Symbols list.
		/// </summary>
		private readonly IList<SymbolItem> symbols = new List<SymbolItem>();

		/// <summary>
		/// Server connection for emulation.
		/// </summary>
		private Connection? connection;

		/// <summary>
		/// Connection state observer instance.
		/// </summary>
		private readonly ConnectionStateObserver connectionStateObserver;

		/// <summary>
		/// Cancel token source.
		/// </summary>
		private CancellationTokenSource? cts;

		/// <summary>
		/// Begin date of the replay period.
		/// </summary>
		private int dateFrom;

		/// <summary>
		/// End date of the replay period.
		/// </summary>
		private int dateTo;
		#endregion Fileds

		#region Properties

		/// <summary>
		/// Panel state.
		/// </summary>
		public State State
		{
			get => state;
			set
			{
				state = value;
				StateChanged?.Invoke();
			}
		}

		/// <summary>
		/// Panel state was changed.
		/// </summary>
		public event Action? StateChanged;

		/// <summary>
		/// Last error description.
		/// </summary>
		public string? LastError
		{
			get => lastError;
			private set => lastError = value;
		}

		/// <summary>
		/// Symbol items.
		/// </summary>
		public SymbolItem[] SymbolItems => symbols.ToArray();

		/// <summary>
		/// Settings.
		/// </summary>
		public IList<SettingItem> Settings
		{
			get
			{

				var items = new List<SettingItem>()
				{
					new SettingItemInteger(DateConstants.DateFrom, dateFrom)
					{
						Text = loc._(DisplayStrings.Date_From, null, DisplayStrings.LocalizationGroup),
						Minimum = 10,
						Increment = 10,
						SortIndex = 10,
					},
					new SettingItemInteger(DateConstants.DateTo, dateTo)
					{
						Text = loc._(DisplayStrings.Date_To, null, DisplayStrings.LocalizationGroup),
						Minimum = 1,
						Maximum = 10,
						Increment = 1,
						SortIndex = 11,
					}
				};

				// Apply visual group to some settings.
				var dates = new SettingItemVisualGroup(loc._(DisplayStrings.Common_Settings, null, DisplayStrings.LocalizationGroup), 0);
				items.ApplyVisualGroup(dates, DateConstants.DateFrom);
				items.ApplyVisualGroup(dates, DateConstants.DateTo);

				// SymbolItems
				var symbols = new List<SettingItem>();

				foreach (var symbol in SymbolItems)
				{
					// Items without a symbol are left out of the saved symbol groups, so they are
					// not restored.
					if (symbol.Symbol is null)
					{
						continue;
					}

					var settings = symbol.Settings;
					symbols.Add(new SettingItemGroup(symbol.UniqueId, settings));

					var group = new SettingItemVisualGroup($"{symbol.Symbol.Name}{DisplayStrings.Symbol_On}{Core.Instance.Connections[symbol.Symbol.ConnectionId]?.Name}{DisplayStrings.Etc}", 0);
					settings.ApplyVisualGroup(group);
				}
				items.Add(new SettingItemGroup(DateConstants.Symbols, symbols));

				return items;
			}

			set
			{
				if (value.GetItemByName(DateConstants.DateFrom) is SettingItemInteger dateBeginInteger)
				{
					dateFrom = (int)dateBeginInteger.Value;
				}

				if (value.GetItemByName(DateConstants.DateTo) is SettingItemInteger dateEndInteger)
				{
					dateTo = (int)dateEndInteger.Value;
				}

				if (value.GetItemByName(DateConstants.Symbols) is SettingItemGroup symbolItemGroup)
				{
					foreach (var settingsItem in (List<SettingItem>)symbolItemGroup.Value)
					{
						// Find group by uniqueId.
						if (settingsItem is not SettingItemGroup group)
						{
							continue;
						}

						if (group.Value is not List<SettingItem> settings)
						{
							continue;
						}

						// Saved groups are matched to existing items by UniqueId; an unmatched
						// group creates a new item, which is subscribed but raises no SymbolAdded.
						var symbol = SymbolItems.FirstOrDefault(item => item?.UniqueId == group.Name);

						if (symbol is null)
						{
							symbols.Add(symbol = new SymbolItem());
							symbol.SymbolChanged += OnSymbolChanged;
						}

						symbol.Settings = settings;
					}

					// State is recomputed only when a symbols group was present in the applied
					// settings.
					UpdateState();
				}
			}
		}

		/// <summary>
		/// <see langword="true"/> if any symbol item has no symbol or any not loaded symbol item has no connected connection. Otherwise, <see langword="false"/>.
		/// </summary>
		private bool NotAllConnectionsIsConnected => symbols.Any(item => item.Symbol is null || (item.Symbol.State == BusinessObjectState.Fake && (item.Symbol.Connection is null || item.Symbol.Connection.State != ConnectionState.Connected)));
		#endregion Properties

		#region Private methods

		/// <summary>
		/// Initializes a new instance <see cref="Panel"/>.
		/// </summary>
		public Panel()
		{
			// Defaults: dateFrom 100000, dateTo 1. The Settings editors give dateFrom a minimum of
			// 10 and dateTo a range of 1 to 10.
			dateFrom = 100000;
			dateTo = 1;

			state = State.NothingToEmulate;

			connectionStateObserver = new ConnectionStateObserver(this, ConnectionStateObserverPriority.AfterDataSource, ConnectionState.Connected, ConnectionState.Disconnected, ConnectionState.Fail);
		}

		/// <summary>
		/// Runs emulation.
		/// </summary>
		public void RunEmulation()
		{
			if (State == State.IsRunning)
			{
				return;
			}

			// State is set before any work so a second call returns early.
			State = State.IsRunning;

			cts = new CancellationTokenSource();
			var token = cts.Token;

			try
			{
				// Init empty emulation connection.
				var connectionInfo = Core.Instance.Connections.CreateTechnicalConnectionInfo(TECHNICAL_GROUP, TECHNICAL_GROUP, TECHNICAL_GROUP);
				connection = Core.Instance.Connections.CreateConnection(connectionInfo);
				connection.Type = ConnectionType.Server;

				// Init settings for the emulation connection.
				var settings = connection.Settings;

				// Each cancellation check stops setup before the next costly step; StopEmulation
				// cancels this token.
				if (token.IsCancellationRequested)
				{
					return;
				}

				// Apply symbols.
				if (settings.GetItemByName(DateConstants.Symbols) is SettingItemObject symbolsSetting)
				{
					// Throws if an item has no symbol or two items share a UniqueId; the catch
					// then stops the emulation.
					symbolsSetting.Value = SymbolItems.ToDictionary(item => item.UniqueId, item => item.Symbol!);
				}

				if (token.IsCancellationRequested)
				{
					return;
				}

				// Apply additional parameters.
				if (settings.GetItemByName(DateConstants.AdditionalParameters) is SettingItemObject parameters)
				{
					parameters.Value = SymbolItems.Select(item => new SymbolAdditionalParametersParameters() { UniqueId = item.UniqueId, Fee = new FeeCalculationSettings(fullCommission: item.Fee) }).ToList();
				}

				if (token.IsCancellationRequested)
				{
					return;
				}

				// Actualize snapshot.
				var data = SnapshotUtils.PrepareSnapshot(SymbolItems, dateFrom, dateTo);

				// Apply snapshot
				if (settings.GetItemByName(DateConstants.Snapshot) is SettingItemObject snapshot)
				{
					snapshot.Value = data;
				}

				if (token.IsCancellationRequested)
				{
					return;
				}

				// Establish and check connection result.
				connection.Settings = settings;
				connection.Connect();


				// Connect may finish without connecting; the result message is kept for display
				// and State stays ConnectionFailed.
				if (connection.State != ConnectionState.Connected)
				{
					State = State.ConnectionFailed;
					LastError = connection.LastConnectionResult.Message;
				}
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex);
				// Any setup failure tears the half-built connection down and resets State to
				// NothingToEmulate.
				StopEmulation();
			}
		}

		/// <summary>
		/// Stops emulation.
		/// </summary>
		public void StopEmulation()
		{
			cts?.Cancel();

			// The cache-removal request is sent before disconnecting, while the connection can
			// still take it.
			connection?.SendCustomRequest(new RequestParametersTradingSimulatorRemoveCache());

			DisposeConnection();

			// Leftover snapshot files live under the temp path in a folder named after the
			// technical group, twice nested.
			var snapshotPath = Path.Combine(Const.TEMP_PATH, TECHNICAL_GROUP, TECHNICAL_GROUP);

			if (Directory.Exists(snapshotPath))
			{
				try
				{
					// A failed delete is only logged, so stopping still resets State.
					Directory.Delete(snapshotPath, true);
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex);
				}
			}

			State = State.NothingToEmulate;
		}

		/// <summary>
		/// Dispose emulation connection.
		/// </summary>
		private void DisposeConnection()
		{
			if (connection is null)
			{
				return;
			}

			// Disconnect is skipped when already disconnected; the connection is then removed from
			// the core list and the field cleared, so a second call does nothing.
			if (connection.State != ConnectionState.Disconnected)
			{
				connection.Disconnect();
			}

			Core.Instance.Connections.RemoveConnection(connection);
			connection = null;
		}

		/// <summary>
		/// Checks and tries to run emulation if symbols and connections are ready.
		/// </summary>
		/// <param name="panelState">Panel state.</param>
		internal void CheckStateBeforeRun(State panelState)
		{
			if (panelState is State.ReadyToRun or State.IsRunning)
			{
				if (NotAllConnectionsIsConnected)
				{
					State = State.ReadyToRun;
					return;
				}

				// Runs on a worker task so connection setup and snapshot building do not block the
				// caller.
				Task.Factory.StartNew(RunEmulation);
			}
		}

		/// <summary>
		/// Adds a new symbol.
		/// </summary>
		public void AddSymbol()
		{
			var symbol = new SymbolItem();
			symbol.SymbolChanged += OnSymbolChanged;

			symbols.Add(symbol);

			SymbolAdded?.Invoke(symbol);
			UpdateState();
		}

		/// <summary>
		/// Removes and disposed the specified symbol.
		/// </summary>
		/// <param name="symbolItem">The symbol to removes.</param>
		public void ClearSymbol(SymbolItem symbolItem)
		{
			// Unsubscribing stops the removed item from driving state changes.
			symbols.Remove(symbolItem);
			symbolItem.SymbolChanged -= OnSymbolChanged;
			SymbolRemoved?.Invoke(symbolItem);
			UpdateState();
		}

		/// <summary>
		/// Symbol changed event handler.
		/// </summary>
		private void OnSymbolChanged()
		{
			UpdateState();
		}

		/// <summary>
		/// Gets a symbol from the symbol item if it was loaded into the emulation connection.
		/// </summary>
		/// <param name="symbol">The symbol item to search for.</param>
		/// <returns></returns>
		public Symbol? GetEmulationSymbol(SymbolItem symbol)
		{
			if (connection is null)
			{
				return null;
			}

			if (connection.State != ConnectionState.Connected)
			{
				return null;
			}

			// Emulated symbols carry the item's UniqueId as their Id, as set by the symbols
			// dictionary in RunEmulation.
			return connection.BusinessObjects.Symbols.FirstOrDefault(candidate => candidate.Id == symbol.UniqueId);
		}

		void UpdateState()
		{
			// IsRunning and ReadyToRun are kept as they are, so symbol edits never overwrite a
			// running or pending emulation's state.
			if (State is State.IsRunning)
			{
				return;
			}

			if (State is State.ReadyToRun)
			{
				return;
			}

			if (!symbols.Any())
			{
				LastError = ErrorStrings.No_SymbolToEmulate;
				State = State.Error;
				return;
			}

			if (symbols.Any(item => item.Symbol is null))
			{
				LastError = ErrorStrings.InvalidSymbol;
				State = State.Error;
				return;
			}

			// An unloaded (Fake) symbol blocks the run; the message depends on whether any such
			// symbol already has a connected connection.
			if (symbols.Any(item => item.Symbol?.State is BusinessObjectState.Fake))
			{
				if (symbols.Where(item => item.Symbol?.State is BusinessObjectState.Fake)
					.Any(item => item.Symbol?.Connection is not null && item.Symbol.Connection.State == ConnectionState.Connected))
				{
					LastError = ErrorStrings.ConnectionIsNotEstablished;
				}
				else
				{
					LastError = ErrorStrings.SymbolIsLoading;
				}

				State = State.Error;
				return;
			}

			State = State.NothingToEmulate;
		}
		#endregion Private methods

		#region IConnectionStateDependent

		/// <inheritdoc />
		public ConnectionDependency GetConnectionStateDependency()
		{
			return new ConnectionDependency()
			{
				Behavior = ConnectionDependencyBehavior.StopAllDependentConnectionsWhenDisconnectedAndReconnectThemWhenConnected,
				DependentConnectionsIds = symbols.Where(item => item.Symbol is not null).Select(item => item.Symbol!.ConnectionId).ToArray(),
			};
		}

		/// <inheritdoc />
		void IConnectionStateDependent.OnConnectionStateChanged(Connection source, ConnectionStateChangedEventArgs eventArgs)
		{

			if (eventArgs.NewState == ConnectionState.Connected)
			{
				// On reconnect each item's symbol is looked up again from its create info, so
				// items that held a not-yet-loaded symbol get the loaded one before readiness is
				// checked.
				foreach (var symbol in SymbolItems.Where(item => item.Symbol is not null).Where(item => item.Symbol!.ConnectionId == source.Id))
				{
					symbol.Symbol = Core.Instance.GetSymbol(symbol.Symbol!.CreateInfo());
				}
			}

			switch (State)
			{
				// ReadyToRun means a run is waiting on feeds; it starts in the background once no
				// unloaded symbol lacks a connected connection.
				case State.ReadyToRun:
					if (!NotAllConnectionsIsConnected)
					{
						Task.Factory.StartNew(RunEmulation);
					}
					break;

				// A running emulation whose feed is no longer connected falls back to ReadyToRun,
				// so the ReadyToRun case restarts it on the next reconnect.
				case State.IsRunning:
					if (NotAllConnectionsIsConnected)
					{
						State = State.ReadyToRun;
					}
					break;

				default:
					UpdateState();
					break;
			}

			// Runs after the state switch, so a dropped or failed feed removes the emulation
			// connection even when the switch only moved State back to ReadyToRun.
			if (eventArgs.NewState == ConnectionState.Disconnected || eventArgs.NewState == ConnectionState.Fail)
			{
				DisposeConnection();
			}
		}
		#endregion IConnectionStateDependent
	}
}
