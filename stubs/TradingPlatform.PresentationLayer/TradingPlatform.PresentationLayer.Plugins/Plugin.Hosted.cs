// Stand-in for the trading platform's API: a plug-in as another one hosts it: its shared properties set from outside,
// an event raised on it, a public method of it called by name.
using System.Linq;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : ISharedProperties
    {
        void IPlugin.SetSharedPropertyValue(string name, object value) => this.SetSharedPropertyValue(name, value);

        void ISharedProperties.SetSharedPropertyValue(string name, object value) => this.SetSharedPropertyValue(name, value);

        void IPlugin.RizeEvent(string eventName, object[] arguments) => this.RizeEvent(eventName, arguments);

        public object InvokeMethod(string methodName, params object[] arguments)
        {
            arguments ??= new object[] { null };
            var method = this.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == arguments.Length);
            return method?.Invoke(this, arguments);
        }
    }
}
