// Stand-in for the trading platform's API: a notice for the user (an order event, a trading request, a signal) that a
// module pushes to the core and the notification panels show.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class DealTicket
    {
        public string Header { get; set; }
        public string Description { get; set; }
        public DealTicketType Type { get; set; }
        public DateTime CreationTime { get; set; } = DateTime.UtcNow;

        /// <summary>What opening the ticket does; null opens the platform's details.</summary>
        public Action CustomAction { get; set; }
    }
}
