// Stand-in for the trading platform's API: an action offered on a settings group (add, duplicate, remove...): its icon,
// tooltip, optional confirmation, what to do with pending edits first, and the action (it returns the group to select).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class GroupActionInfo
    {
        public IconType IconType { get; set; }

        public string Tooltip { get; set; }

        public bool NeedActionConfirmation { get; set; }

        public string ConfirmationText { get; set; }

        public ManualChangesApplyingType ManualChangesApplyingType { get; set; }

        public Func<GroupActionInfo, string> Action { get; set; }
    }
}
