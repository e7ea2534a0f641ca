/*
 * Manages a copy-trading bot: its own connection and account, a list of dependency entries, and
 * one copy algorithm picked by AlgorithmType. The Settings getter saves the bot's identity, symbol
 * map, dependencies and algorithm choice, and the setter rebuilds them from a saved list.
 * Initialize creates the file logger, subscribes the bot to its own property changes and starts
 * the algorithm; before it runs, AlgorithmType changes are only stored. Connection state changes
 * and activity toggles are passed on to the dependencies. When the algorithm stops, the bot is
 * deactivated and saved through the repository, and Dispose releases what Initialize set up.
 */
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.Logging;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using LocalCopyTradingPanel.Misc;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using TradingPlatform.PresentationLayer.Plugins;

namespace LocalCopyTradingPanel.CopyTrading;

internal partial class LocalCopyTradingBot : LocalCopyTradingEntity, TradingPlatform.BusinessLayer.IUniqueID, ILocalCopyParentContext, ICopyTrader
{
	private string _name;

	private string _description;

	/// <summary>
	/// Never null: the constructor sets it to an empty array, and the Settings setter replaces it
	/// only with a rebuilt array.
	/// </summary>
	private CopyTradersReversePosition[] _dependencies;

	private CopyTradingAlgorithmType _algorithmType;

	private ICopyAlgorithm _algorithm;

	/// <summary>
	/// The folder the logger currently writes under; UpdateLogsFolder compares a freshly computed
	/// path against it to decide whether to move the logs.
	/// </summary>
	private string _logsFolderPath;

	private readonly LocalCopyTradingBotSettings _botSettings;

	/// <summary>
	/// Set at the end of Initialize; until then the AlgorithmType setter only stores the value and
	/// does not create an algorithm.
	/// </summary>
	private bool _isInitialized;

	public string UniqueId { get; private set; }

	[TradingPlatform.BusinessLayer.DataBinding.Bindable("name")]
	public string Name
	{
		get
		{
			return _name;
		}
		set
		{
			base.SetValue(ref _name, value);
		}
	}

	string ILocalCopyParentContext.BotName => Name;

	[TradingPlatform.BusinessLayer.DataBinding.Bindable("description")]
	public string Description
	{
		get
		{
			return _description;
		}
		set
		{
			base.SetValue(ref _description, value);
		}
	}

	[TradingPlatform.BusinessLayer.DataBinding.Bindable("items")]
	public CopyTradersReversePosition[] Dependencies
	{
		get
		{
			return _dependencies;
		}
		set
		{
			base.SetValue(ref _dependencies, value);
		}
	}

	/// <summary>
	/// Keeps only dependencies that are active, have an account, and whose account state is Real.
	/// </summary>
	public IEnumerable<CopyTradersReversePosition> ActiveDependencies => Dependencies.Where((e) => e.IsActive && e.Account != null && e.Account.State == TradingPlatform.BusinessLayer.BusinessObjectState.Real);

	public override TradingPlatform.BusinessLayer.Connection Connection
	{
		get
		{
			return base.Connection;
		}
		set
		{
			// The new connection is passed to the running algorithm before conflicts are checked.
			// A dependency that was distinct may now share the bot's connection and account.
			base.Connection = value;
			if (_algorithm != null)
			{
				_algorithm.ParentConnection = value;
			}
			ResetConflictingDependencies();
		}
	}

	public ILocalCopyLogger Logger { get; private set; }

	internal DateTime? ClearLogsDateTime { get; set; }

	private CopyTradingAlgorithmType AlgorithmType
	{
		get
		{
			return _algorithmType;
		}
		set
		{
			// Setting the same type again does nothing while an algorithm exists. Before the first
			// algorithm exists, the value is still stored.
			if (_algorithm != null && _algorithmType == value)
			{
				return;
			}
			_algorithmType = value;
			if (!_isInitialized)
			{
				return;
			}
			CreateAlgorithm();
		}
	}

	LocalCopyTradingBotSettings ILocalCopyParentContext.Settings => _botSettings;

	public event EventHandler<LocalCopyTradingEventArgs> Event;

	public LocalCopyTradingBot()
	{
		UniqueId = Guid.NewGuid().ToShortString();
		Dependencies = Array.Empty<CopyTradersReversePosition>();
		SymbolsMapper = new CopyTradingSymbolsMapper(null);
		_botSettings = new LocalCopyTradingBotSettings();
		// Runs before Initialize, so this only records the type; no algorithm is created here.
		AlgorithmType = CopyTradingAlgorithmType.PortfolioCopying;
	}

