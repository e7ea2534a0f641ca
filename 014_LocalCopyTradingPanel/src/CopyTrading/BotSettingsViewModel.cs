/*
 * Edit-screen view model for a local copy-trading bot. Load copies the bot's name, description,
 * visible settings, source connection and account, follower list and symbol map into its own
 * fields and leaves the bot untouched. Edits through the setters, the follower models and the
 * symbol map set WasChanged and run Validate, which fills Warning. IsSaveAllowed is true only when
 * Warning is empty and something changed. Save writes the copies back to the bot and passes it to
 * OnSaveCallback. Load must run before Edit, AddDependency or Save, since they read editedBot and
 * SymbolsMap; Detach and Dispose remove the handlers that Load and AddDependency attach.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using a;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using LocalCopyTradingPanel.Models;
using LocalCopyTradingPanel.ViewControllers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.DataBinding.Mvvm;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;

namespace LocalCopyTradingPanel.CopyTrading
{
	/// <summary>
	/// Keeps its own copies of the bot's data; the bot itself is changed only in Save.
	/// </summary>
	internal class BotSettingsViewModel : BindableEntity, ICustomizable, IDisposable
	{
		[Bindable("name")]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.SetValue<string>(ref this.name, value, null, bd.쓢쓴());
			}
		}

		[Bindable("description")]
		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.SetValue<string>(ref this.description, value, null, bd.쓢쒇());
			}
		}

		[Bindable("connections")]
		public ConnectionInfo[] Connections
		{
			get
			{
				return this.connections;
			}
			set
			{
				this.SetValue<ConnectionInfo[]>(ref this.connections, value, null, bd.쓢쑻());
			}
		}

		[Bindable("connection")]
		public ConnectionInfo SelectedConnection
		{
			get
			{
				return this.selectedConnection;
			}
			set
			{
				// Setting the connection reloads Accounts, and the Accounts setter may then
				// replace SelectedAccount, so any account chosen before this line can be lost.
				this.SetValue<ConnectionInfo>(ref this.selectedConnection, value, null, bd.쓢쒁());
				this.UpdateAccounts();
			}
		}

		[Bindable("accounts")]
		public Account[] Accounts
		{
			get
			{
				return this.accounts;
			}
			set
			{
				// SelectedAccount is reset only when SetValue reports a change. It becomes the
				// first account by name, or null when Accounts is null.
				if (this.SetValue<Account[]>(ref this.accounts, value, null, bd.쓢쓺()))
				{
					this.SelectedAccount = this.Accounts?.FirstOrDefault<Account>();
				}
			}
		}

		[Bindable("account")]
		public Account SelectedAccount
		{
			get
			{
				return this.selectedAccount;
			}
			set
			{
				this.SetValue<Account>(ref this.selectedAccount, value, null, bd.쓢쓠());
			}
		}

		[Bindable("items")]
		public ObservableCollection<DependencyAccountModel> Dependencies
		{
			get
			{
				return this.dependencies;
			}
			set
			{
				this.SetValue<ObservableCollection<DependencyAccountModel>>(ref this.dependencies, value, null, bd.쓢쒤());
			}
		}

		[Bindable("warning")]
		public string Warning
		{
			get
			{
				return this.warning;
			}
			set
			{
				// Every Validate ends here, so IsSaveAllowed is refreshed after each check.
				this.SetValue<string>(ref this.warning, value, null, bd.쓢쓖());
				this.UpdateIsSaveAllowed();
			}
		}

		[Bindable("botNameError")]
		public string BotNameError
		{
			get
			{
				return this.botNameError;
			}
			set
			{
				this.SetValue<string>(ref this.botNameError, value, null, bd.쓢쓯());
			}
		}

		[Bindable("isAllowed")]
		public bool IsSaveAllowed
		{
			get
			{
				return this.isSaveAllowed;
			}
			set
			{
				this.SetValue<bool>(ref this.isSaveAllowed, value, null, bd.쓢쒉());
			}
		}

		[Bindable("mapsButtonText")]
		public string MapsButtonText
		{
			get
			{
				return this.mapsButtonText;
			}
			set
			{
				this.SetValue<string>(ref this.mapsButtonText, value, null, bd.쓢쒊());
			}
		}

		/// <summary>
		/// The command properties are private and reached by the view only through their Bindable
		/// names; each command is created once in the constructor.
		/// </summary>
		[Bindable("editCommand")]
		private ICommand EditCommand
		{
			get
			{
				return this.editCommand;
			}
		}

		[Bindable("changedCommand")]
		private ICommand SettingsChangedCommand
		{
			get
			{
				return this.settingsChangedCommand;
			}
		}

		[Bindable("addCommand")]
		private ICommand AddDependencyCommand
		{
			get
			{
				return this.addDependencyCommand;
			}
		}

		[Bindable("deleteCommand")]
		private ICommand DeleteDependencyCommand
		{
			get
			{
				return this.deleteDependencyCommand;
			}
		}

		[Bindable("openSymbolsMappingScreenCommand")]
		private ICommand OpenSymbolsMappingScreenCommand
		{
			get
			{
				return this.openSymbolsMappingScreenCommand;
			}
		}

		[Bindable("command")]
		private ICommand SaveCommand
		{
			get
			{
				return this.saveCommand;
			}
		}

		[Bindable("cancelCommand")]
		private ICommand CancelCommand
		{
			get
			{
				return this.cancelCommand;
			}
		}

		/// <summary>
		/// cancelAction is wrapped as it is, so the caller decides what cancel does. settings
		/// starts as an empty list so the Settings setter works before Load.
		/// </summary>
		public BotSettingsViewModel(Action<object> cancelAction)
		{
			this.editCommand = new BindingCommand(new Action<object>(this.Edit), null);
			this.settingsChangedCommand = new BindingCommand(new Action<object>(this.OnSettingsChanged), null);
			this.addDependencyCommand = new BindingCommand(new Action<object>(this.AddDependency), null);
			this.deleteDependencyCommand = new BindingCommand(new Action<object>(this.DeleteDependency), null);
			this.openSymbolsMappingScreenCommand = new BindingCommand(new Action<object>(this.OpenSymbolsMappingScreen), null);
			this.saveCommand = new BindingCommand(new Action<object>(this.Save), null);
			this.cancelCommand = new BindingCommand(cancelAction, null);
			// Routes this object's own setter notifications to OnOwnPropertyChanged, which drives
			// change tracking and validation.
			base.PropertyChanged += this.OnOwnPropertyChanged;
			this.settings = new List<SettingItem>();
		}

		public void Load(LocalCopyTradingBot bot)
		{
			// While isLoading is true the change handlers return at once, so filling the
			// properties below neither marks the form changed nor validates.
			this.isLoading = true;
			// True when the bot is already in LocalCopyTradingBotRepository.Instance. An unregistered bot starts as changed
			// (WasChanged = !isRegistered), so Save is allowed as soon as the input is valid.
			bool isRegistered = LocalCopyTradingBotRepository.Instance.Any((LocalCopyTradingBot e) => e.UniqueId == bot.UniqueId);
			this.editedBot = bot;
			this.Name = bot?.Name;
			this.Description = bot?.Description;
			List<SettingItem> editedSettings;
			if (bot == null)
			{
				editedSettings = null;
			}
			else
			{
				IEnumerable<SettingItem> settings = bot.Settings;
				if (settings == null)
				{
					editedSettings = null;
				}
				else
				{
					// Only Visible settings are kept. Save assigns this list back as the bot's
					// Settings, so after a save the bot holds just these.
					IEnumerable<SettingItem> visibleSettings = from e in settings
					where e.VisibilityMode == VisibilityMode.Visible
					select e;
					IEnumerable<SettingItem> copiedSettings = ((visibleSettings != null) ? visibleSettings.DeepCopy() : null);
					editedSettings = ((copiedSettings != null) ? copiedSettings.ToList<SettingItem>() : null);
				}
			}
			// A null bot or null Settings gives an empty list, never null.
			this.settings = (editedSettings ?? new List<SettingItem>());
			// Only connections in the Connected state are offered as the source.
			this.Connections = Core.Instance.Connections.ConnectionsInfo.Where((ConnectionInfo e) => e.ConnectionState == ConnectionState.Connected).ToArray<ConnectionInfo>();
			// A registered bot without a connection keeps null, while a new one gets the first
			// connected connection. Either way the setter reloads Accounts.
			this.SelectedConnection = bot?.Connection?.Info ?? (isRegistered ? null : this.Connections.FirstOrDefault<ConnectionInfo>());
			// The bot's own account wins over the first account that the connection setter just
			// picked.
			this.SelectedAccount = bot?.Account ?? this.Accounts?.FirstOrDefault<Account>();
			this.Dependencies = new ObservableCollection<DependencyAccountModel>((bot?.Dependencies ?? Array.Empty<CopyTradersReversePosition>()).Select((CopyTradersReversePosition e) => new DependencyAccountModel(e)));
			// Edits go to a Clone of the bot's mapper, or to a new mapper when the bot has none.
			this.SymbolsMap = ((bot?.SymbolsMapper?.Clone() as ICopyTradingSymbolsMapper) ?? new CopyTradingSymbolsMapper(null));
			// Handlers are attached while isLoading is still true, so nothing fires yet.
			foreach (DependencyAccountModel dependency in this.Dependencies)
			{
				dependency.PropertyChanged += this.OnDependencyPropertyChanged;
			}
			this.UpdateMapsButtonText();
			this.isLoading = false;
			// Validate runs after isLoading is cleared so that its setters take effect. WasChanged
			// is set afterwards and recomputes IsSaveAllowed again.
			this.Validate();
			this.WasChanged = !isRegistered;
			LocalCopyTradingBot currentBot = this.editedBot;
			if (currentBot != null)
			{
				// Lets the bot's own changes revalidate the form; OnBotPropertyChanged reacts to a
				// single property name only.
				currentBot.PropertyChanged += this.OnBotPropertyChanged;
			}
		}

		/// <summary>
		/// Refreshes the enabled/total count on the maps button and marks the form changed after
		/// SymbolsMap was edited.
		/// </summary>
		internal void OnSymbolsMapChanged()
		{
			this.UpdateMapsButtonText();
			this.WasChanged = true;
		}

		/// <summary>
		/// Passes this view model and SettingsChangedCommand to the opened plugin. The marker is
		/// taken from editedBot's hash code, so Load must have set a bot.
		/// </summary>
		private void Edit(object e)
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = bd.쓢쓛(),
				Parameters = new PluginParameters(bd.쓢쓸(), this).Add(bd.쒤(), this.Name + bd.쓢쒄()).Add(bd.쓢쒓(), this.SettingsChangedCommand),
				Marker = this.editedBot.GetHashCode().ToString()
			});
		}

		private void OnSettingsChanged(object e)
		{
			this.WasChanged = true;
		}

		/// <summary>
		/// The follower connection is the first connected one, by name, with the same vendor and
		/// group as the source connection.
		/// </summary>
		private void AddDependency(object e)
		{
			Connection connection = (from c in Core.Instance.Connections.Connected
			where this.IsSameVendorAndGroup(c)
			orderby c.Name
			select c).FirstOrDefault<Connection>();
			// The new follower model is built from the screen's shared SymbolsMap.
			DependencyAccountModel dependency = new DependencyAccountModel(this.SymbolsMap);
			dependency.IsActive = true;
			dependency.ConnectionId = ((connection != null) ? connection.Id : null);
			// Picks the first account by name that is neither the source account nor used by
			// another follower. With no matching connection the source is empty, so no account is
			// picked.
			dependency.Account = (((connection == null) ? null : ((connection.BusinessObjects != null) ? connection.BusinessObjects.Accounts : null)) ?? Enumerable.Empty<Account>()).Except(this.Dependencies.Select((DependencyAccountModel e) => e.Account).Concat(new Account[]
			{
				this.SelectedAccount
			})).OrderBy((Account e) => e.Name).FirstOrDefault<Account>();
			// Starts in Multiplier mode with factor 1.0.
			dependency.QuantityMode = LocalCopyTradingQuantityMode.Multiplier;
			dependency.QuantityMultiplier = 1.0;
			// One entry per parent map, keyed by ParentSymbol.ComplexId, disabled and with no
			// child symbol. With three parent maps the follower gets three disabled entries.
			// ToDictionary throws if two maps share a ComplexId.
			dependency.SymbolsMapper.SetSymbolsMap(this.SymbolsMap.Maps.ToDictionary((LocalCopySymbolMap e) => e.ParentSymbol.ComplexId, delegate(LocalCopySymbolMap e)
			{
				LocalCopySymbolMap result = new LocalCopySymbolMap();
				result.Enabled = false;
				result.ParentSymbol = e.ParentSymbol;
				return result;
			}));
			// Adding to the collection does not pass through OnDependencyPropertyChanged. The
			// handler is attached afterwards, so later edits of this follower mark the form
			// changed and revalidate.
			this.Dependencies.Add(dependency);
			dependency.PropertyChanged += this.OnDependencyPropertyChanged;
		}

		/// <summary>
		/// The command parameter must be a ViewController whose BindingContext is a
		/// LocalCopyTradingDependencyViewController, whose own BindingContext is the follower
		/// model. Any other parameter is ignored.
		/// </summary>
		private void DeleteDependency(object e)
		{
			ViewController viewController = e as ViewController;
			DependencyAccountModel dependency;
			if (viewController == null)
			{
				dependency = null;
			}
			else
			{
				LocalCopyTradingDependencyViewController dependencyViewController = viewController.BindingContext as LocalCopyTradingDependencyViewController;
				dependency = ((dependencyViewController != null) ? dependencyViewController.BindingContext : null) as DependencyAccountModel;
			}
			if (dependency == null)
			{
				return;
			}
			this.Dependencies.Remove(dependency);
			// Unhooked so that a removed follower no longer triggers validation.
			dependency.PropertyChanged -= this.OnDependencyPropertyChanged;
		}

		private void OpenSymbolsMappingScreen(object e)
		{
			Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
			{
				Name = bd.쒵(),
				Parameters = new PluginParameters(bd.쓴(), this)
			});
		}

		/// <summary>
		/// Requires Load to have set editedBot. Every field is written even if unchanged.
		/// </summary>
		private void Save(object e)
		{
			this.editedBot.Name = this.Name;
			this.editedBot.Description = this.Description;
			this.editedBot.Settings = this.settings;
			this.editedBot.ConnectionId = this.SelectedConnection?.ConnectionId;
			this.editedBot.Account = this.SelectedAccount;
			// The bot gets a Clone of SymbolsMap rather than the instance this screen keeps
			// editing.
			this.editedBot.SymbolsMapper = ((ICloneable)this.SymbolsMap)?.Clone() as ICopyTradingSymbolsMapper;
			// Each follower model is turned into a new CopyTradersReversePosition tied to
			// editedBot.
			this.editedBot.Dependencies = this.Dependencies.Select(new Func<DependencyAccountModel, CopyTradersReversePosition>(this.ToDependency)).ToArray<CopyTradersReversePosition>();
			this.OnSaveCallback?.Invoke(this.editedBot);
		}

		private void UpdateAccounts()
		{
			// Accounts are sorted by name. They are null when the connection or its
			// BusinessObjects is missing, which clears SelectedAccount.
			Connection connection = Core.Instance.Connections[this.SelectedConnection?.ConnectionId];
			this.Accounts = ((connection == null || connection.BusinessObjects == null) ? null : connection.BusinessObjects.Accounts.OrderBy((Account e) => e.Name).ToArray<Account>());
		}

		private void Validate()
		{
			this.Warning = this.GetWarning();
		}

		/// <summary>
		/// Checks run in order and the first failure is returned; null means valid. BotNameError is
		/// cleared only when Name is non-empty, so an error from an earlier run stays while Name is
		/// empty.
		/// </summary>
		private string GetWarning()
		{
			if (string.IsNullOrEmpty(this.Name))
			{
				return loc._(bd.쓢쒦(), null, bd.쓢쓧());
			}
			this.BotNameError = null;
			char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
			// Name characters that are invalid in a file name are rejected; for example "a/b"
			// yields ['/'].
			char[] invalidChars = this.Name.Where((char e) => invalidFileNameChars.Contains(e)).ToArray<char>();
			if (invalidChars.Length != 0)
			{
				this.BotNameError = loc._(bd.쓢쓗(), null, bd.쓢쓧()) + bd.쒁() + string.Join<char>(bd.쓢쒷(), invalidChars).TrimEnd(new char[]
				{
					',',
					' '
				});
				return loc._(bd.쓢쓝(), null, bd.쓢쓧());
			}
			// Names must be unique in the repository, ignoring the bot being edited.
			if (LocalCopyTradingBotRepository.Instance.Any((LocalCopyTradingBot e) => e.Name == this.Name && e != this.editedBot))
			{
				return loc._(bd.쓢쒙(), null, bd.쓢쓧());
			}
			if (this.SelectedConnection == null)
			{
				return loc._(bd.쓢쓍(), null, bd.쓢쓧());
			}
			// The source connection's VendorName must appear in supportedVendors.
			if (!this.supportedVendors.Contains(this.selectedConnection.VendorName))
			{
				return loc._(bd.쓢쓞(), null, bd.쓢쓧());
			}
			if (this.SelectedAccount == null)
			{
				return loc._(bd.쓢쓐(), null, bd.쓢쓧());
			}
			// With three followers lacking a connection the message starts with the count 3. With
			// exactly one, it uses that follower's 1-based position, so the second follower gives
			// 2.
			DependencyAccountModel[] withoutConnection = this.Dependencies.Where((DependencyAccountModel e) => e.Connection == null).ToArray<DependencyAccountModel>();
			if (withoutConnection.Length > 1)
			{
				return $"{withoutConnection.Length}{bd.쒁()}{loc._(bd.쓢쓄(), null, bd.쓢쓧())}";
			}
			if (withoutConnection.Length == 1)
			{
				int index = this.Dependencies.IndexOf(withoutConnection[0]) + 1;
				return $"{bd.쓢쒲()}{index}{bd.쒁()}{loc._(bd.쓢쒟(), null, bd.쓢쓧())}";
			}
			// A follower may not use the same connection and account as the source.
			if (this.Dependencies.Any((DependencyAccountModel e) => e.Connection?.Info == this.SelectedConnection && e.Account == this.SelectedAccount))
			{
				return bd.쓢쒫();
			}
			if (this.Dependencies.Any((DependencyAccountModel e) => e.Account == null))
			{
				return bd.쓢쓳();
			}
			// Accounts are grouped and the first account used by more than one follower is
			// reported. Null accounts were already rejected above.
			if (this.Dependencies.Count > 1)
			{
				Account account = (from e in this.Dependencies
				group e by e.Account).FirstOrDefault((IGrouping<Account, DependencyAccountModel> e) => e.Count<DependencyAccountModel>() > 1)?.Key;
				if (account != null)
				{
					return bd.쓢쒑() + account + bd.쓱();
				}
			}
			// An active bot always yields a warning, so Save stays disabled while
			// editedBot.IsActive is true.
			if (this.editedBot.IsActive)
			{
				return loc._(bd.쓢쓌(), null, bd.쓢쓧());
			}
			return null;
		}

		/// <summary>
		/// IsSaveAllowed, Warning and BotNameError are skipped because Validate itself sets them;
		/// without this each validation would mark the form changed and start another validation.
		/// </summary>
		private void OnOwnPropertyChanged(object e, PropertyChangedEventArgs args)
		{
			if (this.isLoading)
			{
				return;
			}
			if (args.PropertyName == bd.쓢쒉())
			{
				return;
			}
			if (args.PropertyName == bd.쓢쓖())
			{
				return;
			}
			if (args.PropertyName == bd.쓢쓯())
			{
				return;
			}
			this.WasChanged = true;
			this.Validate();
		}

		private void OnBotPropertyChanged(object e, PropertyChangedEventArgs args)
		{
			if (this.isLoading || args.PropertyName != bd.쓢쓑())
			{
				return;
			}
			this.Validate();
		}

		private void OnDependencyPropertyChanged(object e, PropertyChangedEventArgs args)
		{
			if (this.isLoading)
			{
				return;
			}
			this.WasChanged = true;
			this.Validate();
		}

		/// <summary>
		/// Both an empty Warning and a recorded change are needed to enable Save.
		/// </summary>
		private void UpdateIsSaveAllowed()
		{
			this.IsSaveAllowed = (string.IsNullOrEmpty(this.Warning) && this.WasChanged);
		}

		private void UpdateMapsButtonText()
		{
			LocalCopySymbolMap[] maps = this.SymbolsMap.Maps;
			// With five maps of which two are enabled, the text is 2, a separator, then 5 and a
			// suffix. With no maps, other text is used.
			this.MapsButtonText = ((maps.Length != 0) ? (maps.Count((LocalCopySymbolMap e) => e.Enabled) + bd.쓃() + maps.Length.ToString() + bd.쓢쒐()) : loc._(bd.쒲(), null, bd.쓢쓧()));
		}

		/// <summary>
		/// Resets WasChanged, which also turns IsSaveAllowed off, and stops listening to the bot.
		/// The follower handlers stay attached until Dispose.
		/// </summary>
		public void Detach()
		{
			this.WasChanged = false;
			LocalCopyTradingBot currentBot = this.editedBot;
			if (currentBot == null)
			{
				return;
			}
			currentBot.PropertyChanged -= this.OnBotPropertyChanged;
		}

		/// <summary>
		/// Removes only the follower handlers; the subscription to this object's own
		/// PropertyChanged is left in place.
		/// </summary>
		public void Dispose()
		{
			if (this.Dependencies != null)
			{
				foreach (DependencyAccountModel dependency in this.Dependencies)
				{
					dependency.PropertyChanged -= this.OnDependencyPropertyChanged;
				}
			}
		}

		private bool IsSameVendorAndGroup(Connection connection)
		{
			// With no source connection no connection matches.
			if (this.SelectedConnection == null)
			{
				return false;
			}
			// Compares the candidate's VendorName and Info.Group with the source connection's.
			return connection.VendorName == this.SelectedConnection.VendorName && connection.Info.Group == this.SelectedConnection.Group;
		}

		private CopyTradersReversePosition ToDependency(DependencyAccountModel source)
		{
			// Builds a new map set for the result from Enabled, ParentSymbol and ChildSymbol, so
			// later changes to the follower model's maps do not reach the saved follower.
			CopyTradersReversePosition dependency = new CopyTradersReversePosition(this.editedBot);
			dependency.IsActive = source.IsActive;
			dependency.ConnectionId = source.ConnectionId;
			dependency.Account = source.Account;
			dependency.QuantityMode = source.QuantityMode;
			dependency.QuantityMultiplier = source.QuantityMultiplier;
			dependency.SymbolsMapper.SetSymbolsMap(source.SymbolsMapper.Maps.ToDictionary((LocalCopySymbolMap e) => e.ParentSymbol.ComplexId, delegate(LocalCopySymbolMap e)
			{
				LocalCopySymbolMap result = new LocalCopySymbolMap();
				result.Enabled = e.Enabled;
				result.ParentSymbol = e.ParentSymbol;
				result.ChildSymbol = e.ChildSymbol;
				return result;
			}));
			return dependency;
		}

		/// <summary>
		/// GetWarning checks the source connection's VendorName against this list.
		/// </summary>
		private readonly List<string> supportedVendors = new List<string>
		{
			bd.쓢쓏(),
			bd.쓢쒹(),
			bd.쓢쒜(),
			bd.쓢쒌(),
			bd.쓢쒿(),
			bd.쓢쓮(),
			bd.쓢쑾(),
			bd.쓢쓎(),
			bd.쓢쓤(),
			bd.쓢쒮(),
			bd.쓢쒏(),
			bd.쓢쒥(),
			bd.쓢쒀(),
			bd.쓢쒍(),
			bd.쓢쑽(),
			bd.쓢쓈()
		};

		private string name;
		private string description;
		private ConnectionInfo[] connections;
		private ConnectionInfo selectedConnection;
		private Account[] accounts;
		private Account selectedAccount;
		private ObservableCollection<DependencyAccountModel> dependencies;
		private string warning;
		private string botNameError;
		private bool isSaveAllowed;
		private string mapsButtonText;
		private readonly ICommand editCommand;
		private readonly ICommand settingsChangedCommand;
		private readonly ICommand addDependencyCommand;
		private readonly ICommand deleteDependencyCommand;
		private readonly ICommand openSymbolsMappingScreenCommand;
		private readonly ICommand saveCommand;
		private readonly ICommand cancelCommand;
		/// <summary>
		/// Set only in Load. Followers created by AddDependency are built from this same instance.
		/// </summary>
		private ICopyTradingSymbolsMapper symbolsMap;

		public ICopyTradingSymbolsMapper SymbolsMap
		{
			get
			{
				return this.symbolsMap;
			}
			private set
			{
				this.symbolsMap = value;
			}
		}

		public Action<LocalCopyTradingBot> OnSaveCallback { get; set; }
		private LocalCopyTradingBot editedBot;

		/// <summary>
		/// The setter copies values into the existing list with UpdateValues instead of replacing
		/// it, so Save still assigns the list built in Load. A null value is ignored.
		/// </summary>
		public IList<SettingItem> Settings
		{
			get
			{
				return this.settings;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				this.settings.UpdateValues(value, false, Array.Empty<string>());
			}
		}

		private IList<SettingItem> settings;
		private bool wasChanged;

		/// <summary>
		/// Every write recomputes IsSaveAllowed.
		/// </summary>
		private bool WasChanged
		{
			get
			{
				return this.wasChanged;
			}
			set
			{
				this.wasChanged = value;
				this.UpdateIsSaveAllowed();
			}
		}

		/// <summary>
		/// True only while Load fills the properties.
		/// </summary>
		private bool isLoading;
	}
}
