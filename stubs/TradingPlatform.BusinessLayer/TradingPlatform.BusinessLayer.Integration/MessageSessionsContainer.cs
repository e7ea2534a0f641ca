// Stand-in for the trading platform's API: a named set of trading sessions that symbols refer to by id.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSessionsContainer : Message
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public List<Session> Sessions { get; set; } = new List<Session>();
    }
}