	public void Initialize()
	{
		// Saved so UpdateLogsFolder can later move logs from this folder when Name changes the
		// computed path.
		_logsFolderPath = GetLogsFolderPath();
		string path = System.IO.Path.Combine(_logsFolderPath, a.bd.쓙());
		Logger = new LocalCopyLogger(new TradingPlatform.BusinessLayer.LoggerConfig
		{
			LoggerName = Name + a.bd.쒇쓱() + UniqueId + a.bd.쓱(),
			OutputFolderPath = path,
			Scope = TradingPlatform.BusinessLayer.LoggerScope.File
		}, _botSettings);
		Logger.NewLog += new System.EventHandler<global::LocalCopyTradingPanel.Misc.LocalCopyTradingEventArgs>(OnLoggerNewLog);
		base.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(OnBotPropertyChanged);
		// The logger must already exist because the algorithm receives this bot as its parent
		// context. _isInitialized is set only afterwards, so AlgorithmType changes during setup
		// cannot create a second algorithm.
		CreateAlgorithm();
		_isInitialized = true;
		Logger.DebugLog(Connection?.Name, a.bd.쒇쓃(), a.bd.쒇쒡());
	}

	private void CreateAlgorithm()
	{
		// Stops and disposes any previous algorithm before replacing it, so only one algorithm is
		// attached to the bot at a time.
		DisposeAlgorithm();
		ICopyAlgorithm algorithm;
		if (AlgorithmType == CopyTradingAlgorithmType.RequestCopying)
		{
			algorithm = new 쓠쒐(this);
		}
		else
		{
			algorithm = new 쓠쓑(this);
		}
		_algorithm = algorithm;
		_algorithm.ParentConnection = Connection;
		_algorithm.Start();
		// The stopped handler is attached after Start.
		_algorithm.AddStoppedHandler(new EventHandler(OnAlgorithmStopped));
	}

	private void DisposeAlgorithm()
	{
		if (_algorithm == null)
		{
			return;
		}
		// A new delegate for the same instance method compares equal to the one added in
		// CreateAlgorithm, so this removal works.
		_algorithm.RemoveStoppedHandler(new EventHandler(OnAlgorithmStopped));
		_algorithm.Dispose();
	}

	protected internal override void ReinitializeCache()
	{
		foreach (CopyTradersReversePosition dependency in Dependencies)
		{
			dependency.ReinitializeCache();
		}
		base.ReinitializeCache();
	}

	public override bool IsOrderLinked(string orderId)
	{
		// The bot owns no orders itself; an order is linked when any dependency reports it.
		return Dependencies.Any((e) => e.IsOrderLinked(orderId));
	}

	public override void OnConnectionStateChanged(TradingPlatform.BusinessLayer.Connection connection, TradingPlatform.BusinessLayer.ConnectionStateChangedEventArgs e)
	{
		base.OnConnectionStateChanged(connection, e);
		if (!IsActive)
		{
			return;
		}
		// Dependencies on other connections have their symbol maps refreshed on every state change
		// of any connection while the bot is active.
		IEnumerable<CopyTradersReversePosition> enumerable = Dependencies.Where((d) => d.ConnectionId != ConnectionId);
		foreach (CopyTradersReversePosition item in enumerable)
		{
			item.SymbolsMapper.UpdateMaps();
		}
		// With no dependencies, All returns true and the method returns here, as it does when
		// every dependency shares the bot's connection.
		if (Dependencies.All((d) => d.ConnectionId == ConnectionId))
		{
			return;
		}
		// Ignores connections that neither the bot nor any dependency uses.
		if (connection.Id != ConnectionId && Dependencies.All((d) => d.ConnectionId != connection.Id))
		{
			return;
		}
		switch (e.NewState)
		{
		case TradingPlatform.BusinessLayer.ConnectionState.Disconnected:
		case TradingPlatform.BusinessLayer.ConnectionState.Disconnecting:
		case TradingPlatform.BusinessLayer.ConnectionState.ConnectionLost:
		{
			// Only a drop from Connected prompts the user. Any answer other than Yes deactivates
			// the bot.
			if (e.PreviousState == TradingPlatform.BusinessLayer.ConnectionState.Connected)
			{
				TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.ShowConfirmation($"{connection.Name}{a.bd.쒁()}{TradingPlatform.BusinessLayer.loc._(a.bd.쒇쒪())}{a.bd.쒨()}{Name}{a.bd.쒇쒣()}", (result) =>
				{
					if (result == TradingPlatform.PresentationLayer.Plugins.MessageBoxResult.Yes)
					{
						return;
					}
					IsActive = false;
				});
			}
			break;
		}
		}
	}

