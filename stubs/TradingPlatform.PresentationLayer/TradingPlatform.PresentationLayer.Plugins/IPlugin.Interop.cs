// Stand-in for the trading platform's API: what one plug-in does to another that it hosts beside it: sets its settings
// and shared properties, raises its events, calls its methods by name.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin : ISharedProperties
    {
        IList<SettingItem> Settings { get; set; }

        void RizeEvent(string eventName, object argument = null);

        object InvokeMethod(string methodName, params object[] args);
    }
}
