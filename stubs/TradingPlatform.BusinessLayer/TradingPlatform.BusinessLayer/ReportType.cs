// Stand-in for the trading platform's API: a report chosen by the user, with its settings.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ReportType
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public IList<SettingItem> Settings { get; set; }
    }
}
