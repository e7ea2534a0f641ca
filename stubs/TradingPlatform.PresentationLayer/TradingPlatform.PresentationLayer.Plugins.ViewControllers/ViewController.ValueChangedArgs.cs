// Stand-in for the trading platform's API: telling of a value's change with event arguments (the controller itself is
// the sender).
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        protected void OnValueChanged(object args) => this.OnValueChanged(args as ViewController);
    }
}
