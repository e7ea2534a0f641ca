/*
 * Extends the alert monitor editor with an editable list of custom actions, bound to the page as
 * items. Each Populate overload first lets the base class fill the shared fields, then rebuilds
 * the list from the edited monitor's action settings or from the parameters' actions. The add and
 * delete commands change that list in place. On save, the overridden factory copies the current
 * list into the base parameters with a with expression, so the saved alert carries the actions the
 * user left.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace AlertsManagerPanel.ViewModel
{
    public class AdvancedAlertMonitorViewModel : AlertMonitorViewModel
    {
        private ObservableCollection<ActionWrapper> actions;

        [Bindable("items")]
        private ObservableCollection<ActionWrapper> Actions
        {
            get => actions;
            set => SetValue(ref actions, value);
        }

        [Bindable("addCommand")]
        private ICommand AddActionCommand { get; }

        [Bindable("deleteCommand")]
        private ICommand DeleteActionCommand { get; }

        public AdvancedAlertMonitorViewModel(Action<object?> onCancel) : base(onCancel)
        {
            AddActionCommand = new BindingCommand(OnAddActionExecuted);
            DeleteActionCommand = new BindingCommand(OnDeleteActionExecuted);
        }

        public override void Populate(IAlertMonitor alertMonitor)
        {
            base.Populate(alertMonitor);
            // A monitor whose Actions is null yields an empty list rather than null, so the add
            // and delete commands have a collection to work on after this overload. Each entry is
            // a new wrapper built from the action's Settings.
            Actions = new ObservableCollection<ActionWrapper>(alertMonitor.Actions?.Select(x => new ActionWrapper(x.Settings)) ?? Array.Empty<ActionWrapper>());
        }

        public override void Populate(AlertMonitorParameters alertMonitorParameters)
        {
            base.Populate(alertMonitorParameters);
            Actions = new ObservableCollection<ActionWrapper>(alertMonitorParameters.Actions);
        }

        private void OnAddActionExecuted(object? obj)
        {
            // Every added action starts from the message action's default settings, and the
            // command argument is ignored.
            ActionWrapper actionWrapper = new(MessageCustomAction.DefaultSettings);
            Actions.Add(actionWrapper);
        }

        private void OnDeleteActionExecuted(object? obj)
        {
            // The delete command receives a view controller whose Tag must hold the wrapper to
            // remove; any other argument leaves the list unchanged.
            if (obj is not ViewController { Tag: ActionWrapper actionWrapper })
                return;

            Actions.Remove(actionWrapper);
        }

        /// <summary>
        /// ToArray makes a separate array, so later edits to the observable list don't change
        /// parameters that were already created.
        /// </summary>
        protected override AlertMonitorParameters CreateAlertMonitorParameters()
            => base.CreateAlertMonitorParameters() with { Actions = Actions.ToArray() };
    }
}
