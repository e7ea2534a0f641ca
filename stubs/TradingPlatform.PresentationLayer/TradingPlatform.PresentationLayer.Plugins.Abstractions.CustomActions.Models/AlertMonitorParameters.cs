// Stand-in for the trading platform's API: what an alert monitor is made from (a new one, a copy, an edit).
using System;
using TradingPlatform.PresentationLayer.Plugins.CustomActions;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models
{
    public partial record AlertMonitorParameters
    {
        public AlertMonitorType AlertMonitorType { get; set; }
        public IExpressionContainer ExpressionContainer { get; set; }
        public ActionWrapper[] Actions { get; set; } = Array.Empty<ActionWrapper>();
        public bool UseCustomDescription { get; set; }
        public string CustomDescription { get; set; }
        public AlertMonitorAfterExecutionAction AfterExecutionAction { get; set; }
    }
}
