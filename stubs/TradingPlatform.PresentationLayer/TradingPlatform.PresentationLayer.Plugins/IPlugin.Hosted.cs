// Stand-in for the trading platform's API: what a panel does with a plug-in it hosts in its window: its settings, its
// shared properties, an event raised on it, and a public method of it called by name.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial interface IPlugin
    {
        IList<SettingItem> Settings { get; set; }

        void SetSharedPropertyValue(string name, object value);

        void RizeEvent(string eventName, object[] arguments);

        /// <summary>Calls the plug-in's public method of that name with the arguments; its result (null when none).</summary>
        object InvokeMethod(string methodName, params object[] arguments);
    }
}
