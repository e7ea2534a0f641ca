/*
 * Edits a simple alert monitor as a flat list of setting items plus notification and sound
 * options. Populate picks a settings converter for the monitor's type and turns the inherited
 * ExpressionContainer into Settings. After that, the container is rebuilt from Settings whenever
 * it is needed: on repopulating changes, description updates and parameter creation. The four
 * notification and sound properties write each change into two ActionWrapper objects, which become
 * the monitor's actions. Until Populate sets the converter, ChangedHandler returns early and
 * UpdateDescription skips its rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AlertsManagerPanel.Business;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.DataBinding.Commands;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Misc.AlertMonitorSettingsConverters;
using TradingPlatform.PresentationLayer.Plugins.CustomActions.Expressions.Operands;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace AlertsManagerPanel.ViewModel.AlertMonitorViewModels
{
    internal class SimpleAlertMonitorViewModel : AlertMonitorViewModel
    {
        // Fields
        private IList<SettingItem> settings;
        /// <summary>
        /// These values mirror the Enabled and NotificationText settings of
        /// sendMessageActionWrapper, and likewise the sound fields mirror playSoundActionWrapper.
        /// Only the property setters keep them in step, so assigning a field directly leaves its
        /// wrapper stale.
        /// </summary>
        private bool isSendNotificationEnabled;
        private string notificationText;
        private bool isPlaySoundEnabled;
        private string soundPath;
        private readonly ICommand changedCommand;
        /// <summary>
        /// Chosen by AlertMonitorFactory from the monitor type in either Populate overload, and
        /// null before that.
        /// </summary>
        private IAlertMonitorSettingsConverter converter;
        /// <summary>
        /// Created once with default settings and kept for the view model's lifetime. Populate only
        /// changes their setting values, and CreateAlertMonitorParameters hands out these same
        /// instances.
        /// </summary>
        private readonly ActionWrapper sendMessageActionWrapper;
        private readonly ActionWrapper playSoundActionWrapper;
        private readonly ExpressionContainerViewControllerContext expressionContainerViewControllerContext;

        // Properties
        [Bindable("changedCommand")]
        private ICommand ChangedCommand => changedCommand;

        [Bindable("settings")]
        private IList<SettingItem> Settings
        {
            get => settings;
            set => SetValue(ref settings, value);
        }

        [Bindable("isSendNotificationEnabled")]
        private bool IsSendNotificationEnabled
        {
            get => isSendNotificationEnabled;
            set
            {
                // SetValue returns false for an unchanged value, so the wrapper is written only on
                // a real change. The other three setters follow the same pattern.
                if (!SetValue(ref isSendNotificationEnabled, value))
                    return;

                sendMessageActionWrapper.Settings.UpdateItemValue(Glossary.Enabled, value);
            }
        }

        [Bindable("notificationText")]
        private string NotificationText
        {
            get => notificationText;
            set
            {
                if (!SetValue(ref notificationText, value))
                    return;

                sendMessageActionWrapper.Settings.UpdateItemValue(Glossary.NotificationText, value);
            }
        }

        [Bindable("isPlaySoundEnabled")]
        private bool IsPlaySoundEnabled
        {
            get => isPlaySoundEnabled;
            set
            {
                if (!SetValue(ref isPlaySoundEnabled, value))
                    return;

                playSoundActionWrapper.Settings.UpdateItemValue(Glossary.Enabled, value);
            }
        }

        [Bindable("soundPath")]
        private string SoundPath
        {
            get => soundPath;
            set
            {
                if(!SetValue(ref soundPath, value))
                    return;

                playSoundActionWrapper.Settings.UpdateItemValue(Glossary.SoundPath, value);
            }
        }

        // Constructors
        public SimpleAlertMonitorViewModel(Action<object> changedHandler) : base(changedHandler)
        {
            sendMessageActionWrapper = new ActionWrapper(MessageCustomAction.DefaultSettings);
            playSoundActionWrapper = new ActionWrapper(SoundCustomAction.DefaultSettingsForAlert);
            changedCommand = new BindingCommand(ChangedHandler);
            // Context for AlertMonitorExpressionBuilder in ChangedHandler. It holds the model
            // factory and the integer, double, string and date-time operand kinds the builder may
            // use.
            expressionContainerViewControllerContext = new ExpressionContainerViewControllerContext
            {
                Factory = new AlertMonitorExpressionModelFactory(),
                AvailableOperands = new IExpressionOperand[]
                {
                    new CustomIntegerOperand(0),
                    new CustomDoubleOperand(0d),
                    new CustomStringOperand(Glossary.Text),
                    new CustomDateTimeOperand(default(DateTime)),
                }
            };
        }

        // Public Methods
        public override void Populate(IAlertMonitor alertMonitor)
        {
            base.Populate(alertMonitor);
            // Recreated on every Populate, so repopulating with another monitor type switches
            // converters. Settings is then derived from the container left by the base call.
            converter = AlertMonitorFactory.Instance.CreateConverter(alertMonitor.Type);
            Settings = converter.GetSettings(ExpressionContainer);

            // Only ISimpleAlertMonitor instances supply notification and sound values; for other
            // monitors these properties keep their current values.
            if (alertMonitor is ISimpleAlertMonitor simpleAlertMonitor)
            {
                IsSendNotificationEnabled = simpleAlertMonitor.IsSendNotificationEnabled;
                NotificationText = simpleAlertMonitor.NotificationText;
                IsPlaySoundEnabled = simpleAlertMonitor.IsPlaySoundEnabled;
                SoundPath = simpleAlertMonitor.SoundPath;
            }
        }

        public override void Populate(AlertMonitorParameters alertMonitorParameters)
        {
            base.Populate(alertMonitorParameters);
            converter = AlertMonitorFactory.Instance.CreateConverter(alertMonitorParameters.AlertMonitorType);
            Settings = converter.GetSettings(ExpressionContainer);

            // This local shadows the field and is only read from. The first action whose Type
            // setting reads as the integer 1 is used, and the property setters copy its values
            // into the field wrapper.
            var sendMessageActionWrapper = alertMonitorParameters.Actions
                .FirstOrDefault(x => x.Settings.TryGetValue(Glossary.Type, out int actionType) && actionType == 1);

            if (sendMessageActionWrapper != null)
            {
                // The current property value is the fallback, so a missing key leaves the property
                // unchanged.
                IsSendNotificationEnabled = sendMessageActionWrapper.Settings.GetValueOrDefault(IsSendNotificationEnabled, Glossary.Enabled);
                NotificationText = sendMessageActionWrapper.Settings.GetValueOrDefault(NotificationText, Glossary.NotificationText);
            }

            var playSoundActionWrapper = alertMonitorParameters.Actions
                .FirstOrDefault(x => x.Settings.TryGetValue(Glossary.Type, out int actionType) && actionType == 2);

            if (playSoundActionWrapper != null)
            {
                IsPlaySoundEnabled = playSoundActionWrapper.Settings.GetValueOrDefault(IsPlaySoundEnabled, Glossary.Enabled);
                SoundPath = playSoundActionWrapper.Settings.GetValueOrDefault(SoundPath, Glossary.SoundPath);
            }
        }

        // Event Handlers
        private void ChangedHandler(object obj)
        {
            // Ignores anything that is not a setting item controller with a non-null SettingItem,
            // and any call before Populate.
            if (obj is not SettingItemViewController { SettingItem: { } settingItem })
                return;
            if (converter == null)
                return;

            // Other settings need nothing here; their values reach the container when
            // UpdateDescription or CreateAlertMonitorParameters rebuilds it from Settings.
            if (converter.IsRepopulateRequired(settingItem))
            {
                // Rebuilds the container from Settings and reapplies the first expression's own
                // left operand through the builder. It then regenerates Settings from the adjusted
                // container. Without a first expression, Settings stays as it was.
                ExpressionContainer = converter.GetExpressionContainer(Settings);
                var expression = ExpressionContainer.ExpressionLists.FirstOrDefault()?.Expressions.FirstOrDefault();
                if (expression == null)
                    return;

                new AlertMonitorExpressionBuilder(expression, expressionContainerViewControllerContext).ChangeLeftOperand(expression.LeftOperand);
                Settings = converter.GetSettings(ExpressionContainer);
            }
        }

        public override void UpdateDescription()
        {
            // Brings the container in line with Settings before the base class builds the
            // description from it.
            if (converter != null)
                ExpressionContainer = converter.GetExpressionContainer(Settings);
            base.UpdateDescription();
        }

        protected override AlertMonitorParameters CreateAlertMonitorParameters()
        {
            // Copies the base parameters, replacing only the container, rebuilt from Settings, and
            // the actions, which are exactly the message wrapper followed by the sound wrapper.
            return base.CreateAlertMonitorParameters() with
            {
                ExpressionContainer = converter.GetExpressionContainer(Settings),
                Actions = new[] { sendMessageActionWrapper, playSoundActionWrapper },
            };
        }
    }
}
