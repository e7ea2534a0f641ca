// Stand-in for the trading platform's API: a symbol's details as its vendor's message gives them (dates, quote delay,
// netting, ticks, option style, extra fields) and the sessions it trades in.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public TimeSpan QuoteDelay => this.message?.QuoteDelay ?? default;
        public DateTime LastTradingDate => this.message?.LastTradingDate ?? default;
        public DateTime MaturityDate => this.message?.MaturityDate ?? default;
        public OptionCodingStyle OptionStyle => this.message?.OptionStyle ?? default;
        public NettingType NettingType => this.message?.NettingType ?? default;
        public List<VariableTick> VariableTickList => this.message?.VariableTickList;
        public AdditionalInfoCollection AdditionalInfo => this.message?.SymbolAdditionalInfo == null ? null : new AdditionalInfoCollection(this.message.SymbolAdditionalInfo);

        /// <summary>The sessions container that the symbol's message names, or null.</summary>
        public ISessionsContainer CurrentSessionsInfo => this.FindSessionsContainer();
    }
}
