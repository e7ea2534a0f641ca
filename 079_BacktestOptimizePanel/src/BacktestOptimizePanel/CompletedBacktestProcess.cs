/*
 * Builds the context menu and the visualization connection for a backtest run that has already
 * finished. The abstract base holds the architecture and a visualization connection that is null
 * when no visualization runs. While that connection exists, the base turns each symbol of the
 * backtesting environment into a menu item whose sub-items open plugins for it. The completed
 * process creates that connection on start, configured with the architecture's filter provider and
 * symbols, and disconnects and removes it on stop. Its context menu enables start or stop from the
 * connection state and then appends the symbol items.
 */
namespace BacktestOptimizePanel
{
	using EmulatorBasedHelper.CustomRequests;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Utils;
	using TradingPlatform.PresentationLayer.Plugins;

    abstract partial class BacktestProcessBase
	{
		public Action<string> MessageHandler;
		private BacktestingIterationOptions iterationOptions;
		protected readonly BacktestArchitecture architecture;
		/// <summary>
		/// Shared state: CreateSymbolMenuItems, GetSymbol and IsVisualizationActive all depend on
		/// whether this is set.
		/// </summary>
		protected Connection visualizationConnection;
		public BacktestingIterationOptions bactestingIteractionOptions { get => iterationOptions; protected set => iterationOptions = value; }
		public BacktestProcessBase(BacktestArchitecture practicallyCentralArchitecture)
		{
			this.architecture = practicallyCentralArchitecture;
		}
		public abstract float CurrentProgressValuePercent { get; }
		public abstract DateTime CurrentProgressValueDate { get; }

		public abstract bool IsVisualizationActive { get; }

		public virtual void SetHistoryPlayerSpeed(SetHistoryPlayerSpeedRequest request) { }

		public abstract void StartVisualization();

		public abstract void StopVisualization();

		public abstract NativeContextMenu CreateContextMenu();
		public virtual void Stop()
		{
		}

