// Stand-in for the trading platform's API: a selector item's value as the type asked for (an enum from its number).
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class SelectItem
    {
        public T GetValue<T>() => this.Value is T value ? value :
            typeof(T).IsEnum && this.Value != null ? (T)Enum.ToObject(typeof(T), this.Value) : (T)Convert.ChangeType(this.Value, typeof(T));
    }
}
