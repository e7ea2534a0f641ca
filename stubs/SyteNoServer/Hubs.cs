// Stand-in for the 103 connection's server: its SignalR hubs (market data and user data); a client joins with
// its session token (?access_token=) and subscribes to groups whose changes the Exchange pushes.
using Microsoft.AspNetCore.SignalR;

namespace SyteNoServer
{
    public abstract class TokenHub : Hub
    {
        protected TokenHub(Exchange exchange) => this.Exchange = exchange;

        protected Exchange Exchange { get; }

        public override Task OnConnectedAsync()
        {
            if (!this.Exchange.IsValid(this.Context.GetHttpContext()?.Request.Query["access_token"]))
                this.Context.Abort();
            return base.OnConnectedAsync();
        }

        protected Task Join(string group) => this.Groups.AddToGroupAsync(this.Context.ConnectionId, group);

        protected Task Leave(string group) => this.Groups.RemoveFromGroupAsync(this.Context.ConnectionId, group);
    }

    public class MarketHub : TokenHub
    {
        public MarketHub(Exchange exchange) : base(exchange) { }

        /// <summary>Joins the contract's quotes and sends the current quote at once.</summary>
        public async Task SubscribeContractQuotes(string contractId)
        {
            await this.Join("quotes:" + contractId);
            var quote = this.Exchange.Quote(contractId);
            if (quote != null)
                await this.Clients.Caller.SendAsync("GatewayQuote", contractId, this.Exchange.QuoteMessage(contractId, quote, DateTimeOffset.UtcNow));
        }

        public Task UnsubscribeContractQuotes(string contractId) => this.Leave("quotes:" + contractId);

        public Task SubscribeContractTrades(string contractId) => this.Join("trades:" + contractId);

        public Task UnsubscribeContractTrades(string contractId) => this.Leave("trades:" + contractId);

        /// <summary>Joins the contract's depth and sends the current book at once.</summary>
        public async Task SubscribeContractMarketDepth(string contractId)
        {
            await this.Join("depth:" + contractId);
            var quote = this.Exchange.Quote(contractId);
            if (quote != null)
                await this.Clients.Caller.SendAsync("GatewayDepth", contractId, Exchange.DepthMessage(quote, DateTimeOffset.UtcNow));
        }

        public Task UnsubscribeContractMarketDepth(string contractId) => this.Leave("depth:" + contractId);
    }

    public class UserHub : TokenHub
    {
        public UserHub(Exchange exchange) : base(exchange) { }

        public Task SubscribeAccounts() => this.Join("accounts");
        public Task UnsubscribeAccounts() => this.Leave("accounts");
        public Task SubscribeOrders(int accountId) => this.Join("orders:" + accountId);
        public Task UnsubscribeOrders(int accountId) => this.Leave("orders:" + accountId);
        public Task SubscribePositions(int accountId) => this.Join("positions:" + accountId);
        public Task UnsubscribePositions(int accountId) => this.Leave("positions:" + accountId);
        public Task SubscribeTrades(int accountId) => this.Join("trades:" + accountId);
        public Task UnsubscribeTrades(int accountId) => this.Leave("trades:" + accountId);
    }
}
