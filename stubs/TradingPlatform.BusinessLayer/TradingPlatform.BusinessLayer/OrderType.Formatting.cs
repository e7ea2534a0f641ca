// Stand-in for the trading platform's API: an order's type as panels show it (its connection's name for it, else its id).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public static string Format(IOrder order) => order?.OrderType?.Name ?? order?.OrderTypeId ?? string.Empty;

        /// <summary>An order type's name on its connection (a position's closing orders are named as the others).</summary>
        public static string Format(string orderTypeId, string connectionId, string positionId) =>
            Core.Instance.Connections[connectionId]?.OrderTypes.FirstOrDefault(t => t.Id == orderTypeId)?.Name ?? orderTypeId;
    }
}
