// Stand-in for the trading platform's API: the key of the script that a strategy was created from.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class ExecutionEntity
    {
        public ScriptKey Key { get; internal set; }
    }
}
