// Stand-in for the trading platform's API: the value of a rule that a connection reports (MessageRule); -1 when the
// connection reports no such rule.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class RulesManager
    {
        public int GetIntValue(string rule, string connectionId)
        {
            var value = Core.Instance.Connections[connectionId]?.Rules.FirstOrDefault(r => r.Name == rule)?.Value;
            return value == null ? -1 : Convert.ToInt32(value);
        }
    }
}
