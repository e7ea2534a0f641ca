// Stand-in for the trading platform's API: an alert monitor as the alerts manager keeps it: made from its parameters,
// started, paused and restarted by the user. The platform's engine that watches the conditions and runs the actions is
// not here, so a monitor doesn't fire.
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial class AlertMonitor : BindableEntity, ISimpleAlertMonitor
    {
        private AlertMonitorStatus status = AlertMonitorStatus.WaitingForTriggering;

        internal AlertMonitor(AlertMonitorParameters parameters)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.CreatedAt = DateTime.UtcNow;
            this.Apply(parameters);
        }

        public string UniqueId { get; }
        public AlertMonitorType Type { get; private set; }
        public AlertMonitorStatus Status { get => this.status; private set => this.SetValue(ref this.status, value); }
        public IExpressionContainer ExpressionContainer { get; private set; }
        public IList<ActionWrapper> Actions { get; private set; }
        public bool UseCustomDescription { get; private set; }
        public string Description => this.UseCustomDescription ? this.CustomDescription : this.ExpressionContainer?.ToString();
        public AlertMonitorAfterExecutionAction AfterExecutionAction { get; private set; }
        public DateTime CreatedAt { get; }
        public DateTime LastFiredAt { get; private set; }
        public string IconImage { get; private set; }

        public bool IsSendNotificationEnabled => this.ActionSetting(CustomActionType.Message, Glossary.Enabled, false);
        public string NotificationText => this.ActionSetting(CustomActionType.Message, Glossary.NotificationText, string.Empty);
        public bool IsPlaySoundEnabled => this.ActionSetting(CustomActionType.Sound, Glossary.Enabled, false);
        public string SoundPath => this.ActionSetting(CustomActionType.Sound, Glossary.SoundPath, string.Empty);

        private string CustomDescription { get; set; }

        public event EventHandler<AlertMonitorEventArgs> Updated;

        public void Start() => this.SetStatus(AlertMonitorStatus.Activated);

        public void Pause() => this.SetStatus(AlertMonitorStatus.NotActive);

        public void Restart() => this.SetStatus(AlertMonitorStatus.Activated);

        internal void Apply(AlertMonitorParameters parameters)
        {
            this.Type = parameters.AlertMonitorType;
            this.ExpressionContainer = parameters.ExpressionContainer;
            this.Actions = parameters.Actions?.ToList() ?? new List<ActionWrapper>();
            this.UseCustomDescription = parameters.UseCustomDescription;
            this.CustomDescription = parameters.CustomDescription;
            this.AfterExecutionAction = parameters.AfterExecutionAction;
            this.OnPropertyChanged(nameof(this.Description));
            this.Updated?.Invoke(this, new AlertMonitorEventArgs(this));
        }

        private void SetStatus(AlertMonitorStatus value)
        {
            this.Status = value;
            this.Updated?.Invoke(this, new AlertMonitorEventArgs(this));
        }

        private T ActionSetting<T>(CustomActionType type, string name, T otherwise) =>
            this.Actions.FirstOrDefault(a => a.Settings.FirstOrDefault(s => s.Name == Glossary.Type)?.Value is int t && t == (int)type)?
                .Settings.FirstOrDefault(s => s.Name == name)?.Value is T value ? value : otherwise;
    }
}
