// Stand-in for the trading platform's API: a vendor's wait for the answer to one request, matched by its id.
using System;
using System.Diagnostics;
using System.Threading;

namespace TradingPlatform.BusinessLayer.Integration
{
    public abstract partial class ResponseWaiterBase
    {
        private readonly ManualResetEventSlim finished = new ManualResetEventSlim();
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();

        protected ResponseWaiterBase(long requestId) => this.RequestId = requestId;

        public long RequestId { get; }
        public TimeSpan Elapsed => this.stopwatch.Elapsed;

        // Set by the handler of the answer: ends the wait.
        public bool isFinish
        {
            get => this.finished.IsSet;
            set { if (value) this.finished.Set(); else this.finished.Reset(); }
        }

        // True when the answer came in time; false on timeout or cancellation.
        public bool WaitForResponse(TimeSpan timeout, CancellationToken cancellationToken = default)
        {
            try
            {
                return this.finished.Wait(timeout, cancellationToken);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }
    }
}
