// Stand-in for the trading platform's API: a connection made with a vendor: it runs the vendor and turns what it pushes into the platform's objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private readonly Func<Vendor> createVendor;
        private CancellationTokenSource cancellation;

        internal Connection(ConnectionInfo info, Func<Vendor> createVendor)
        {
            this.Info = info;
            this.createVendor = createVendor;
        }

        public ConnectionInfo Info { get; }
        public string Id => this.Info.ConnectionId;
        public string Name => this.Info.Name;
        public string VendorName => this.Info.VendorName;
        public ConnectionState State { get; private set; } = ConnectionState.Disconnected;
        public bool Connected => this.State == ConnectionState.Connected;
        public ConnectionResult LastConnectionResult { get; private set; }
        public Vendor Vendor { get; private set; }
        public IList<MessageRule> Rules { get; private set; } = new List<MessageRule>();
        public IList<OrderType> OrderTypes { get; private set; } = new List<OrderType>();
        public HistoryMetadata HistoryMetadata { get; private set; }

        public event EventHandler<ConnectionStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Creates the vendor and connects it; then hands its rules to the platform (a licence rule whose
        /// package the platform's licences refuse fails the connection), and loads its order types,
        /// accounts, symbols, positions and working orders.
        /// </summary>
        public ConnectionResult Connect()
        {
            this.SetState(ConnectionState.Connecting);
            this.cancellation = new CancellationTokenSource();
            var token = this.cancellation.Token;
            this.Vendor = this.createVendor();
            this.Vendor.MessageHandler = this.Handle;
            ConnectionResult result;
            try
            {
                result = this.Vendor.Connect(new ConnectRequestParameters { ConnectionId = this.Id, ConnectionSettings = this.Info.Settings, CancellationToken = token, ConnectingProgress = new ProgressReport(this) });
                if (result.Success)
                {
                    this.Rules = this.Vendor.GetRules(token) ?? new List<MessageRule>();
                    var refused = this.Rules.OfType<LicenceMessageRule>().FirstOrDefault(r => true.Equals(r.Value) && !Core.Instance.Licences.IsAllowed(r.Name));
                    if (refused != null)
                        result = ConnectionResult.CreateFail($"Licence refused: {refused.Name}", null);
                    else
                    {
                        this.Vendor.OnConnected(token);
                        this.Load(token);
                    }
                }
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex, "Connect", LoggingLevel.Error);
                result = ConnectionResult.CreateFail(ex.Message, null);
            }
            this.LastConnectionResult = result;
            this.SetState(result.Success ? ConnectionState.Connected : ConnectionState.Fail);
            return result;
        }

        public void Disconnect()
        {
            if (this.Vendor == null)
                return;
            this.SetState(ConnectionState.Disconnecting);
            this.cancellation?.Cancel();
            this.Vendor.Disconnect();
            Core.Instance.RemoveConnectionObjects(this);
            this.SetState(ConnectionState.Disconnected);
        }

        public PingResult Ping() => this.Vendor?.Ping() ?? PingResult.Disconnected();

        private void Load(CancellationToken token)
        {
            this.OrderTypes = this.Vendor.GetAllowedOrderTypes(token) ?? new List<OrderType>();
            this.HistoryMetadata = this.Vendor.GetHistoryMetadata(token);
            foreach (var message in this.Vendor.GetAccounts(token) ?? new List<MessageAccount>())
                this.Handle(message);
            foreach (var message in this.Vendor.GetCryptoAssetBalances(token) ?? new List<MessageCryptoAssetBalances>())
                this.Handle(message);
            foreach (var message in this.Vendor.GetSymbols(token) ?? new List<MessageSymbol>())
                this.Handle(message);
            foreach (var message in this.Vendor.GetPositions(token) ?? new List<MessageOpenPosition>())
                this.Handle(message);
            foreach (var message in this.Vendor.GetPendingOrders(token) ?? new List<MessageOpenOrder>())
                this.Handle(message);
        }

        /// <summary>A symbol of this connection by id; one not loaded yet is asked from the vendor where it allows that.</summary>
        public Symbol GetSymbol(string symbolId)
        {
            var symbol = Core.Instance.FindSymbol(this, symbolId);
            if (symbol == null && this.Vendor != null && this.Vendor.AllowNonFixedList && symbolId != null)
            {
                var message = this.Vendor.GetNonFixedSymbol(new GetSymbolRequestParameters { SymbolId = symbolId, CancellationToken = this.cancellation?.Token ?? default });
                if (message != null)
                    symbol = Core.Instance.AddOrUpdateSymbol(this, message);
            }
            return symbol;
        }

        /// <summary>What the vendor pushes: each message updates the platform's objects.</summary>
        private void Handle(Message message)
        {
            switch (message)
            {
                case MessageAccount account: Core.Instance.AddOrUpdateAccount(this, account); break;
                case MessageCryptoAssetBalances balances: (Core.Instance.Accounts.FirstOrDefault(a => a.Connection == this && a.Id == balances.AccountId) as CryptoAccount)?.UpdateBalances(balances); break;
                case MessageSymbol symbol: Core.Instance.AddOrUpdateSymbol(this, symbol); break;
                case Quote quote: Core.Instance.FindSymbol(this, quote.SymbolId)?.OnQuote(quote); break;
                case Last last: Core.Instance.FindSymbol(this, last.SymbolId)?.OnLast(last); break;
                case Mark mark: Core.Instance.FindSymbol(this, mark.SymbolId)?.OnMark(mark); break;
                case DayBar dayBar: Core.Instance.FindSymbol(this, dayBar.SymbolId)?.OnDayBar(dayBar); break;
                case DOMQuote dom: Core.Instance.FindSymbol(this, dom.SymbolId)?.OnLevel2(null, dom); break;
                case Level2Quote level2: Core.Instance.FindSymbol(this, level2.SymbolId)?.OnLevel2(level2, null); break;
                case MessageOrderHistory history: Core.Instance.AddOrderHistory(this, history); break;
                case MessageOpenOrder order: Core.Instance.AddOrUpdateOrder(this, order); break;
                case MessageCloseOrder close: Core.Instance.RemoveOrder(this, close.OrderId); break;
                case MessageOpenPosition position: Core.Instance.AddOrUpdatePosition(this, position); break;
                case MessageClosePosition close: Core.Instance.RemovePosition(this, close.PositionId); break;
                case MessageTrade trade: Core.Instance.AddTrade(this, trade); break;
                case MessageDealTicket ticket: Core.Instance.Loggers.Log(ticket.Text, ticket.IsRefused ? LoggingLevel.Error : LoggingLevel.Info); break;
                case CustomMessage custom: Core.Instance.OnCustomMessage(this, custom); break;
                case MessageTradingSignal signal: Core.Instance.OnTradingSignal(this, signal); break;
                case MessageNews news: this.OnNews(news); break;
            }
        }

        private void SetState(ConnectionState state)
        {
            var previous = this.State;
            this.State = state;
            this.Info.State = state;
            if (state == ConnectionState.Connected && previous != state)
                this.OnConnected();
            if (previous != state)
            {
                // The platform's log (its event log) tells of each connection's state, of a failure with its reason.
                Core.Instance.Loggers.Log(state == ConnectionState.Fail ? $"{this.Name}: {state} {this.LastConnectionResult?.Message}" : $"{this.Name}: {state}", state == ConnectionState.Fail ? LoggingLevel.Error : LoggingLevel.System, this.Name);
                this.StateChanged?.Invoke(this, new ConnectionStateChangedEventArgs(previous, state) { LastConnectionResult = this.LastConnectionResult });
            }
        }

        public override string ToString() => this.Name;
    }
}
