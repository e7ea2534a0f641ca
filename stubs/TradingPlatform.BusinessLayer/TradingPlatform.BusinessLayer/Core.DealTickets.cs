// Stand-in for the trading platform's API: the deal tickets pushed to the core, handed on to their listeners; and every
// connection's trading requests, before and after they are sent.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Core
    {
        public event Action<DealTicket> DealTicketReceived;

        public event EventHandler<RequestEventArgs> NewRequest;

        public event EventHandler<PerformedRequestEventArgs> NewPerformedRequest;

        public void PushDealTicket(DealTicket dealTicket) => this.DealTicketReceived?.Invoke(dealTicket);

        internal void OnNewRequest(Connection connection, RequestEventArgs e) => this.NewRequest?.Invoke(connection, e);

        internal void OnNewPerformedRequest(Connection connection, PerformedRequestEventArgs e) => this.NewPerformedRequest?.Invoke(connection, e);
    }
}
