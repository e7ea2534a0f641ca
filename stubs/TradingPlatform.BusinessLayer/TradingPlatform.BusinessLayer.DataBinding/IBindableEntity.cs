// Stand-in for the trading platform's API: an object whose properties views bind to; it tells of each change.
using System.ComponentModel;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial interface IBindableEntity : INotifyPropertyChanged
    {
    }
}
