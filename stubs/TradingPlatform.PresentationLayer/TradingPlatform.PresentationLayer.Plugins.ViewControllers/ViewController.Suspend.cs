// Stand-in for the trading platform's API: a controller's events suspended while code sets its value (it stops
// listening to its view until they are released), so that the change isn't taken as the user's.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class ViewController
    {
        protected void SuspendEvents()
        {
            if (this.subscribed)
                this.UnsubscribeEvents();
        }

        protected void ReleaseEvents()
        {
            if (this.subscribed)
                this.SubscribeEvents();
        }
    }
}
