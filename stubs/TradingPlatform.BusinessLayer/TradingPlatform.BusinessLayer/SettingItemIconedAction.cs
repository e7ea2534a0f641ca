// Stand-in for the trading platform's API: a setting that is a button with an icon; a click runs its action (which
// tells whether it was done).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemIconedAction : SettingItem
    {
        public SettingItemIconedAction(string name, Func<object, bool> action, int sortIndex = 0) : base(name, null)
        {
            this.Action = action;
            this.SortIndex = sortIndex;
        }

        public Func<object, bool> Action { get; }

        public SettingItemIconedActionType IconType { get; set; }

        public bool Click(object argument = null) => this.Action?.Invoke(argument ?? this) ?? false;
    }
}
