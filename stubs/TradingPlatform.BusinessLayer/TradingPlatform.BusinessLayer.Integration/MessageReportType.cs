// Stand-in for the trading platform's API: a report that a vendor can generate, with its parameters.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageReportType : Message
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<SettingItem> Parameters { get; set; }
    }
}
