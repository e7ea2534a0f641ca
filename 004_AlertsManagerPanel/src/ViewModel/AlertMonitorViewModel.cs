/*
 * Holds the editable state for one alert monitor and turns it into create, edit or delete calls on
 * the application's alert service. A Populate overload sets that state: the IAlertMonitor one
 * remembers the monitor and switches on edit mode, while the AlertMonitorParameters one clears it
 * for a new alert. Save builds parameters through the overridable CreateAlertMonitorParameters,
 * then either edits and restarts the remembered monitor or creates and starts a new one. Delete
 * asks for confirmation and removes the monitor only on Yes. Both paths finish by running the
 * cancel callback the owner passed in.
 */
using System;
using System.Windows.Input;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions;

namespace AlertsManagerPanel.ViewModel
{
    public abstract class AlertMonitorViewModel : BindableEntity
    {
        private IExpressionContainer? expressionContainer;
        private bool useCustomDescription;
        private string description;
        private AlertMonitorAfterExecutionAction afterExecutionAction;
        private bool isEditionNow;
        private IAlertMonitor? currentAlertMonitor;
        private AlertMonitorType currentAlertMonitorType;

        [Bindable("container")]
        protected IExpressionContainer? ExpressionContainer
        {
            get => expressionContainer;
            set => SetValue(ref expressionContainer!, value);
        }

        [Bindable("useCustomDescription")]
        protected bool UseCustomDescription
        {
            get => useCustomDescription;
            set
            {
                // When SetValue reports no change, the description is not regenerated, so only a
                // real toggle rewrites it.
                if (!SetValue(ref useCustomDescription, value))
                    return;

                // Switching back to an automatic description refreshes the text from the
                // expression at once.
                UpdateDescription();
            }
        }

        [Bindable("description")]
        protected string Description
        {
            get => description;
            set => SetValue(ref description, value);
        }

        [Bindable("afterExecutionAction")]
        protected AlertMonitorAfterExecutionAction AfterExecutionAction
        {
            get => afterExecutionAction;
            set => SetValue(ref afterExecutionAction, value);
        }

        [Bindable("isEditingNow")]
        private bool IsEditionNow
        {
            get => isEditionNow;
            set => SetValue(ref isEditionNow, value);
        }

        [Bindable("deleteCommand")]
        private ICommand DeleteCommand { get; }

        [Bindable("saveCommand")]
        private ICommand SaveCommand { get; }

        [Bindable("cancelCommand")]
        protected ICommand CancelCommand { get; }

        protected AlertMonitorViewModel(Action<object?> onCancel)
        {
            DeleteCommand = new BindingCommand(OnDeleteCommandExecuted);
            SaveCommand = new BindingCommand(OnSaveCommandExecuted);
            CancelCommand = new BindingCommand(onCancel);
        }

        public virtual void Populate(IAlertMonitor alertMonitor)
        {
            currentAlertMonitor = alertMonitor;
            currentAlertMonitorType = alertMonitor.Type;
            ExpressionContainer = alertMonitor.ExpressionContainer;
            // Order matters here. Setting UseCustomDescription to false can rewrite Description
            // from the expression, and the next line then replaces it with the stored description.
            UseCustomDescription = alertMonitor.UseCustomDescription;
            Description = alertMonitor.Description;
            AfterExecutionAction = alertMonitor.AfterExecutionAction;
            // True only when an existing monitor is loaded; it feeds the isEditingNow binding.
            IsEditionNow = true;
        }

        public virtual void Populate(AlertMonitorParameters alertMonitorParameters)
        {
            currentAlertMonitor = null;
            currentAlertMonitorType = alertMonitorParameters.AlertMonitorType;
            ExpressionContainer = alertMonitorParameters.ExpressionContainer;
            UseCustomDescription = alertMonitorParameters.UseCustomDescription;
            Description = alertMonitorParameters.CustomDescription;
            AfterExecutionAction = alertMonitorParameters.AfterExecutionAction;
            IsEditionNow = false;
        }

        /// <summary>
        /// A generated description is the expression container's ToString. A custom description or
        /// a missing container leaves the current text untouched.
        /// </summary>
        public virtual void UpdateDescription()
        {
            if (UseCustomDescription || ExpressionContainer is null)
                return;

            Description = ExpressionContainer.ToString();
        }

        private void OnDeleteCommandExecuted(object obj)
        {
            // Only a loaded monitor can be deleted, so for a new alert this command does nothing.
            if (currentAlertMonitor is null)
                return;

            Application.Instance.Notifications.ShowConfirmation(loc._(AlertScreenNames.TheAlertWillBeRemoved, prefix: AlertScreenNames.DeleteConfirmationPrefix), OnMessageBoxCompleted, null);
        }

        private void OnSaveCommandExecuted(object obj)
        {
            // Parameters are built before the branch, so derived view models such as the one that
            // adds actions contribute their fields to both edit and create.
            AlertMonitorParameters parameters = CreateAlertMonitorParameters();

            if (currentAlertMonitor is not null)
            {
                Application.Instance.Alerts.Edit(currentAlertMonitor.UniqueId, parameters);
                // Edit is addressed by the monitor's unique id, and afterwards the same monitor
                // object is restarted.
                currentAlertMonitor.Restart();
            }
            else
            {
                // If Create returns null, the null-conditional call skips Start and no alert is
                // started.
                Application.Instance.Alerts.Create(parameters)?.Start();
            }

            // Both save branches close through the owner's cancel callback.
            CancelCommand.Execute(null);
        }

        protected virtual AlertMonitorParameters CreateAlertMonitorParameters() => new()
        {
            AlertMonitorType = currentAlertMonitorType,
            ExpressionContainer = ExpressionContainer,
            UseCustomDescription = UseCustomDescription,
            CustomDescription = Description,
            AfterExecutionAction = AfterExecutionAction
        };

        /// <summary>
        /// Confirmation callback: any answer other than Yes keeps the alert.
        /// </summary>
        private void OnMessageBoxCompleted(MessageBoxResult result)
        {
            if (result != MessageBoxResult.Yes)
                return;

            // The null-forgiving operator relies on OnDeleteCommandExecuted, which opens this
            // dialog only when a monitor is set.
            Application.Instance.Alerts.Delete(currentAlertMonitor!.UniqueId);
            CancelCommand.Execute(null);
        }
    }
}
