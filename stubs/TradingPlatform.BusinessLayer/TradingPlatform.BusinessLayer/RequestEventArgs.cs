// Stand-in for the trading platform's API: a trading request that a connection is about to send.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class RequestEventArgs : EventArgs
    {
        public RequestEventArgs(RequestParameters requestParameters) => this.RequestParameters = requestParameters;

        public RequestParameters RequestParameters { get; }
    }
}
