// Stand-in for the trading platform's API: the platform's script engine; each running script's meters are named
// after it (ScripterPluginId:script key:instance id).
namespace TradingPlatform.BusinessLayer
{
    public static partial class ScriptEngine
    {
        public const string ScripterPluginId = "Scripter";
    }
}
