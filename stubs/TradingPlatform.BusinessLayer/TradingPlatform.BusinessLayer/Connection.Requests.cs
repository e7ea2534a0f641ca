// Stand-in for the trading platform's API: a connection tells of each trading request before it sends it to its vendor
// and after, with the result (the core tells of them too); a trading request gets the connection's id.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class Connection
    {
        public event EventHandler<RequestEventArgs> NewRequest;

        public event EventHandler<PerformedRequestEventArgs> NewPerformedRequest;

        internal TradingOperationResult Perform(RequestParameters parameters, Func<TradingOperationResult> send)
        {
            if (parameters is TradingRequestParameters trading)
                trading.ConnectionId ??= this.Id;
            var request = new RequestEventArgs(parameters);
            this.NewRequest?.Invoke(this, request);
            Core.Instance.OnNewRequest(this, request);
            var result = send();
            // The platform's log tells of each trading request and its outcome.
            Core.Instance.Loggers.Log($"{parameters.Type} #{parameters.RequestId}: {result?.Status} {result?.OrderId ?? result?.Message}", result?.Status == TradingOperationResultStatus.Success ? LoggingLevel.Trading : LoggingLevel.Error, this.Name);
            var performed = new PerformedRequestEventArgs(parameters, result);
            this.NewPerformedRequest?.Invoke(this, performed);
            Core.Instance.OnNewPerformedRequest(this, performed);
            return result;
        }
    }
}
