/*
 * Holds the connection and account of one copy-trading participant and tracks which of that
 * account's orders are not linked by copy trading. Setting ConnectionId looks up the Connection. A
 * new Connection looks up the Account again. A new Account or IsActive value rebuilds
 * ExistingOrdersCache from the connection's orders that the subclass's IsOrderLinked does not
 * report as linked. The constructor subscribes to the platform's OrderRemoved event to prune the
 * cache, and Dispose removes that subscription. A connection state observer feeds
 * OnConnectionStateChanged, which swaps the Connection and refreshes the symbol maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using LocalCopyTradingPanel.BusinessLayer.Synchronization;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using LocalCopyTradingPanel.CopyTrading;

namespace LocalCopyTradingPanel.BusinessLayer;

public abstract class LocalCopyTradingEntity :
    BindableEntity,
    ICustomizable,
    IDisposable,
    IConnectionStateDependent,
    ICopyTradersReversePosition
{
    private string _connectionId;
    private Connection _connection;
    private Account _account;
    private bool _isActive;

    private readonly ConnectionStateObserver _connectionStateObserver;
    /// <summary>
    /// Ids of unlinked orders on this account, taken when the cache was last rebuilt, minus any
    /// removed since.
    /// </summary>
    private readonly HashSet<string> _existingOrdersCache;

    private ICopyTradingSymbolsMapper _symbolsMapper;

    /// <summary>
    /// Status tracking per order id, created on first use by UpdateOrderState; nothing in this
    /// class removes entries.
    /// </summary>
    private readonly IDictionary<string, OrderState> _orderStates;
    
    public abstract bool IsOrderLinked(string orderId);

    /// <summary>
    /// Id подключения.
    /// </summary>
    [Bindable("connectionId")]
    public string ConnectionId
    {
        get => this._connectionId;
        set
        {
            // The code after SetValue runs only when it reports a change, so assigning the same id
            // does not look the connection up again.
            if (!this.SetValue(ref this._connectionId, value, processedMemberName: nameof (ConnectionId)))
                return;
            this.Connection = Core.Instance.Connections[this.ConnectionId];
        }
    }

    /// <summary>
    /// Подключение.
    /// </summary>
    [Bindable("connection")]
    public virtual Connection? Connection
    {
        get => this._connection;
        set
        {
            if (!this.SetValue(ref this._connection, value, processedMemberName: nameof (Connection)))
                return;
            // Replaces the held account with the one the platform returns for its creation info,
            // so the Account follows the new connection; when the result differs, the Account
            // setter also rebuilds the cache.
            if (this.Account != null)
                this.Account = TradingPlatform.BusinessLayer.Core.Instance.GetAccount((this.Account)?.CreateInfo());
        }
    }

    /// <summary>
    /// Инвестиционный счет.
    /// </summary>
    [Bindable("account")]
    public Account? Account
    {
        get => this._account;
        set
        {
            if (!this.SetValue(ref this._account, value, processedMemberName: nameof (Account)))
                return;
            this.ReinitializeCache();
        }
    }

    /// <summary>
    /// При истинном значении синхронизация заявок активна.
    /// </summary>
    [Bindable("isActive")]
    public bool IsActive
    {
        get => this._isActive;
        set
        {
            if (!this.SetValue(ref this._isActive, value, processedMemberName: nameof (IsActive)))
                return;
            this.ReinitializeCache();
        }
    }

    public HashSet<string> ExistingOrdersCache => this._existingOrdersCache;

    public ICopyTradingSymbolsMapper SymbolsMapper
    {
        get => this._symbolsMapper;
        set => this._symbolsMapper = value;
    }

    public IDictionary<string, OrderState> OrderStates => this._orderStates;

    private protected LocalCopyTradingEntity()
    {
        // Registers this instance, as an IConnectionStateDependent, for Connected, Disconnected
        // and Failed transitions at high priority.
        this._connectionStateObserver = new ConnectionStateObserver(this, ConnectionStateObserverPriority.High, 
            ConnectionState.Connected, ConnectionState.Disconnected, ConnectionState.Failed);
        this._existingOrdersCache = new HashSet<string>();
        this._orderStates = new Dictionary<string, OrderState>();
        // The platform event keeps a reference to this instance until Dispose unsubscribes.
        Core.Instance.OrderRemoved += OnOrderRemoved;
    }

    protected internal virtual void ReinitializeCache()
    {
        // Clearing first means an inactive entity, or one without a connection and a Real account,
        // always ends with an empty cache.
        this.ExistingOrdersCache.Clear();
        if (!this.IsActive)
            return;
        // Returns early when the connection or the account is null, or when the account is not in
        // the Real state.
        if ((this.Connection != null ? this.Account : null)?.State != BusinessObjectState.Real)
            return;
        foreach (Order order in this.Connection.BusinessObjects.Orders.Where(IsOrderNotLinked))
            this.ExistingOrdersCache.Add(order.Id);
    }

    public virtual void Dispose()
    {
        TradingPlatform.BusinessLayer.Core.Instance.OrderRemoved -= this.OnOrderRemoved;
        this._connectionStateObserver?.Dispose();
    }

    public override string ToString() => $"{(this.Connection != null ? this.Connection.Name : (string) null)}({this.Account})";

    private void OnOrderRemoved(Order order)
    {
        // Only orders with the same connection id and account are considered; removing an id that
        // is not in the set does nothing.
        if (!this.IsRelatedTradingObject(order))
            return;
        this.ExistingOrdersCache.Remove(order.Id);
    }

    public bool IsRelatedTradingObject(TradingObject? tradingObject)
    {
        if (tradingObject == null)
            return false;
        // Both must match; object.Equals treats two null accounts as equal, so an order without an
        // account matches an entity without one.
        return tradingObject.ConnectionId == this.ConnectionId && object.Equals((object) tradingObject.Account, (object) this.Account);
    }

    public void UpdateOrderState(string orderId, OrderStatus status)
    {
        OrderState orderState;
        // The first status for an id creates its OrderState; later statuses update the same
        // instance.
        if (!this.OrderStates.TryGetValue(orderId, out orderState))
        {
            this.OrderStates.Add(orderId, orderState = new OrderState());
        }
        orderState.Update(status);
    }

    public virtual IList<SettingItem> Settings
    {
        get
        {
            var list = new List<SettingItem>
            {
                new SettingItemString("Идентификатор подключения", this.ConnectionId)
                {
                    VisibilityMode = VisibilityMode.Hidden
                },

                new SettingItemAccount("Аккаунт", this.Account)
                {
                    VisibilityMode = VisibilityMode.Hidden
                },

                new SettingItemBoolean("Активен", this.IsActive)
                {
                    VisibilityMode = VisibilityMode.Hidden
                }
            };
            return list;
        }
        set
        {
            // Order matters: ConnectionId first resolves the connection, then Account, and
            // IsActive last, so a change of IsActive rebuilds the cache against the restored
            // connection and account. A missing item keeps the current value.
            this.ConnectionId = ((IEnumerable<SettingItem>) value).GetValueOrDefault<string>(this.ConnectionId, "Идентификатор подключения");
            this.Account = ((IEnumerable<SettingItem>) value).GetValueOrDefault<Account>(this.Account, "Аккаунт");
            this.IsActive = ((IEnumerable<SettingItem>) value).GetValueOrDefault<bool>(this.IsActive, "Активен");
        }
    }

    public ConnectionDependency GetConnectionStateDependency()
    {
        // Declares a dependency on this entity's own connection id only.
        return new ConnectionDependency() {
            Behavior = ConnectionDependencyBehavior.OnlyConnectedBeforeConnect,
            DependentConnectionsIds = new string[] {
                this.ConnectionId
            }
        };
    }

    public virtual void OnConnectionStateChanged(Connection connection, ConnectionStateChangedEventArgs e)
    {
        // Any reported state other than Connected clears the Connection.
        this.Connection = e.NewState == ConnectionState.Connected ? connection : (Connection) null;
        // The symbol maps are refreshed on every reported transition, including disconnects.
        this.SymbolsMapper.UpdateMaps();
    }
    
    private bool IsOrderNotLinked(Order order)
    {
        // Filter used by ReinitializeCache: same account as this entity and not linked according
        // to the subclass.
        return object.Equals(order.Account, this.Account) && !this.IsOrderLinked(order.Id);
    }
}
