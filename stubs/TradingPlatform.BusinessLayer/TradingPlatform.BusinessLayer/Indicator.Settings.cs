// Stand-in for the trading platform's API: an indicator's settings, and its values counted from either end of its history.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class Indicator
    {
        public virtual IList<SettingItem> Settings { get; set; } = new List<SettingItem>();

        public double GetValue(int offset, int lineIndex, SeekOriginHistory origin) =>
            origin == SeekOriginHistory.Begin ? this.Value(offset, lineIndex) : this.GetValue(offset, lineIndex);
    }
}
