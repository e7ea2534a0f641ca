// Stand-in for the trading platform's API: what happened to a custom sessions template or assignment.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomSessionEventArgs : EventArgs
    {
        public EntityLifecycle Lifecycle { get; set; }
        public CustomSessionsContainer Container { get; set; }
        public CustomSessionsAssignment Assignment { get; set; }
    }
}
