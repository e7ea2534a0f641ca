// Stand-in for the trading platform's API: a session is one of a container's sessions; a time of day is in it from its
// open to its close (one that closes before it opens runs over midnight).
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Session : ISession
    {
        public bool Contains(TimeSpan timeOfDay) => this.OpenTime <= this.CloseTime
            ? timeOfDay >= this.OpenTime && timeOfDay < this.CloseTime
            : timeOfDay >= this.OpenTime || timeOfDay < this.CloseTime;
    }
}
