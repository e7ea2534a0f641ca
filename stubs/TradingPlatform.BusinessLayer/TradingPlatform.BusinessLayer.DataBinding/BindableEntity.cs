// Stand-in for the trading platform's API: the base of view models; SetValue stores a property's value and raises
// PropertyChanged under the id or processed member name given (the property's own by default) when the value changed.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public abstract partial class BindableEntity : IBindableEntity
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetValue<T>(ref T field, T value, IEqualityComparer<T> comparer = null, [CallerMemberName] string propertyName = null, string id = null,
            string processedMemberName = null)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
                return false;
            field = value;
            this.OnPropertyChanged(id ?? processedMemberName ?? propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
