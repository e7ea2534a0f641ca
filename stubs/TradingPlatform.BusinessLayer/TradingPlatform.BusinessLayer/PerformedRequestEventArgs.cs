// Stand-in for the trading platform's API: a trading request that a connection sent, with its result.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class PerformedRequestEventArgs : EventArgs
    {
        public PerformedRequestEventArgs(RequestParameters requestParameters, object requestResult)
        {
            this.RequestParameters = requestParameters;
            this.RequestResult = requestResult;
        }

        public RequestParameters RequestParameters { get; }

        public object RequestResult { get; }
    }
}
