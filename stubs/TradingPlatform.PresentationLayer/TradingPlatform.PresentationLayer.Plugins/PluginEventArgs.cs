// Stand-in for the trading platform's API: a plug-in's change of life-cycle state.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class PluginEventArgs : System.EventArgs
    {
        public PluginEventArgs(PluginState previousState, PluginState currentState)
        {
            this.PreviousState = previousState;
            this.CurrentState = currentState;
        }

        public PluginState PreviousState { get; }
        public PluginState CurrentState { get; }
    }
}
