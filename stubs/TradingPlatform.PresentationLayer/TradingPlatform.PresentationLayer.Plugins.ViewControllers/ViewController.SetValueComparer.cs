// Stand-in for the trading platform's API: SetValue with the comparer that judges a change.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        protected bool SetValue<T>(ref T field, T value, IEqualityComparer<T> comparer, string propertyName)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
                return false;
            return this.SetValue(ref field, value, propertyName);
        }
    }
}
