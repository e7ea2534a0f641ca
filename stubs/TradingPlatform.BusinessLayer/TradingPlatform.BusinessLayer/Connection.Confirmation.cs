// Stand-in for the trading platform's API: disconnecting once the user confirms (e.g. while local orders are held).
using System.Threading.Tasks;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public void DisconnectWithConfirmation(string message) => Core.Instance.RequestConfirmation(message, () => Task.Run(this.Disconnect));
    }
}
