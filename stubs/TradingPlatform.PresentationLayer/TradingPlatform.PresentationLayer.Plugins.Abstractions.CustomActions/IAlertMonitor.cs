// Stand-in for the trading platform's API: one of the user's alert monitors (conditions, the actions run when they
// hold, its status), as the platform's alerts manager keeps it.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions
{
    public partial interface IAlertMonitor : IUniqueID, IBindableEntity
    {
        AlertMonitorType Type { get; }
        AlertMonitorStatus Status { get; }
        IExpressionContainer ExpressionContainer { get; }
        IList<ActionWrapper> Actions { get; }
        bool UseCustomDescription { get; }
        string Description { get; }
        AlertMonitorAfterExecutionAction AfterExecutionAction { get; }
        DateTime CreatedAt { get; }
        DateTime LastFiredAt { get; }
        string IconImage { get; }

        event EventHandler<AlertMonitorEventArgs> Updated;

        void Start();
        void Pause();
        void Restart();
    }
}
