// Stand-in for the trading platform's API: the details of a symbol that its vendor gives: quote delay, last trading and
// maturity dates, option coding style.
using System;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol
    {
        public TimeSpan QuoteDelay { get; set; }
        public DateTime LastTradingDate { get; set; }
        public DateTime MaturityDate { get; set; }
        public OptionCodingStyle OptionStyle { get; set; }
    }
}
