// Stand-in for the trading platform's API: a value of a plug-in's parameters, or the default when there are no
// parameters or none of that key and type.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class PluginParametersExtensions
    {
        public static T GetValue<T>(this PluginParameters parameters, string key, T defaultValue) =>
            parameters != null && parameters.TryGetValue(key, out T value) ? value : defaultValue;
    }
}
