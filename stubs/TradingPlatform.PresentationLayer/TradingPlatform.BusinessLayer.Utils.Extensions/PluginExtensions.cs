// Stand-in for the trading platform's API: calls a plug-in's method by its name (a hotkey's command).
using System.Reflection;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static class PluginExtensions
    {
        /// <summary>Calls the plug-in's method of that name that takes no parameter; a plug-in without one is left as it is.</summary>
        public static void CallMethod(this IPlugin plugin, string methodName)
        {
            for (var type = plugin?.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(plugin, null);
                    return;
                }
            }
        }
    }
}
