// Stand-in for the trading platform's API: asks the platform to open a script in its script editor (raised to the
// host, Application.CommandSent).
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class ApplicationCommandOpenInScriptEditor : ApplicationCommand
    {
        public ApplicationCommandOpenInScriptEditor(ScriptInfo script) => this.Script = script;

        public ScriptInfo Script { get; }
    }
}
