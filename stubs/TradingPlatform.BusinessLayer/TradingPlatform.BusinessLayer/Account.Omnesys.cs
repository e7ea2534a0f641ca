// Stand-in for the trading platform's API: an account found by its id, and its connection's id.
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Account
    {
        public static Account FromId(string id) => id == null ? null : Core.Instance.Accounts.FirstOrDefault(a => a.Id == id);

        public string GetConnectionId() => this.ConnectionId;
    }
}
