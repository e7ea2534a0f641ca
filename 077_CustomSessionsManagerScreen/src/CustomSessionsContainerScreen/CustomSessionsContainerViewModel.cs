/*
 * Backs the dialog that creates or edits a custom sessions container, meaning a name, a time zone,
 * a list of sessions and a list of holidays. Populate copies a container into observable
 * collections and hooks every item's PropertyChanged to a validation handler. The view model's own
 * PropertyChanged is hooked to the same handlers. Edits to the listed properties recompute
 * SessionsError or HolidaysError, which the view binds to. CreateModel converts the edited state
 * back into a container. Delete, Save and Cancel are the callbacks supplied by the owner.
 */
namespace CustomSessionsManagerScreen.CustomSessionsContainerScreen
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.BusinessLayer.DataBinding.Commands;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using BindableAttribute = TradingPlatform.BusinessLayer.DataBinding.BindableAttribute;

    public class CustomSessionsContainerViewModel : BindableEntity
    {
        /// <summary>
        /// Names of property changes that trigger session validation; any other change, including
        /// SessionsError itself, is ignored, so setting the error cannot re-trigger validation.
        /// </summary>
        private static readonly HashSet<String> sessionProperties = new HashSet<String>
        {
            nameof(Name),
            nameof(Sessions),
            Resources.CustomSessionsContainerViewuserSessionsOpenTime,
            Resources.CustomSessionsContainerViewuserSessionsCloseTime,
            Resources.CustomSessionsContainerViewuserSessionsType,
            Resources.CustomSessionsContainerViewuserSessionsIsActive,
        };

        /// <summary>
        /// Both sets contain Name, so a rename also re-runs holiday validation.
        /// </summary>
        private static readonly HashSet<String> holidayProperties = new HashSet<String>
        {
            nameof(Holidays),
            nameof(Name),
            Resources.CustomSessionsContainerViewuserHolidaysDate,
        };

        private String name;
        private TradingPlatform.BusinessLayer.TimeZone timeZone;
        private ObservableCollection<CustomSessionModel> sessions;
        private ObservableCollection<CustomHolidayModel> holidays;
        private String sessionsError;
        private String holidaysError;
        private Boolean isEditing;
        private ICommand addSessionCommand;
        private ICommand deleteSessionCommand;
        private ICommand addHolidayCommand;
        private ICommand deleteHolidayCommand;
        private ICommand deleteCommand;
        private ICommand saveCommand;
        private ICommand cancelCommand;
        /// <summary>
        /// Set only for the duration of Populate, so that both validators return null while fields
        /// are filled in one by one.
        /// </summary>
        private Boolean isPopulating;
        /// <summary>
        /// The name as loaded. An unchanged name in edit mode skips the uniqueness check, because
        /// the container would otherwise match itself.
        /// </summary>
        private String originalName;

        [Bindable("name")]
        private String Name
        {
            get => this.name;
            set => this.SetValue(ref this.name, value);
        }

        [Bindable("timeZone")]
        private TradingPlatform.BusinessLayer.TimeZone TimeZone
        {
            get => this.timeZone;
            set => this.SetValue(ref this.timeZone, value);
        }

        [Bindable("sessions")]
        private ObservableCollection<CustomSessionModel> Sessions
        {
            get => this.sessions;
            set => this.SetValue(ref this.sessions, value);
        }

        [Bindable("holidays")]
        private ObservableCollection<CustomHolidayModel> Holidays
        {
            get => this.holidays;
            set => this.SetValue(ref this.holidays, value);
        }

        [Bindable("sessionsError")]
        private String SessionsError
        {
            get => this.sessionsError;
            set => this.SetValue(ref this.sessionsError, value);
        }

        [Bindable("holidaysError")]
        private String HolidaysError
        {
            get => this.holidaysError;
            set => this.SetValue(ref this.holidaysError, value);
        }

        [Bindable("isEditing")]
        public Boolean IsEditing
        {
            get => this.isEditing;
            set => this.SetValue(ref this.isEditing, value);
        }

        [Bindable("addSessionCommand")]
        private ICommand AddSessionCommand
        {
            get => this.addSessionCommand;
            set => this.SetValue(ref this.addSessionCommand, value);
        }

        [Bindable("deleteSessionCommand")]
        private ICommand DeleteSessionCommand
        {
            get => this.deleteSessionCommand;
            set => this.SetValue(ref this.deleteSessionCommand, value);
        }

        [Bindable("addHolidayCommand")]
        private ICommand AddHolidayCommand
        {
            get => this.addHolidayCommand;
            set => this.SetValue(ref this.addHolidayCommand, value);
        }

        [Bindable("deleteHolidayCommand")]
        private ICommand DeleteHolidayCommand
        {
            get => this.deleteHolidayCommand;
            set => this.SetValue(ref this.deleteHolidayCommand, value);
        }

        [Bindable("deleteCommand")]
        private ICommand DeleteCommand
        {
            get => this.deleteCommand;
            set => this.SetValue(ref this.deleteCommand, value);
        }

        /// <summary>
        /// Bound under the key "command" rather than "saveCommand", so the view must use that key.
        /// </summary>
        [Bindable("command")]
        private ICommand SaveCommand
        {
            get => this.saveCommand;
            set => this.SetValue(ref this.saveCommand, value);
        }

        [Bindable("cancelCommand")]
        private ICommand CancelCommand
        {
            get => this.cancelCommand;
            set => this.SetValue(ref this.cancelCommand, value);
        }

        public CustomSessionsContainerViewModel(Action<Object> onDelete, Action<Object> onSave, Action<Object> onCancel)
        {
            this.AddSessionCommand = new BindingCommand(this.AddSessionAction);
            this.DeleteSessionCommand = new BindingCommand(this.DeleteSessionAction);
            this.AddHolidayCommand = new BindingCommand(this.AddHolidayAction);
            this.DeleteHolidayCommand = new BindingCommand(this.DeleteHolidayAction);
            this.DeleteCommand = new BindingCommand(onDelete);
            this.SaveCommand = new BindingCommand(onSave);
            this.CancelCommand = new BindingCommand(onCancel);

            // Subscribing to the view model's own events makes changes to Name, Sessions or
            // Holidays run the same checks as changes to item properties.
            this.PropertyChanged += this.SessionPropertyChangedAction;
            this.PropertyChanged += this.HolidayPropertyChangedAction;
        }

        public void Populate(CustomSessionsContainer container)
        {
            try
            {
                // The finally block resets the flag even if a conversion throws, and then runs
                // session validation once on the loaded data.
                this.isPopulating = true;
                this.Name = container.Name;
                this.originalName = container.Name;
                this.TimeZone = container.TimeZone;
                this.Sessions = new ObservableCollection<CustomSessionModel>(
                                                                             from session in container.Sessions
                                                                             select new CustomSessionModel(session)
                                                                             {
                                                                                 OpenTime = session.OpenOffset,
                                                                                 CloseTime = session.CloseOffset,
                                                                             });
                // A container with null Holidays yields an empty collection, so the later Any and
                // Count calls never see null.
                this.Holidays = new ObservableCollection<CustomHolidayModel>(container.Holidays?.Select(holiday => new CustomHolidayModel(holiday)) ?? Enumerable.Empty<CustomHolidayModel>());
                // Handlers are attached after the collections are assigned; items added later are
                // hooked individually in the Add actions.
                foreach (var session in this.Sessions)
                    session.PropertyChanged += this.SessionPropertyChangedAction;
                foreach (var holiday in this.Holidays)
                    holiday.PropertyChanged += this.HolidayPropertyChangedAction;
            }
            finally
            {
                // Only SessionsError is recomputed here; HolidaysError changes only through
                // HolidayPropertyChangedAction.
                this.isPopulating = false;
                this.UpdateErrors();
            }
        }

        /// <summary>
        /// Checks run in a fixed order and return the first failure: empty name, then duplicate
        /// name, then an active session with no days, then overlapping active sessions. An empty
        /// session list passes once the name checks pass.
        /// </summary>
        private String GetSessionsError()
        {
            if (this.isPopulating)
                return null;

            if (String.IsNullOrEmpty(this.Name))
                return Resources.CustomSessionsContainerViewuserSessionsErrorsEmptyField;

            // The uniqueness check runs for new containers or renamed ones. It compares against
            // every stored container with an exact, case-sensitive string comparison.
            if (!this.IsEditing || this.Name != this.originalName)
                if (Core.Instance.CustomSessions.Any(this.HasSameName))
                    return Resources.CustomSessionsContainerViewnewSessionEmulatorRiskCapNameErrorsNameTaken;

            if (!this.Sessions.Any())
                return null;

            // Inactive sessions may have no days, and they are also excluded from the overlap
            // check below.
            if (this.Sessions.Any(session => session.IsActive && session.Days.Length == 0))
                return Resources.CustomSessionsContainerViewSessionsDaysRequiredError;

            var activeSessions = this.Sessions.Where(session => session.IsActive)
                        .ToList();

            if (activeSessions.Any())
            {
                var mismatches = 0;
                // Each unordered pair is compared once. With 3 active sessions the pairs are
                // (0,1), (0,2) and (1,2). A single intersecting pair is enough to return the
                // error; the count is only compared with zero.
                for (var i = 0; i < activeSessions.Count; i++)
                    for (var j = i + 1; j < activeSessions.Count; j++)
                        if (activeSessions[i].IsIntersectWith(activeSessions[j]))
                            mismatches++;

                if (mismatches > 0)
                    return Resources.CustomSessionsContainerViewSessionsIntersectionError;
            }

            return null;
        }

        /// <summary>
        /// Returns an error text or null, the same contract as GetSessionsError. Duplicate names
        /// are checked before duplicate dates.
        /// </summary>
        private String IsHolidaysListCorrect()
        {
            if (this.isPopulating)
                return null;

            if (!this.Holidays.Any())
                return null;

            // For example, names A, A and B give 2 distinct values against a count of 3, so the
            // names error is returned even if the dates also collide.
            if (this.Holidays.Select(holiday => holiday.Name).Distinct().ToArray().Length != this.Holidays.Count)
                return Resources.CustomSessionsContainerViewHolidaysIntersectionError;

            if (this.Holidays.Select(holiday => holiday.Date).Distinct().ToArray().Length != this.Holidays.Count)
                return Resources.CustomSessionsContainerViewHolidaysDatesIntersectionError;

            return null;
        }

        private void AddSessionAction(Object _)
        {
            // A new session starts active, of trading type, with a zero open and close offset and
            // every DayOfWeek selected, so it passes the day check straight away.
            var session = new CustomSessionModel
            {
                IsActive = true,
                Type = SessionType.Trading,
                OpenTime = TimeSpan.Zero,
                CloseTime = TimeSpan.Zero,
                Days = Enum.GetValues(typeof(DayOfWeek))
                           .Cast<DayOfWeek>()
                           .ToArray(),
            };
            this.Sessions.Add(session);
            // Adding the session does not itself call validation; errors refresh on the next
            // handled property change.
            session.PropertyChanged += this.SessionPropertyChangedAction;
        }

        private void DeleteSessionAction(Object _)
        {
            // The argument must be a view controller whose binding context is a session controller
            // bound to the model; anything else is ignored.
            if (_ is not ViewController { BindingContext: ViewControllers.CustomSession.CustomSessionViewController { BindingContext: CustomSessionModel model } })
                return;

            this.Sessions.Remove(model);
            // The handler is detached so that edits to a removed model no longer trigger
            // validation.
            model.PropertyChanged -= this.SessionPropertyChangedAction;
        }

        private void SessionPropertyChangedAction(Object _, PropertyChangedEventArgs e)
        {
            if (!sessionProperties.Contains(e.PropertyName))
                return;

            this.UpdateErrors();
        }

        private void AddHolidayAction(Object _)
        {
            var holiday = new CustomHolidayModel
            {
                IsActive = true,
                Name = Resources.CustomSessionsContainerViewuserHolidaysNameLabel,
                Date = Core.Instance.TimeUtils.DateTimeUtcNow.AddDays(1)
                           .Date,
            };
            this.Holidays.Add(holiday);
            holiday.PropertyChanged += this.HolidayPropertyChangedAction;
        }

        private void DeleteHolidayAction(Object _)
        {
            if (_ is not ViewController { BindingContext: ViewControllers.CustomHoliday.CustomHolidayViewController { BindingContext: CustomHolidayModel model } })
                return;

            this.Holidays.Remove(model);
            model.PropertyChanged -= this.HolidayPropertyChangedAction;
        }

        private void HolidayPropertyChangedAction(Object _, PropertyChangedEventArgs e)
        {
            if (!holidayProperties.Contains(e.PropertyName))
                return;

            // Unlike sessions, holiday changes update only HolidaysError and leave SessionsError
            // untouched.
            this.HolidaysError = this.IsHolidaysListCorrect();
        }

        /// <summary>
        /// No validation happens here; the caller receives whatever the fields hold, including
        /// session offsets recalculated for the chosen time zone.
        /// </summary>
        public CustomSessionsContainer CreateModel()
        {
            return new CustomSessionsContainer
                   (
                       this.Name,
                       this.TimeZone,
                       this.Sessions.Select(this.CreateCustomSession)
                           .ToArray(),
                       this.Holidays.Select(holiday => holiday.ToCustomHoliday())
                           .ToArray()
                   );
        }

        private Boolean HasSameName(CustomSessionsContainer container)
        {
            return container.Name == this.Name;
        }

        /// <summary>
        /// The single place where SessionsError is recomputed outside construction.
        /// </summary>
        private void UpdateErrors()
        {
            this.SessionsError = this.GetSessionsError();
        }

        /// <summary>
        /// Requires TimeZone to be set, since its TimeZoneInfo is read. The edited offsets are
        /// written onto the converted session before RecalculateOpenCloseTime runs with that time
        /// zone.
        /// </summary>
        private CustomSession CreateCustomSession(CustomSessionModel session)
        {
            var location = session.ToCustomSession();
            location.OpenOffset = session.OpenTime;
            location.CloseOffset = session.CloseTime;
            location.RecalculateOpenCloseTime(this.TimeZone.TimeZoneInfo);

            return location;
        }
    }
}
