// Stand-in for the trading platform's API: a news article that a vendor pushes or returns (its symbols by id).
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageNews : Message
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public DateTime CreationDate { get; set; }
        public string SourceLink { get; set; }
        public IList<string> SymbolIds { get; set; } = new List<string>();
    }
}
