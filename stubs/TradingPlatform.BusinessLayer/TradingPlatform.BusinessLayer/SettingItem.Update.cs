// Stand-in for the trading platform's API: a setting asks the screen that shows it to show it again (its visibility or
// value changed by a relation).
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        public event Action<SettingItem> Updated;

        public void Update() => this.Updated?.Invoke(this);
    }
}
