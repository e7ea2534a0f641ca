// Stand-in for the trading platform's API: a holiday of a custom sessions template.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class CustomHoliday
    {
        public bool IsActive { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
    }
}
