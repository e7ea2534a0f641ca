// Stand-in for the trading platform's API: a connection tells of each trading request before it sends it to its vendor
// and after, with the result.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Connection
    {
        public event EventHandler<RequestEventArgs> NewRequest;

        public event EventHandler<PerformedRequestEventArgs> NewPerformedRequest;

        internal TradingOperationResult Perform(RequestParameters parameters, Func<TradingOperationResult> send)
        {
            this.NewRequest?.Invoke(this, new RequestEventArgs(parameters));
            var result = send();
            this.NewPerformedRequest?.Invoke(this, new PerformedRequestEventArgs(parameters, result));
            return result;
        }
    }
}
