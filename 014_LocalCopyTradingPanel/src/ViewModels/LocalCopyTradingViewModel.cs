/*
 * Backs a panel that lists copy-trading bots from the shared LocalCopyTradingBotRepository and
 * lets the user add, toggle, edit and delete them. It also shows the selected bot's log events for
 * a chosen time range. The bot list is seeded from the repository, then kept in step by the
 * repository's CollectionChanged event until Dispose unhooks it. Selecting a bot reloads Logs
 * through UpdateLogs and subscribes UiUutUpdated, so new events are appended live. Adding and
 * editing open an editor plugin whose callback writes the bot back to the repository, and that
 * change reaches the list through the same event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using LocalCopyTradingPanel.Models;
using LocalCopyTradingPanel.Misc;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using bd = a.bd;

namespace LocalCopyTradingPanel.ViewModels
{
    /// <summary>
    /// Represent main tool panel's view model.
    /// </summary>
    public partial class LocalCopyTradingViewModel : BindableEntity, ICustomizable, IDisposable
    {
        #region Private fields
		private bool _showToolbar;
        private bool _showLogs;
        private ObservableCollection<LocalCopyTradingBot> _bots;
        private ObservableCollection<LocalCopyTradingLoggerEvent> _logs;
        /// <summary>
        /// Current range chosen in the dropdown; for CustomRange its own bounds are not read,
        /// because UpdateLogs takes _customLogsFrom and _customLogsTo instead.
        /// </summary>
        private DateTimeRange _logsRange;
        private IDictionary<string, DateTimeRange> _allowedLogsRanges;
        /// <summary>
        /// Bounds of the custom range; they start as now (UTC) and seven days earlier, and
        /// afterwards change only through the SetCustomFrom and SetCustomTo callbacks.
        /// </summary>
        private DateTime _customLogsFrom;
        private DateTime _customLogsTo;

        /// <remarks>
        /// COMMANDS
        /// </remarks>
        private readonly ICommand _addBotCommand;
        private readonly ICommand _setActiveCommand;
        private readonly ICommand _editBotCommand;
        private readonly ICommand _deleteBotCommand;
        private readonly ICommand _selectBotCommand;
        private readonly ICommand _openOeCommand;
        private readonly ICommand _setCustomFromCommand;
        private readonly ICommand _setCustomToCommand;
        private readonly ICommand _loadLogsCustomRangeCommand;
        private readonly ICommand _clearLogsCommand;
        

        /// <summary>
        /// Bot whose logs are shown and whose events reach UiUutUpdated; null means the log list is
        /// empty.
        /// </summary>
        private LocalCopyTradingBot _selectedBot;

        /// <summary>
        /// Static, so one accepted agreement dialog covers every instance of this view model for
        /// the rest of the process.
        /// </summary>
        private static bool _isAgreementsApplied;
        /// <summary>
        /// Guards Logs.Add in UiUutUpdated so concurrent handler calls append one at a time.
        /// </summary>
        private readonly object _logsSyncObject;
        #endregion Private fields

        #region Public fields
        /// <summary>
        /// Defines a value indicating whether toolbar should be visible.
        /// </summary>
        [Bindable("showToolbar")]        
        public bool ShowToolbar
        {
            get => _showToolbar;
            set => SetValue(ref _showToolbar, value);
        }
        /// <summary>
        /// Defines a value indicating whether logs should be visible.
        /// </summary>
        [Bindable("showLogs")]
        public bool ShowLogs
        {
            get => _showLogs;
            set => SetValue(ref _showLogs, value);
        }
        /// <summary>
        /// Define items for display.
        /// </summary>
        [Bindable("items")]
        private ObservableCollection<LocalCopyTradingBot> Bots
        {
            get => _bots;
            set => SetValue(ref _bots, value, EqualityComparer<ObservableCollection<LocalCopyTradingBot>>.Default);
        }
        /// <summary>
        /// Define items logs for display.
        /// </summary>
        [Bindable("logs")]
        private ObservableCollection<LocalCopyTradingLoggerEvent> Logs
        {
            get => _logs;
            set => SetValue(ref _logs, value);
        }
        /// <summary>
        /// Defines a value indicating current logs range.
        /// </summary>
        [Bindable("logsRange")]
        private DateTimeRange LogsRange
        {
            get => _logsRange;
            set
            {
                // Stops when the value is unchanged or null, so assigning the same range again
                // neither resets the clear marker nor reloads.
                if (!SetValue(ref _logsRange, value) ||
                    (_logsRange == null))
                    return;

                // A new range undoes an earlier ClearLogs for the selected bot, so its older
                // events become visible again.
                if (SelectedBot != null)
                    SelectedBot.ClearLogsDateTime = null;

                // For CustomRange nothing loads here; the list refreshes only when
                // LoadLogsCustomRangeCommand runs, after the bounds have been picked.
                if (LogsRange.RangeType == DateTimeRangeType.CustomRange)
                    return;

                UpdateLogs();
            }
        }
        /// <summary>
        /// Defines allowed time ranges displayed in ranges dropdown.
        /// </summary>
        [Bindable("allowedLogsRanges")]
        private IDictionary<string, DateTimeRange> AllowedLogsRanges
        {
            get => _allowedLogsRanges;
            set => SetValue(ref _allowedLogsRanges, value);
        }
        /// <summary>
        /// Defines date and time from which logs range is allowed.
        /// </summary>
        [Bindable("from")]
        private DateTime CustomLogsFrom
        {
            get => _customLogsFrom;
            set => SetValue(ref _customLogsFrom, value);
        }
        /// <summary>
        /// Defines date and time up to which logs range is allowed.
        /// </summary>
        [Bindable("to")]
        private DateTime CustomLogsTo
        {
            get => _customLogsTo;
            set => SetValue(ref _customLogsTo, value);
        }
        /// <summary>
        /// Defines add bot command.
        /// </summary>
        [Bindable("addCommand")]
        private ICommand AddBotCommand => _addBotCommand;
        /// <summary>
        /// Defines set bot's isActive command.
        /// </summary>        
        [Bindable("isActiveCommand")]
        private ICommand SetActiveCommand => _setActiveCommand;
        /// <summary>
        /// Defines edit existing bot command.
        /// </summary>        
        [Bindable("editCommand")]
        private ICommand EditBotCommand => _editBotCommand;
        /// <summary>
        /// Defines delete existing bot command.
        /// </summary>
        [Bindable("deleteCommand")]
        private ICommand DeleteBotCommand => _deleteBotCommand;
        /// <summary>
        /// Defines select existing bot command.
        /// </summary>
        [Bindable("selectCommand")]
        private ICommand SelectBotCommand => _selectBotCommand;
        /// <summary>
        /// Defines open OE command.
        /// </summary>
        [Bindable("openOeCommand")]
        private ICommand OpenOeCommand => _openOeCommand;
        /// <summary>
        /// Defines set custom logs range from command.
        /// </summary>
        [Bindable("setCustomFromCommand")]
        private ICommand SetCustomFromCommand => _setCustomFromCommand;
        /// <summary>
        /// Defines set custom logs range to command.
        /// </summary>
        [Bindable("setCustomToCommand")]
        private ICommand SetCustomToCommand => _setCustomToCommand;
        /// <summary>
        /// Defines load logs by custom range command.
        /// </summary>
        [Bindable("loadLogsCustomRangeCommand")]
        private ICommand LoadLogsCustomRangeCommand => _loadLogsCustomRangeCommand;
        /// <summary>
        /// Defined clear logs command.
        /// </summary>
        [Bindable("clearLogsCommand")]
        private ICommand ClearLogsCommand => _clearLogsCommand;

        /// <summary>
        /// Represent settings, supported by the instance.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                // A fresh list is built on each read from the current flags, with 100 and 110
                // passed as the third argument of the two items.
                var result = new List<SettingItem>()
				{
                    new SettingItemBoolean(bd.쓚(), ShowToolbar, 100)
                    {
                        Text = loc._(bd.쓢쓹(), null, bd.쓢쓪())
                    },
                    new SettingItemBoolean(bd.쓣(), ShowLogs, 110)
                    {
                        Text = loc._(bd.쓢쓘(), null, bd.쓢쓪())
                    }
				};

                return result;
            }
            set
            {
                // Reads each flag back under the same keys the getter writes, passing the current
                // value alongside the key.
                ShowToolbar = value.GetValueOrDefault(ShowToolbar, bd.쓚());
                ShowLogs = value.GetValueOrDefault(ShowLogs, bd.쓣());                
            }
        }
        #endregion Public fields

        #region Internal fields
        internal static bool IsAgreementsApplied
        {
            get => _isAgreementsApplied;
            set => _isAgreementsApplied = value;
        }
        #endregion Internal fields

        private LocalCopyTradingBot SelectedBot
        {
            get => _selectedBot;
            set
            {
                var oldBot = SelectedBot;
                // Selecting the same bot again is a no-op, so re-clicking a row neither reloads
                // the list nor subscribes twice.
                if (_selectedBot == value)
                    return;

                // The old bot is unhooked first; otherwise its events would keep appending to
                // whatever Logs collection is current.
                oldBot?.Unsubscribe(UiUutUpdated);

                _selectedBot = value;
                // Reloading before subscribing means live events go into the new collection, not
                // into one about to be replaced.
                UpdateLogs();

                SelectedBot?.Subscribe(UiUutUpdated);
            }
        }

        /// <summary>
        /// Ctor.
        /// </summary>   
        static LocalCopyTradingViewModel()
        {
            IsAgreementsApplied = false;
        }


        /// <summary>
        /// Ctor.
        /// </summary>
        public LocalCopyTradingViewModel()
        {
            // Each command calls its handler with the bound parameter; the handlers check the
            // parameter's type themselves.
            _addBotCommand = new BindingCommand(AddBot);
            _setActiveCommand = new BindingCommand(SetActive);
            _editBotCommand = new BindingCommand(EditBot);
            _deleteBotCommand = new BindingCommand(DeleteBot);
            _selectBotCommand = new BindingCommand(SelectBot);
            _openOeCommand = new BindingCommand(OpenOe);
            _setCustomFromCommand = new BindingCommand(SetCustomFrom);
            _setCustomToCommand = new BindingCommand(SetCustomTo);
            _loadLogsCustomRangeCommand = new BindingCommand(LoadLogs);
            _clearLogsCommand = new BindingCommand(ClearLogs);

            // Snapshot of the repository at construction; later additions and removals arrive
            // through OnBotsRepositoryChanged.
            Bots = new ObservableCollection<LocalCopyTradingBot>(LocalCopyTradingBotRepository.Instance);

            var localInstancesRepo = LocalCopyTradingBotRepository.Instance;
            // The repository is a single shared instance, so this subscription keeps the view
            // model reachable until Dispose removes it.
            localInstancesRepo.CollectionChanged += OnBotsRepositoryChanged;

            CustomLogsTo = Core.Instance.TimeUtils.DateTimeUtcNow;
            CustomLogsFrom = CustomLogsTo.AddDays(-7);

            // The custom entry captures the bounds as they stand now; later edits to
            // CustomLogsFrom and CustomLogsTo do not change it, and UpdateLogs reads those
            // properties directly for CustomRange.
            AllowedLogsRanges = new Dictionary<string, DateTimeRange>
            {
                [bd.쓢쓜()] = new(Period.DAY1, DateTimeRangeType.CurrentTime),
                [bd.쓢쒻()] = new(Period.DAY1, Period.DAY1, DateTimeRangeType.CurrentTime),
                [bd.쓢쒗()] = new(Period.WEEK1, DateTimeRangeType.Default),
                [bd.쓢쒳()] = new(Period.MONTH1, DateTimeRangeType.CurrentTime),
                [bd.쓢쒴()] = new(Period.MONTH1, DateTimeRangeType.Default),
                [bd.쓢쒸()] = new(CustomLogsFrom, CustomLogsTo)
            };

            // Picks the first entry in the dictionary's enumeration; the setter then runs
            // UpdateLogs with no bot selected, which assigns an empty collection, so Logs is set
            // before any handler touches it.
            LogsRange = AllowedLogsRanges.First().Value;

            _logsSyncObject = new object();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            var localInstancesRepo = LocalCopyTradingBotRepository.Instance;
            // Mirrors the constructor's subscription; without it the shared repository would keep
            // calling into a discarded instance.
            localInstancesRepo.CollectionChanged -= OnBotsRepositoryChanged;

            // Also unhooks the selected bot, so UiUutUpdated stops receiving events after
            // disposal.
            _selectedBot?.Unsubscribe(UiUutUpdated);
        }

        /// <summary>
        /// Updates instances when global repository's changes occured.
        /// </summary>      
        private void OnBotsRepositoryChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Replace actions leave Bots untouched; for other actions the old and new item
                // lists are applied.
                case NotifyCollectionChangedAction.Replace: return;
            }

            // Removals run before additions, so an action listing the same bot in both lists ends
            // with that bot re-added at the end of Bots.
            if (e.OldItems != null)
            {
                foreach (LocalCopyTradingBot removingInstance in e.OldItems)
                    Bots.Remove(removingInstance);
            }

            if (e.NewItems != null)
            {
                foreach (LocalCopyTradingBot newInstance in e.NewItems)
                    Bots.Add(newInstance);
            }
        }

        /// <summary>
        /// Updates logs depending on logs range.
        /// </summary>
        private void UpdateLogs()
        {
            // CustomRange reads the separately tracked custom bounds; any other range type
            // supplies its own From and To.
            if (LogsRange.RangeType == DateTimeRangeType.CustomRange)
                UpdateLogs(CustomLogsFrom, CustomLogsTo);
            else
                UpdateLogs(LogsRange.From, LogsRange.To);
        }

        /// <summary>
        /// Updates logs depending on logs range.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        private void UpdateLogs(DateTime from, DateTime to)
        {
            // No selection yields an empty collection rather than null, so ClearLogs and
            // UiUutUpdated can still use Logs.
            if (SelectedBot == null)
            {
                Logs = new ObservableCollection<LocalCopyTradingLoggerEvent>();
                return;
            }

            // After ClearLogs the start is replaced outright by the clear time: a range starting
            // at 00:00 with a clear at 10:00 queries from 10:00 on.
            if (SelectedBot.ClearLogsDateTime != null)
                from = SelectedBot.ClearLogsDateTime!.Value;

            var filteredLogs = SelectedBot?.GetLogsFor(from, to);
            // A null result from GetLogsFor becomes an empty collection; a new collection is
            // assigned each time, so the bound list is replaced as a whole.
            Logs = new ObservableCollection<LocalCopyTradingLoggerEvent>(filteredLogs ?? Enumerable.Empty<LocalCopyTradingLoggerEvent>());
        }

        #region Command handlers
        /// <summary>
        /// Handler <see cref="AddBotCommand"/>.
        /// </summary>
        /// <param name="parameter">Unused.</param>
        private void AddBot(object parameter)
        {
            // Until the agreement has been accepted once, the dialog is shown and the method
            // returns; the editor then opens only from the dialog's callback.
            if (!IsAgreementsApplied)
            {
                var appName = Application.Instance.BrandingInformation.ApplicationName;
                var moreInfoUrl = string.Empty;

                Application.Instance.Notifications.ShowMessageBox(
                    new MessageBoxParameters()
                    {
                        Message =
                        $"{bd.쓢쒋()}{appName}{bd.쓢쒆()}" +
                        $"{bd.쓢쒱()}" +
                        $"{bd.쓢쓩()}" +
                        $"{bd.쓢쒅()}{appName}{bd.쓢쓭()}" +
                        $"{bd.쓢쒖()}{appName}{bd.쓢쓶()}" +
                        $"{bd.쓢쓂()}" +
                        $"{bd.쓢쒽()}{appName}{bd.쓢쓨()}" +
                        $"{bd.쓢쒎()}" +
                        $"{bd.쓢쓔()}" +
                        $"{bd.쓢쓓()}{appName}{bd.쓢쓫()}" +
                        $"{bd.쓢쑼()}{moreInfoUrl}",

                        Buttons = MessageBoxButton.YesNo,
                        AllowShowNextTime = false,
                        NotShowNextTime = false,
                        Callback = b =>
                        {
                            // Any answer other than No or Cancel counts as acceptance; it sets the
                            // static flag for later calls and opens the editor.
                            if (b == MessageBoxResult.No || b == MessageBoxResult.Cancel)
                                return;

                            IsAgreementsApplied = true;
                            OnPanelDisablingHandler();
                        },

                    }, bd.쓢쒬());

                return;
            }

            OnPanelDisablingHandler();
        }
        /// <summary>
        /// Handler <see cref="DeleteBotCommand"/>.
        /// </summary> 
        /// <param name="parameter">The instance of type <see cref="TableCommandParameters"/>.</param>
        private void DeleteBot(object parameter)
        {
            // Only table commands whose argument is a bot are handled; any other parameter is
            // ignored.
            if (!(parameter is TableCommandParameters cmd && cmd.Arg is LocalCopyTradingBot instance))
                return;

            Application.Instance.Notifications.ShowConfirmation(
                 $"{loc._(bd.쓢쒨(), null, bd.쓢쓪())}" +
                      $"{bd.쓢쓱()}{instance.Name}{bd.쓢쓃()}" +
                      $"{loc._(bd.쓢쒡(), null, bd.쓢쓪())}{bd.쓢쒪()}",
                      result =>
                 {
                     // Only an explicit Yes deletes; the bot leaves this panel's list through
                     // OnBotsRepositoryChanged once the repository reports the removal.
                     if (result != MessageBoxResult.Yes)
                         return;

                     LocalCopyTradingBotRepository.Instance.Remove(instance);
                 });
        }
        /// <summary>
        /// Handler <see cref="SelectBotCommand"/>.
        /// </summary> 
        /// <param name="parameter">The bot to select.</param>
        private void SelectBot(object parameter)
        {
            // A null or non-bot parameter clears the selection, which empties the log list.
            SelectedBot = parameter as LocalCopyTradingBot;
        }
        /// <summary>
        /// Handler <see cref="SetActiveCommand"/>.
        /// </summary> 
        /// <param name="parameter">The instance of type <see cref="TableCommandParameters"/>. </param>
        private void SetActive(object parameter)
        {
            if (!(parameter is TableCommandParameters cmd && cmd.Arg is LocalCopyTradingBot instance))
                return;

            try
            {
                // The flag flips before Set, so if Set throws, the instance keeps the new value
                // while the error message is shown.
                instance.IsActive = !instance.IsActive;
                LocalCopyTradingBotRepository.Instance.Set(instance);
            }
            catch (Exception ex)
            {
                Application.Instance.Notifications.ShowError(ex.Message);
            }
        }
        /// <summary>
        /// Handler <see cref="EditBotCommand"/>.
        /// </summary> 
        /// <param name="parameter">The instance of type <see cref="TableCommandParameters"/>.</param>  
        private void EditBot(object parameter)
        {
            if (!(parameter is TableCommandParameters cmd && cmd.Arg is LocalCopyTradingBot instance))
                return;

            // Opens the same plugin as OnPanelDisablingHandler, but with the existing bot and a
            // callback that saves it with Set instead of Add.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = bd.쓺(),
                Parameters = CreateBotKeyValuePair(instance)
            });
        }
        /// <summary>
        /// Handler <see cref="OpenOeCommand"/>.
        /// </summary>
        /// <param name="parameter">The instance of type <see cref="TableCommandParameters"/>. </param>  
        private void OpenOe(object parameter)
        {
            // All four checks must pass: a table row holding a log item whose event carries
            // place-order parameters; otherwise nothing opens.
            if (!(parameter is TableCommandParameters cmd &&
                cmd.Row?.item is LocalCopyTradingLogTableItem &&
                cmd.Row?.item.DataObject is LocalCopyTradingLoggerEvent loggerEvent &&
                loggerEvent.OrderRequestParameters is PlaceOrderRequestParameters parameters))
                return;

            var application = Application.Instance;
            var command = new ApplicationCommandOpenPlugin()
            {
                Name = bd.쓢쓟(),
                Parameters = new PluginParameters(bd.쓢쒣(), parameters)
            };
            // The stored order request parameters go to the opened plugin under a single key.
            application.SendCommand(command);
        }
        /// <summary>
        /// Handler <see cref="SetCustomFromCommand"/>.
        /// </summary>
        /// <param name="parameter">The instance of type <see cref="Point"/>. </param>  
        private void SetCustomFrom(object parameter)
        {
            // The point is forwarded to the plugin together with the current start and a callback;
            // the callback only updates CustomLogsFrom, and logs reload later through LoadLogs.
            if (!(parameter is Point from))
                return;

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = bd.쓢쓆(),
                Parameters = new PluginParameters()
                    .Add(bd.쓢쓲(), from)
                    .Add(bd.쓢쓥(), new Action<DateTime>((e) =>
                    {
                        CustomLogsFrom = e;
                    }))
                    .Add(bd.쓴(), CustomLogsFrom),
            });
        }
        /// <summary>
        /// Handler <see cref="SetCustomToCommand"/>.
        /// </summary>
        /// <param name="parameter">The instance of type <see cref="Point"/>. </param>  
        private void SetCustomTo(object parameter)
        {
            // Same as SetCustomFrom, but for the end bound; the callback writes CustomLogsTo.
            if (!(parameter is Point to))
                return;

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = bd.쓢쓆(),
                Parameters = new PluginParameters()
                    .Add(bd.쓢쓲(), to)
                    .Add(bd.쓢쓥(), new Action<DateTime>((e) =>
                    {
                        CustomLogsTo = e;
                    }))
                    .Add(bd.쓴(), CustomLogsTo),
            });
        }
        /// <summary>
        /// Handler <see cref="LoadLogsCustomRangeCommand"/>.
        /// </summary>
        /// <param name="parameter">Unused.</param>  
        private void LoadLogs(object parameter)
        {
            // Reloads with the current range; for CustomRange this is the only path that applies
            // new custom bounds.
            UpdateLogs();
        }
        /// <summary>
        /// Handler <see cref="ClearLogsCommand"/>.
        /// </summary>
        /// <param name="parameter">Unused.</param>
        private void ClearLogs(object parameter)
        {
            // Empties the shown list at once; the stored clear time stops later reloads from
            // bringing those events back until LogsRange changes.
            Logs.Clear();

            // Without a selected bot only the display is cleared and nothing is remembered.
            if (SelectedBot != null)
                SelectedBot.ClearLogsDateTime = Core.Instance.TimeUtils.DateTimeUtcNow;
        }
        #endregion Command handlers

        /// <summary>
        /// Subscription on loggers' events occures here.
        /// </summary>
        private void UiUutUpdated(object sender, LocalCopyTradingEventArgs args)
        {
            // Events that carry no LoggerEvent are dropped.
            if (args.LoggerEvent == null)
                return;

            lock (_logsSyncObject)
                Logs.Add(args.LoggerEvent);
        }
        /// <summary>
        /// Creates key-value pair.
        /// </summary>        
        internal PluginParameters CreateBotKeyValuePair(object arg = null)
        {
            var instance = arg as LocalCopyTradingBot; /// <remarks>Can be null.</remarks>

            // Anything that is not a bot, including null, gets empty parameters.
            if (instance == null)
                return new PluginParameters();

            // Supplies a title, the bot itself and a save callback that stores the edited bot
            // through the repository's Set.
            return new PluginParameters()
                .Add(bd.쒤(), $"{loc._(bd.쓢쒺(), null, bd.쓢쓪())}{bd.쓢쓱()}{instance.Name}{bd.쓢쒧()}")
                .Add(bd.쓴(), instance)
                .Add(bd.쓖(), new Action<LocalCopyTradingBot>(bot => LocalCopyTradingBotRepository.Instance.Set(bot)));
        }

		/// <summary>
		/// Opens the bot editor for a new inactive bot.
		/// </summary>
		internal static void OnPanelDisablingHandler()
        {
            // The message is informational; the editor still opens whether protection is enabled
            // or not.
            if (Core.Instance.TradingProtection.Enabled)
            {
                Application.Instance.Notifications.ShowMessage(
                    bd.쓢쓚());
            }

            // The new bot starts inactive and is added to the repository only when the editor
            // invokes the callback; it reaches Bots through OnBotsRepositoryChanged if the
            // repository reports the addition.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin()
            {
                Name = bd.쓺(),
                Parameters = new PluginParameters()
                    .Add(bd.쒤(), loc._(bd.쓢쓣(), null, bd.쓢쓪()))
                    .Add(bd.쓴(), new LocalCopyTradingBot()
                    {
                        IsActive = false,
                        Name = bd.쓢쒭(),
                    })
                    .Add(bd.쓖(), new Action<LocalCopyTradingBot>(
                            b => LocalCopyTradingBotRepository.Instance.Add(b)
                         )
                    )
            });
        }
	}
}
