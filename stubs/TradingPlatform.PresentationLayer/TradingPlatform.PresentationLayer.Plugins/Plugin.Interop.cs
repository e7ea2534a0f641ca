// Stand-in for the trading platform's API: a plug-in's side of what another plug-in does to it: shared properties set,
// events raised, and its methods called by name (the public or own method of that name that takes the arguments).
using System.Linq;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class Plugin : ISharedProperties
    {
        void ISharedProperties.SetSharedPropertyValue(string name, object value) => this.SetSharedPropertyValue(name, value);

        void IPlugin.RizeEvent(string eventName, object argument) => this.RizeEvent(eventName, argument);

        public object InvokeMethod(string methodName, params object[] args)
        {
            args ??= new object[0];
            var method = this.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method?.Invoke(this, args);
        }
    }
}
