// Stand-in for the trading platform's API: a setting is a bindable entity: it tells of the changes of its value and of
// the properties that a setting of its own kind keeps with SetValue (its editor binds to it).
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer.DataBinding;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem : IBindableEntity
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