		protected IEnumerable<NativeMenuItem> CreateSymbolMenuItems()
		{
			if (this.visualizationConnection == null)
				return Array.Empty<NativeMenuItem>();
			// Each unique id is resolved through the visualization connection, and ids that
			// resolve to null are dropped. The menu therefore lists only symbols that connection
			// knows.
			return this.architecture.backtestingEnvironment.SymbolItems.Select(i => i.UniqueId).Select(this.GetSymbol).Where(i => i != null).Select(this.CreateSymbolMenuItem);
		}
		private List<NativeMenuItem> CreateSymbolSubItems(Symbol symbol)
		{

			// The historical and account items are built inline because they pass extra
			// parameters: the environment's From date, or a From–To range plus the symbol's
			// default account. The other items pass only the symbol.
			return new List<NativeMenuItem>
			{
				new NativeMenuItem
				{
					Text = loc._(Strings.HistoricalPluginTitle(), null, Strings.SymbolMenuContext()),
					Action = i => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
					{
						Name = Strings.HistoricalPluginName(),
						Parameters = new PluginParameters(Strings.FromDateParameter(), this.architecture.backtestingEnvironment.From)
							.Add(Strings.SymbolParameter(), symbol)
					})
				},
				CreateOpenPluginItem(Strings.SymbolPlugin1Name(), loc._(Strings.SymbolPlugin1Title(), null, Strings.SymbolMenuContext()), symbol),
				CreateOpenPluginItem(Strings.SymbolPlugin2Name(), loc._(Strings.SymbolPlugin2Title(), null, Strings.SymbolMenuContext()), symbol),
				CreateOpenPluginItem(Strings.SymbolPlugin3Name(), loc._(Strings.SymbolPlugin3Title(), null, Strings.SymbolMenuContext()), symbol),
				new NativeMenuItem
				{
					Text = loc._(Strings.AccountPluginTitle(), null, Strings.SymbolMenuContext()),
					Action = i => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
					{
						Name = Strings.AccountPluginName(),
						Parameters = new PluginParameters(Strings.DateRangeParameter(), new DateTimeRange(this.architecture.backtestingEnvironment.From, this.architecture.backtestingEnvironment.To))
							.Add(Strings.AccountParameter(), symbol.GetDefaultAccount())
					})
				},
				CreateOpenPluginItem(Strings.SymbolPlugin4Name(), loc._(Strings.SymbolPlugin4Title(), null, Strings.SymbolMenuContext()), symbol),
				CreateOpenPluginItem(Strings.SymbolPlugin5Name(), loc._(Strings.SymbolPlugin5Title(), null, Strings.SymbolMenuContext()), symbol),
				CreateOpenPluginItem(Strings.SymbolPlugin6Name(), loc._(Strings.SymbolPlugin6Title(), null, Strings.SymbolMenuContext()), symbol)
			};
		}

		private static NativeMenuItem CreateOpenPluginItem(string pluginName, string title, Symbol symbol)
		{
			return new NativeMenuItem()
			{
				Text = title,
				Action = i => Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
				{
					Name = pluginName,
					Parameters = new PluginParameters(Strings.SymbolParameter(), symbol),
					CommandCallback = (p) =>
					{
						// After a plugin opens, the default account is pushed into it only when it
						// is the account plugin and implements ICurrentAccount.
						if (p.Name == Strings.AccountPluginName())
						{
							if (p is ICurrentAccount currentAccount)
								currentAccount.CurrentAccount = symbol.GetDefaultAccount();
						}
					}
				})
			};
		}

		private Symbol GetSymbol(string id)
		{
			return Core.Instance.GetSymbol(new GetSymbolRequestParameters
			{
				SymbolId = id
			}, visualizationConnection.Id);
		}
		private NativeMenuItem CreateSymbolMenuItem(Symbol s)
		{
			return new NativeMenuItem
			{
				Text = s.Name,
				Items = this.CreateSymbolSubItems(s)
			};
		}
	}
	sealed class CompletedBacktestProcess : BacktestProcessBase
	{
		/// <summary>
		/// A finished run reports a fixed value of 1 and the environment's end date, regardless of
		/// elapsed time.
		/// </summary>
		public override float CurrentProgressValuePercent => 1;
		public override DateTime CurrentProgressValueDate { get => architecture.backtestingEnvironment.To; }
		public override bool IsVisualizationActive => this.visualizationConnection != null;
		public CompletedBacktestProcess(BacktestArchitecture practicallyCentralArchitecture) : base(practicallyCentralArchitecture)
		{
		}

		public override void StartVisualization()
		{
			// Repeated starts are no-ops, so a process holds at most one visualization connection.
			if (this.visualizationConnection != null) return;

			// The metadata id is appended to the connection name and also passed as the third
			// argument.
			var connectionInfo = Core.Instance.Connections.CreateTechnicalConnectionInfo(Strings.ConnectionNamePrefix() + architecture.Metadata.Id, Strings.VisualizationVendorName(), architecture.Metadata.Id);
			var conn = Core.Instance.Connections.CreateConnection(connectionInfo);
			// The field is assigned before connecting, so IsVisualizationActive and the symbol
			// menu see the new connection at once.
			this.visualizationConnection = conn;
			conn.Type = ConnectionType.DataReceiver;

			var settings = conn.Settings;
			// Settings are looked up by name; an item that is missing or of another type yields
			// null through the cast and is skipped.
			var filterProviderSetting = settings.GetItemByName(Strings.FilterProviderSettingName()) as SettingItemString;
			if (filterProviderSetting != null)
				filterProviderSetting.Value = this.architecture.FilterProviderName;
			var symbolsSettings = settings.GetItemByName(Strings.SymbolsSettingName()) as SettingItemObject;
			if(symbolsSettings != null)
			{
				// The symbol list is refreshed first so the connection gets the current symbols.
				// ToDictionary throws if two items share a UniqueId.
				this.architecture.backtestingEnvironment.RefreshSymbols();
                symbolsSettings.Value = this.architecture.backtestingEnvironment.SymbolItems.ToDictionary(i => i.UniqueId, i => i.Symbol);
			}
			// The edited settings are written back before Connect so they apply to this session.
			conn.Settings = settings;
            conn.Connect();
		}

		public override void StopVisualization()
		{
			if (this.visualizationConnection == null) return;
			// The connection is disconnected before it is removed from the core's list. Clearing
			// the field afterwards lets a later start create a fresh connection.
			this.visualizationConnection.Disconnect();
			Core.Instance.Connections.RemoveConnection(this.visualizationConnection);
			this.visualizationConnection = null;
		}

		public override NativeContextMenu CreateContextMenu()
		{
			var menu = new NativeContextMenu()
			{
				Items = new List<NativeMenuItem>
				{
					new NativeMenuItem()
					{
						Text = loc._(Strings.StartVisualizationText(), null, Strings.VisualizationMenuContext()),
						Action = this.OnStartVisualizationClick,
						Enabled = !this.IsVisualizationActive
					},
					new NativeMenuItem()
					{
						Text = loc._(Strings.StopVisualizationText(), null, Strings.VisualizationMenuContext()),
						Action = this.OnStopVisualizationClick,
						Enabled = this.IsVisualizationActive

					},
					new NativeMenuSeparator()
				}
			};
			// AddRange enumerates the symbol sequence immediately. The sequence is empty when no
			// visualization connection exists.
			menu.Items.AddRange(this.CreateSymbolMenuItems());
			return menu;
		}
		private void OnStartVisualizationClick(NativeMenuItem item)
		{
			this.StartVisualization();

		}
		private void OnStopVisualizationClick(NativeMenuItem item)
		{
			this.StopVisualization();
		}
	}
}