	public override string ToString()
	{
		return Connection?.Name;
	}

	public override void Dispose()
	{
		// Algorithm and logger are released before Connection is set to null; that setter still
		// runs ResetConflictingDependencies, which logs only where the bot has a logger.
		base.Dispose();
		DisposeAlgorithm();
		base.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnBotPropertyChanged);
		if (Logger != null)
		{
			Logger.NewLog -= new System.EventHandler<global::LocalCopyTradingPanel.Misc.LocalCopyTradingEventArgs>(OnLoggerNewLog);
			Logger.Dispose();
		}
		// Goes through the Connection setter, so the algorithm is updated and conflict checking
		// runs once more.
		Connection = null;
		foreach (CopyTradersReversePosition dependency in Dependencies)
		{
			dependency.Dispose();
		}
	}

	private void OnBotPropertyChanged(object sender, PropertyChangedEventArgs args)
	{
		string propertyName = args.PropertyName;
		// Activity changes are handled first; the other recognised property triggers a move of the
		// logs folder.
		if (propertyName == a.bd.쓢쓑())
		{
			OnActivityChanged();
			return;
		}
		if (!(propertyName == a.bd.쓢쓴()))
		{
			return;
		}
		UpdateLogsFolder();
	}

	private void OnAlgorithmStopped(object sender, EventArgs args)
	{
		IsActive = false;
		// Saves the deactivated state so it survives beyond this session.
		LocalCopyTradingBotRepository.Instance.Set(this);
	}

	public void ResetConflictingDependencies()
	{
		// A dependency conflicts when it uses the bot's connection and the same account id. If
		// both accounts are null, the ids compare equal, so such an entry is also reset and
		// logged.
		CopyTradersReversePosition[] conflicting = Dependencies.Where(IsSameAccount).ToArray();
		if (!conflicting.Any())
		{
			return;
		}
		foreach (CopyTradersReversePosition dependency in conflicting)
		{
			// Clearing the account keeps the entry but removes it from ActiveDependencies.
			dependency.Account = null;
			Logger?.LogError(dependency.ToString(), a.bd.쒇쓆(), null, a.bd.쒇쓲());
		}
	}

	public List<TradingPlatform.BusinessLayer.LocalCopyTradingLoggerEvent> GetHistory(DateTime from, DateTime to)
	{
		// Requires Initialize to have run, because Logger is created there.
		return Logger.GetHistory(from, to);
	}

	private bool IsSameAccount(CopyTradersReversePosition dependency)
	{
		if (dependency.ConnectionId == ConnectionId)
		{
			return dependency.Account?.Id == Account?.Id;
		}
		return false;
	}

	private void OnActivityChanged()
	{
		if (IsActive)
		{
			// ToString supplies the connection name, which may be null, as the log source.
			Logger.LogSystem(ToString(), TradingPlatform.BusinessLayer.loc._(a.bd.쒇쓥()), a.bd.쒇쒺());
		}
		else
		{
			Logger.LogSystem(ToString(), TradingPlatform.BusinessLayer.loc._(a.bd.쒇쒧()), a.bd.쒇쒺());
			// When the bot is deactivated, every dependency forgets its linked orders, so
			// IsOrderLinked returns false for them afterwards.
			foreach (CopyTradersReversePosition dependency in Dependencies)
			{
				dependency.ClearLinkedOrders();
			}
		}
		// The algorithm is told about both activation and deactivation.
		_algorithm.FollowActivity();
	}

	private void UpdateLogsFolder()
	{
		// The path is built from Name and UniqueId, so a rename gives a different folder.
		string logsFolderPath = GetLogsFolderPath();
		if (_logsFolderPath == logsFolderPath)
		{
			return;
		}
		// The logger is switched to the new folder before the old content is copied. If copying or
		// deleting throws, the error goes to the platform log and the new path is still recorded.
		Logger.ChangeFolderPath(System.IO.Path.Combine(logsFolderPath, a.bd.쓙()));
		try
		{
			TradingPlatform.BusinessLayer.FilesHelper.CopyFolder(_logsFolderPath, logsFolderPath);
			System.IO.Directory.Delete(_logsFolderPath, recursive: true);
		}
		catch (Exception ex)
		{
			TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
		}
		_logsFolderPath = logsFolderPath;
	}

	private string GetLogsFolderPath()
	{
		return System.IO.Path.Combine(TradingPlatform.BusinessLayer.FilesHelper.PathLogsFolder, a.bd.쒇쓚(), Name + a.bd.쒇쓱() + UniqueId + a.bd.쓱());
	}

	private void OnLoggerNewLog(object sender, LocalCopyTradingEventArgs args)
	{
		Event?.Invoke(this, args);
	}

	public override IList<TradingPlatform.BusinessLayer.SettingItem> Settings
	{
		get
		{
			IList<TradingPlatform.BusinessLayer.SettingItem> settings = base.Settings;
			// Identity, name, description, symbol map and dependencies are hidden items. Only the
			// algorithm selector and the bot settings appended below are shown to the user.
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemString(a.bd.쒇쓣(), UniqueId)
			{
				VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.Hidden
			});
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemString(a.bd.쒴(), Name)
			{
				VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.Hidden
			});
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemString(a.bd.쒆(), Description)
			{
				VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.Hidden
			});
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemGroup(a.bd.쒇쒭(), SymbolsMapper.Settings)
			{
				VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.Hidden
			});
			// Each dependency's settings are wrapped in its own group; the setter unwraps them the
			// same way.
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemGroup(a.bd.쒇쓇(), Dependencies.Select<CopyTradersReversePosition, TradingPlatform.BusinessLayer.SettingItem>((e) => new TradingPlatform.BusinessLayer.SettingItemGroup(a.bd.쒇쓦(), e.Settings)).ToList())
			{
				VisibilityMode = TradingPlatform.BusinessLayer.VisibilityMode.Hidden
			});
			// One option per enum value, showing its localized description and holding the enum's
			// integer value.
			List<TradingPlatform.BusinessLayer.SelectItem> values = Enum.GetValues<CopyTradingAlgorithmType>().Select((CopyTradingAlgorithmType e) => new TradingPlatform.BusinessLayer.SelectItem(TradingPlatform.BusinessLayer.loc._(e.GetDescription()), (int)e)).ToList();
			settings.Add(new TradingPlatform.BusinessLayer.SettingItemSelectorLocalized(a.bd.쓀쑻(), (int)AlgorithmType, values)
			{
				Text = TradingPlatform.BusinessLayer.loc._(a.bd.쒇쒚())
			});
			settings.AddRange(_botSettings.Settings);
			return settings;
		}
		set
		{
			base.Settings = value;
			// The current values serve as defaults, so items missing from the list leave these
			// properties unchanged.
			UniqueId = value.GetValueOrDefault(UniqueId, a.bd.쒇쓣());
			Name = value.GetValueOrDefault(Name, a.bd.쒴());
			Description = value.GetValueOrDefault(Description, a.bd.쒆());
			IList<TradingPlatform.BusinessLayer.SettingItem> symbolsMapperSettings;
			// A list with more than one item but no algorithm item is treated as RequestCopying.
			// Otherwise the stored integer is used, with 1 as the default when the item is absent.
			if (value.Count > 1 && !value.TryGetValue(a.bd.쓀쑻(), out int _))
			{
				AlgorithmType = CopyTradingAlgorithmType.RequestCopying;
			}
			else
			{
				AlgorithmType = (CopyTradingAlgorithmType)value.GetValueOrDefault(1, a.bd.쓀쑻());
			}
			// The full list is handed to the bot settings, which pick out their own items.
			_botSettings.Settings = value;
			if (value.TryGetValue(a.bd.쒇쒭(), out symbolsMapperSettings))
			{
				SymbolsMapper.Settings = symbolsMapperSettings;
			}
			// Dependencies are replaced only when the group exists and holds a list; otherwise the
			// current array is kept.
			if (value.TryGetItemByName(a.bd.쒇쓇(), out TradingPlatform.BusinessLayer.SettingItem dependenciesItem))
			{
				IList<TradingPlatform.BusinessLayer.SettingItem> dependencyItems = dependenciesItem.Value as IList<TradingPlatform.BusinessLayer.SettingItem>;
				if (dependencyItems != null)
				{
					List<CopyTradersReversePosition> dependencies = new List<CopyTradersReversePosition>();
					foreach (TradingPlatform.BusinessLayer.SettingItem dependencyItem in dependencyItems)
					{
						// Items whose value is not a settings list are skipped rather than
						// creating empty dependencies.
						if (!(dependencyItem.Value is IList<TradingPlatform.BusinessLayer.SettingItem> dependencySettings))
						{
							continue;
						}
						CopyTradersReversePosition dependency = new CopyTradersReversePosition(this)
						{
							Settings = dependencySettings
						};
						dependencies.Add(dependency);
					}
					Dependencies = dependencies.ToArray();
				}
			}
		}
	}
}
