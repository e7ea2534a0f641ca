// Stand-in for the trading platform's API: an alert that the platform raised (its name, text, symbol and connection,
// when it was made, and what runs when the user confirms it).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Alert
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public string SymbolName { get; set; }
        public string ConnectionName { get; set; }
        public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
        public Action ActionOnConfirm { get; set; }
    }
}
