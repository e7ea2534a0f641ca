// Stand-in for the trading platform's API: the settings of a holder, by name.
using System.Collections;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingsHolder : IEnumerable<KeyValuePair<string, SettingItem>>
    {
        public IEnumerator<KeyValuePair<string, SettingItem>> GetEnumerator() => this.items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
