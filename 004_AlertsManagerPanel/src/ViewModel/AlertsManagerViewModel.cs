/*
 * Backs the alerts manager table: it lists the platform's alert monitors and turns table commands
 * into operations on them. The list is a snapshot taken by Populate and afterwards changed only by
 * UpdateHandler, which follows the Added and Removed events of the application's Alerts
 * collection. Add, edit and clone open an alert monitor plugin screen, delete asks for
 * confirmation first, and the action command moves a monitor between running, paused and started.
 * GetOpenPluginAlertMonitorName picks which screen opens.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TradingPlatform.BusinessLayer;
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace AlertsManagerPanel.ViewModel
{
    /// <summary>
    /// View model for the alerts list, kept in step with Application.Instance.Alerts through its
    /// Updated event once Populate has run, until Dispose.
    /// </summary>
    public class AlertsManagerViewModel : BindableEntity, IDisposable
    {
        // Fields
        private ObservableCollection<IAlertMonitor> alertMonitors;
        /// <summary>
        /// Edit, delete, clone and action expect TableCommandParameters whose Arg is an
        /// IAlertMonitor, while add expects an AlertMonitorType; any other argument makes the
        /// command return without doing anything.
        /// </summary>
        private readonly ICommand addCommand;
        private readonly ICommand actionCommand;
        private readonly ICommand editCommand;
        private readonly ICommand deleteCommand;
        private readonly ICommand cloneCommand;
        [Bindable("addCommand")]
        private ICommand AddCommand => addCommand;

        [Bindable("command")]
        private ICommand ActionCommand => actionCommand;

        [Bindable("editCommand")]
        private ICommand EditCommand => editCommand;

        [Bindable("deleteCommand")]
        private ICommand DeleteCommand => deleteCommand;

        [Bindable("cloneCommand")]
        private ICommand CloneCommand => cloneCommand;

        // Constructor
        public AlertsManagerViewModel()
        {
            addCommand = new BindingCommand(AddAlertMonitor);
            actionCommand = new BindingCommand(DoAction);
            editCommand = new BindingCommand(EditAlertMonitor);
            deleteCommand = new BindingCommand(DeleteAlertMonitor);
            cloneCommand = new BindingCommand(CloneAlertMonitor);
            // The subscription lasts until Dispose, which detaches this view model from the
            // application-wide Alerts collection.
            Application.Instance.Alerts.Updated += UpdateHandler;
        }

        // Public Methods
        public void Populate()
        {
            // Copies the current monitors into a new collection; calling Populate again replaces
            // the list instead of merging into it.
            AlertMonitors = new ObservableCollection<IAlertMonitor>(Application.Instance.Alerts);
        }

        public void Dispose()
        {
            Application.Instance.Alerts.Updated -= UpdateHandler;
        }

        // Event Handlers
        private void UpdateHandler(object sender, AlertsManagerEventArgs e)
        {
            // Only Added and Removed change the list; other lifecycle values are ignored.
            if (e.Lifecycle == EntityLifecycle.Added)
                AlertMonitors.Add(e.AlertMonitor);
            if (e.Lifecycle == EntityLifecycle.Removed)
                AlertMonitors.Remove(e.AlertMonitor);
        }

        [Bindable("items")]
        private ObservableCollection<IAlertMonitor> AlertMonitors
        {
            get => alertMonitors;
            // Reference equality makes assigning a new collection count as a change even when it
            // holds the same monitors.
            set => SetValue(ref alertMonitors, value, ReferenceEqualityComparer<ObservableCollection<IAlertMonitor>>.Instance);
        }

        // Action Methods
        void AddAlertMonitor(object obj)
        {
            AlertMonitorType alertMonitorType;

            if (obj is AlertMonitorType t)
                alertMonitorType = t;
            else
                return;

            // No monitor is created here; the screen is opened with the factory's default
            // parameters for the chosen type.
            var alertMonitorParameters = AlertMonitorFactory.Instance.CreateDefaultAlertMonitorParameters(alertMonitorType);
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = GetOpenPluginAlertMonitorName(alertMonitorType),
                Parameters = new PluginParameters(Glossary.AlertMonitor, alertMonitorParameters)
            });
        }

        void DoAction(object obj)
        {
            if (obj is not TableCommandParameters parameters || parameters.Arg is not IAlertMonitor alertMonitor)
                return;

            // Run pauses, Pause restarts and WaitingForTriggering starts; any other status leaves
            // the monitor as it is.
            switch (alertMonitor.Status)
            {
                case AlertMonitorStatus.Run:
                    alertMonitor.Pause();
                    break;
                case AlertMonitorStatus.Pause:
                    alertMonitor.Restart();
                    break;
                case AlertMonitorStatus.WaitingForTriggering:
                    alertMonitor.Start();
                    break;
            }
        }

        void EditAlertMonitor(object obj)
        {
            if (obj is not TableCommandParameters parameters || parameters.Arg is not IAlertMonitor alertMonitor)
                return;

            // Passes the existing monitor itself, whereas add and clone pass
            // AlertMonitorParameters.
            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = GetOpenPluginAlertMonitorName(alertMonitor),
                Parameters = new PluginParameters(Glossary.AlertMonitor, alertMonitor)
            });
        }

        void DeleteAlertMonitor(object obj)
        {
            if (obj is not TableCommandParameters parameters || parameters.Arg is not IAlertMonitor alertMonitor)
                return;

            Application.Instance.Notifications.ShowConfirmation(
                loc._("Do you want to delete monitor?"),
                result =>
                {
                    if (result != MessageBoxResult.Yes)
                        return;

                    // Runs only on a Yes answer and deletes by UniqueId through the Alerts
                    // collection; the local list is not touched here and is left to UpdateHandler.
                    Application.Instance.Alerts.Delete(alertMonitor.UniqueId);
                });
        }

        void CloneAlertMonitor(object obj)
        {
            if (obj is not TableCommandParameters parameters || parameters.Arg is not IAlertMonitor alertMonitor)
                return;

            // Clone opens the screen with parameters, as add does, rather than the monitor. Each
            // action gets a new ActionWrapper over its settings, and the monitor's current
            // description is carried over as CustomDescription.
            var alertMonitorParameters = new AlertMonitorParameters
            {
                AlertMonitorType = alertMonitor.Type,
                ExpressionContainer = alertMonitor.ExpressionContainer,
                Actions = alertMonitor.Actions
                    .Select(x => new ActionWrapper(x.Settings))
                    .ToArray(),
                UseCustomDescription = alertMonitor.UseCustomDescription,
                CustomDescription = alertMonitor.Description,
                AfterExecutionAction = alertMonitor.AfterExecutionAction
            };

            Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
            {
                Name = GetOpenPluginAlertMonitorName(alertMonitor),
                Parameters = new PluginParameters(Glossary.AlertMonitor, alertMonitorParameters)
            });
        }

        /// <summary>
        /// The title of a monitor's screen: its type's caption.
        /// </summary>
        internal static string ToCaption(IAlertMonitor alertMonitor) => AlertMonitorScreen.ToCaption(alertMonitor.Type);

        /// <summary>
        /// An IAlertMonitor yields its Type, a boxed AlertMonitorType yields itself, and anything
        /// else, null included, yields default(AlertMonitorType). Only Expression selects the
        /// expression monitor screen; every other type selects the indicator monitor screen. For
        /// example, editing a monitor of type Expression opens Glossary.ExpressionMonitor.
        /// </summary>
        internal static string GetOpenPluginAlertMonitorName(object o) => ((o as IAlertMonitor)?.Type ?? (o as AlertMonitorType? ?? default)) == AlertMonitorType.Expression ? Glossary.ExpressionMonitor : Glossary.IndicatorMonitor;
    }
}
