// Stand-in for the trading platform's API: who made a script: the platform (its built-in ones) or the user.
namespace TradingPlatform.BusinessLayer
{
    public enum ScriptCreationType
    {
        SystemDefined,
        UserDefined,
    }
}
