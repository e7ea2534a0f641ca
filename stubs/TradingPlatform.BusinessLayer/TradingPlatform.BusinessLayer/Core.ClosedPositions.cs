// Stand-in for the trading platform's API: the positions closed while the platform runs, a close request made by the
// caller, and the platform's trading operations' summed result.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        private readonly List<ClosedPosition> closedPositions = new List<ClosedPosition>();

        public ClosedPosition[] ClosedPositions { get { lock (this.tradingSync) return this.closedPositions.ToArray(); } }

        public event Action<ClosedPosition> ClosedPositionAdded;

        public event Action<ClosedPosition> ClosedPositionRemoved;

        public TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
        {
            var position = parameters.Position;
            parameters.RequestId = Interlocked.Increment(ref this.lastRequestId);
            if (position.Connection.Vendor == null || !position.Connection.Connected)
                return TradingOperationResult.CreateError(parameters.RequestId, "The connection is not connected");
            return position.Connection.Perform(parameters, () => position.Connection.Vendor.ClosePosition(parameters));
        }

        private void AddClosedPosition(Position position)
        {
            var closed = new ClosedPosition(position);
            lock (this.tradingSync)
                this.closedPositions.Add(closed);
            this.ClosedPositionAdded?.Invoke(closed);
        }

        private void RemoveClosedPositions(Connection connection)
        {
            List<ClosedPosition> removed;
            lock (this.tradingSync)
            {
                removed = this.closedPositions.FindAll(p => p.Connection == connection);
                this.closedPositions.RemoveAll(p => p.Connection == connection);
            }
            removed.ForEach(p => this.ClosedPositionRemoved?.Invoke(p));
        }
    }
}
