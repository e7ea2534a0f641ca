// Stand-in for the trading platform's API: a view controller tells of its properties' changes (Visible, Enabled and the
// values its setters store with SetValue), so that views can follow them.
using System.ComponentModel;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
