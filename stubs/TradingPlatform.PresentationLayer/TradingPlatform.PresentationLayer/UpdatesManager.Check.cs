// Stand-in for the trading platform's API: a check for a newer version. There is no update server here: the check finds
// nothing newer, the state stays as it is, and its listeners hear that the check is done.
namespace TradingPlatform.PresentationLayer
{
    public partial class UpdatesManager
    {
        public void CheckUpdates() => this.StateChanged?.Invoke();
    }
}
