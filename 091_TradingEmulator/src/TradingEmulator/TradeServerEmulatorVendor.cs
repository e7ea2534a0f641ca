/*
 * Emulates a broker inside the platform. Derived classes feed in quotes, order books and clearing
 * checks through the protected methods, and this class turns them into fills. Connect must run
 * first to open the trade and order-history caches, and GetAccounts must run before trading
 * because validation only accepts accounts it has built. Each level 1 quote is stored and pushed,
 * then drives ProcessOrders, which hands each pending order of that symbol to TryFill. A reached
 * order goes to Fill, which moves balances or nets a position through UpdatePosition, charges
 * fees, records history and pushes trade and account messages, all under the tradingSync lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using TradingEmulator.AccountInfo;
using TradingEmulator.Clearing;
using TradingEmulator.CrosssRates;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingEmulator
{
    /// <summary>
    /// An emulated trade server: serves the accounts, symbols and assets of its snapshot, keeps
    /// orders, positions and balances, and fills orders against the quotes that it is given
    /// (market orders at once, limit and stop orders when a quote reaches them), charging fees.
    /// </summary>
    public abstract class TradeServerEmulatorVendor : Vendor
    {
        /// <summary>
        /// Quantities at or below this count as zero. Float leftovers such as 0.1 + 0.2 - 0.3
        /// therefore neither keep a position open nor open a new one.
        /// </summary>
        private const double QuantityEpsilon = 1e-10;

        protected readonly EmulatorDataSource dataSource = new EmulatorDataSource();
        /// <summary>
        /// This may stay null. Every conversion then falls back to a rate of 1, as it also does
        /// when the holder returns NaN.
        /// </summary>
        protected CrossRatesHolder crossRatesHolder;
        protected IDayBarUpdate dayBarMessageCreator = new DayBarMessageCreator();
        /// <summary>
        /// Both caches are null until Connect, so every use goes through ?. and a fill before
        /// Connect is not recorded.
        /// </summary>
        protected EmulatorDataCache<MessageTrade> tradesCache;
        protected EmulatorDataCache<MessageOpenOrder> ordersHistoryCache;

        /// <summary>
        /// The clearing of each symbol that has one, by symbol id.
        /// </summary>
        protected readonly ConcurrentDictionary<string, ClearingManagerBase> clearingManagers = new ConcurrentDictionary<string, ClearingManagerBase>();

        /// <summary>
        /// Fee settings are stored under the id given to CreateFeeCalculator, and Fill looks them
        /// up by order.SymbolId, so both must be the same id.
        /// </summary>
        private readonly ConcurrentDictionary<string, FeeCalculationSettings> feeCalculators = new ConcurrentDictionary<string, FeeCalculationSettings>();
        /// <summary>
        /// This holds pending orders only. An order leaves the map as soon as it fills or is
        /// cancelled, and TryRemove on it is what prevents a second fill.
        /// </summary>
        private readonly ConcurrentDictionary<string, MessageOpenOrder> orders = new ConcurrentDictionary<string, MessageOpenOrder>();
        /// <summary>
        /// Positions are kept by position id. Only UpdatePosition opens one, and only when the
        /// account has none left in that symbol, so there is at most one per account and symbol.
        /// </summary>
        private readonly ConcurrentDictionary<string, MessageOpenPosition> positions = new ConcurrentDictionary<string, MessageOpenPosition>();
        /// <summary>
        /// This holds the latest level 1 quote per symbol. A market order is refused until its
        /// symbol has one.
        /// </summary>
        private readonly ConcurrentDictionary<string, Quote> quotes = new ConcurrentDictionary<string, Quote>();
        /// <summary>
        /// The lock is held while orders are created, changed, cancelled or filled and during
        /// clearing, so fills and position updates happen one at a time.
        /// </summary>
        private readonly object tradingSync = new object();
        /// <summary>
        /// The counter is seeded with the current tick count, so a new session's ids start from the
        /// clock rather than from zero. Orders, positions and trades all draw from this one
        /// counter.
        /// </summary>
        private long lastId = DateTime.UtcNow.Ticks;

        protected abstract string VendorName { get; }

        /// <summary>
        /// When true, Disconnect deletes the temp folder with everything saved in it.
        /// </summary>
        protected virtual bool RemoveTempFiles => false;

        /// <summary>
        /// Resolves to &lt;system temp&gt;/TradingEmulator/&lt;VendorName&gt;, so each vendor gets
        /// its own folder.
        /// </summary>
        protected string PathToTempFolder => Path.Combine(Path.GetTempPath(), "TradingEmulator", this.VendorName);

        /// <summary>
        /// Where the trades and the order history are kept between sessions; the temp folder when null.
        /// </summary>
        protected virtual string UserImportantDataFolderPath => null;

        /// <summary>
        /// The emulated time: the machine's clock unless the emulator plays another time.
        /// </summary>
        public virtual DateTime CurrentDateTimeUTC => Core.Instance.TimeUtils.DateTimeUtcNow;

        /// <summary>
        /// The emulated state of each account, by account id.
        /// </summary>
        protected ConcurrentDictionary<string, AccountInfoCalculator> AccountInfoCalculatorsCache { get; } = new ConcurrentDictionary<string, AccountInfoCalculator>();

        public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
        {
            // The temp folder is created even when UserImportantDataFolderPath points elsewhere.
            Directory.CreateDirectory(this.PathToTempFolder);
            string folder = this.UserImportantDataFolderPath ?? this.PathToTempFolder;
            // Trades and order history are kept in trades.json and ordersHistory.json in the
            // chosen folder, and the caches are recreated on each Connect.
            this.tradesCache = new EmulatorDataCache<MessageTrade>(Path.Combine(folder, "trades.json"));
            this.ordersHistoryCache = new EmulatorDataCache<MessageOpenOrder>(Path.Combine(folder, "ordersHistory.json"));
            return ConnectionResult.CreateSuccess(this.VendorName, null);
        }

        public override void Disconnect()
        {
            // Only the in-memory trading state is dropped; the accounts, fee settings and both
            // caches are kept.
            this.orders.Clear();
            this.positions.Clear();
            this.quotes.Clear();
            this.clearingManagers.Clear();
            // Deletes the temp folder recursively. That includes the cache files only when
            // UserImportantDataFolderPath is null.
            if (this.RemoveTempFiles && Directory.Exists(this.PathToTempFolder))
                Directory.Delete(this.PathToTempFolder, true);
        }

        /// <summary>
        /// The snapshot's accounts with their emulated state, which starts again from the snapshot.
        /// </summary>
        public override IList<MessageAccount> GetAccounts(CancellationToken token)
        {
            // Each call rebuilds every account from the snapshot, so balances changed by fills
            // start over.
            this.AccountInfoCalculatorsCache.Clear();
            // All accounts receive the same balance list, and a missing list becomes empty.
            var balances = this.dataSource.SnapshotData.AssetBalances?.ToList() ?? new List<MessageCryptoAssetBalances>();
            foreach (var account in this.dataSource.SnapshotData.AccountMessages ?? new List<MessageAccount>())
                this.AccountInfoCalculatorsCache[account.AccountId] = new AccountInfoCalculator(account, balances);

            var messages = this.AccountInfoCalculatorsCache.Values.SelectMany(c => c.GenerateNewAccountMsg()).ToList();
            // Crypto balance messages are pushed here because only the MessageAccount items are
            // returned.
            foreach (var balance in messages.OfType<MessageCryptoAssetBalances>())
                this.PushMessage(balance);
            return messages.OfType<MessageAccount>().ToList();
        }

        public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.dataSource.MessageSymbolDictionary.Values.ToList();

        public override IList<MessageAsset> GetAssets(CancellationToken token) => this.dataSource.SnapshotData.Assets?.ToList() ?? new List<MessageAsset>();

        public override IList<MessageExchange> GetExchanges(CancellationToken token) => this.dataSource.SnapshotData.Exchanges?.ToList() ?? new List<MessageExchange>();

        /// <summary>
        /// Only these three order types are offered, and Validate refuses any other.
        /// </summary>
        public override IList<OrderType> GetAllowedOrderTypes(CancellationToken token) => new List<OrderType>
        {
            new MarketOrderType(TimeInForce.GTC, TimeInForce.Day),
            new LimitOrderType(TimeInForce.GTC, TimeInForce.Day),
            new StopOrderType(TimeInForce.GTC, TimeInForce.Day),
        };

        /// <summary>
        /// Returns only orders still waiting; filled and cancelled ones are in the order history
        /// cache.
        /// </summary>
        public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token) => this.orders.Values.ToList();

        public override IList<MessageOpenPosition> GetPositions(CancellationToken token) => this.positions.Values.ToList();

        /// <summary>
        /// Returns every cached trade, or an empty list before Connect.
        /// </summary>
        public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters) => this.tradesCache?.Items.ToList() ?? new List<MessageTrade>();

        public override IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters) =>
            this.ordersHistoryCache?.Items.Select(o => new MessageOrderHistory(o)).ToList() ?? new List<MessageOrderHistory>();

        /// <summary>
        /// Charges fills of the symbol known under uniqueId with the given fee.
        /// </summary>
        protected void CreateFeeCalculator(string uniqueId, FeeCalculationSettings fee)
        {
            // A null id or null fee is ignored, and a second call for the same id replaces the
            // first.
            if (uniqueId != null && fee != null)
                this.feeCalculators[uniqueId] = fee;
        }

        /// <summary>
        /// Hands a quote to the platform, then fills the orders of its symbol that it reaches.
        /// </summary>
        protected void PushNewMessageQuote(MessageQuote quote)
        {
            if (quote == null)
                return;
            // Every quote is pushed before any fill it causes, so the platform receives the price
            // before the trades.
            this.PushMessage(quote);
            switch (quote)
            {
                case Quote level1:
                    // Only level 1 quotes are stored and fill orders. Last only moves the day bar,
                    // and DayBar is stored as it is.
                    this.quotes[level1.SymbolId] = level1;
                    if (this.dataSource.MessageSymbolDictionary.TryGetValue(level1.SymbolId, out var symbol))
                        this.crossRatesHolder?.Update(symbol, level1);
                    this.UpdateDayBar(level1);
                    this.ProcessOrders(level1);
                    break;
                case Last last:
                    this.UpdateDayBar(last);
                    break;
                case DayBar dayBar:
                    this.dataSource.DayBarsDictionary[dayBar.SymbolId] = dayBar;
                    break;
            }
        }

        /// <summary>
        /// Hands an order book to the platform and its best prices as a quote.
        /// </summary>
        protected void PushNewDom(DomWrapper dom)
        {
            if (dom == null)
                return;
            // The level 1 quote derived from the book goes through PushNewMessageQuote, so book
            // updates also fill orders.
            this.PushMessage(dom.ToDomQuote());
            this.PushNewMessageQuote(dom.GetGeneratedQuotesLevel1());
        }

        private void UpdateDayBar(MessageQuote quote)
        {
            var dayBar = this.dayBarMessageCreator?.UpdateByQuote(quote);
            if (dayBar != null)
                this.PushMessage(dayBar);
        }

        public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
        {
            // Validation runs before the lock. On failure a refusal ticket is pushed and no order
            // is created.
            var error = this.Validate(parameters);
            if (error != null)
            {
                this.PushMessage(MessageDealTicket.CreateRefuseDealTicket(error));
                return TradingOperationResult.CreateError(parameters.RequestId, error);
            }

            MessageOpenOrder order;
            lock (this.tradingSync)
            {
                // A limit or stop order may be placed before any quote exists. It then takes the
                // clock's time and waits for the first quote.
                this.quotes.TryGetValue(parameters.SymbolId, out var quote);
                order = new MessageOpenOrder(parameters.SymbolId)
                {
                    AccountId = parameters.AccountId,
                    OrderId = this.NextId(),
                    Status = OrderStatus.Opened,
                    OrderTypeId = parameters.OrderTypeId,
                    Side = parameters.Side,
                    TotalQuantity = parameters.Quantity,
                    Price = parameters.Price,
                    TriggerPrice = parameters.TriggerPrice,
                    TimeInForce = parameters.TimeInForce,
                    LastUpdateTime = quote?.Time ?? Core.Instance.TimeUtils.DateTimeUtcNow,
                };
                // The order is stored and pushed before TryFill, which removes it again if it
                // fills. An order that is already marketable therefore fills at once: a buy limit
                // of 101 with an ask of 100.5 fills at 100.5.
                this.orders[order.OrderId] = order;
                this.PushMessage(order);
                if (quote != null)
                    this.TryFill(order, quote);
            }
            return TradingOperationResult.CreateSuccess(parameters.RequestId, order.OrderId);
        }

        public override TradingOperationResult ModifyOrder(ModifyOrderRequestParameters parameters)
        {
            lock (this.tradingSync)
            {
                // A null id looks up the empty string, which is never an order id here because ids
                // are formatted numbers.
                if (!this.orders.TryGetValue(parameters.OrderId ?? string.Empty, out var order))
                    return TradingOperationResult.CreateError(parameters.RequestId, "Order not found");
                // A quantity of 0 or less keeps the old quantity, while price and trigger are
                // always replaced.
                if (parameters.Quantity > 0)
                    order.TotalQuantity = parameters.Quantity;
                order.Price = parameters.Price;
                order.TriggerPrice = parameters.TriggerPrice;
                order.LastUpdateTime = Core.Instance.TimeUtils.DateTimeUtcNow;
                this.PushMessage(order);
                // The changed order is checked against the last quote straight away.
                if (this.quotes.TryGetValue(order.SymbolId, out var quote))
                    this.TryFill(order, quote);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, order.OrderId);
            }
        }

        public override TradingOperationResult CancelOrder(CancelOrderRequestParameters parameters)
        {
            lock (this.tradingSync)
            {
                // Removing the order first means it can no longer be filled. It is then recorded
                // in history just as a filled order is.
                if (!this.orders.TryRemove(parameters.OrderId ?? string.Empty, out var order))
                    return TradingOperationResult.CreateError(parameters.RequestId, "Order not found");
                order.Status = OrderStatus.Cancelled;
                order.LastUpdateTime = Core.Instance.TimeUtils.DateTimeUtcNow;
                this.CloseOrder(order);
                return TradingOperationResult.CreateSuccess(parameters.RequestId, order.OrderId);
            }
        }

        /// <summary>
        /// Closes (a part of) a position with a market order of the other side.
        /// </summary>
        public override TradingOperationResult ClosePosition(ClosePositionRequestParameters parameters)
        {
            if (parameters.Position == null || !this.positions.TryGetValue(parameters.Position.Id, out var position))
                return TradingOperationResult.CreateError(parameters.RequestId, "Position not found");
            // NaN or a non-positive quantity closes the whole position; otherwise at most the
            // position is closed. Against a position of 5, asking for 8 closes 5 and asking for 2
            // closes 2.
            double quantity = double.IsNaN(parameters.CloseQuantity) || parameters.CloseQuantity <= 0 ? position.Quantity : Math.Min(parameters.CloseQuantity, position.Quantity);
            // Goes through PlaceOrder, so Validate applies (a quote is required), and the fill
            // nets against the position in UpdatePosition.
            return this.PlaceOrder(new PlaceOrderRequestParameters
            {
                RequestId = parameters.RequestId,
                AccountId = position.AccountId,
                SymbolId = position.SymbolId,
                Side = position.Side == Side.Buy ? Side.Sell : Side.Buy,
                Quantity = quantity,
                OrderTypeId = OrderType.Market,
            });
        }

        private string Validate(PlaceOrderRequestParameters parameters)
        {
            // The checks run in this order and the first failure is returned; null means the
            // request is valid.
            if (parameters.AccountId == null || !this.AccountInfoCalculatorsCache.ContainsKey(parameters.AccountId))
                return "Unknown account";
            if (parameters.SymbolId == null || !this.dataSource.MessageSymbolDictionary.ContainsKey(parameters.SymbolId))
                return "Unknown symbol";
            // Written as !(x > 0) so that NaN is refused as well as 0 and negative quantities.
            if (!(parameters.Quantity > 0))
                return "Quantity must be positive";
            return parameters.OrderTypeId switch
            {
                OrderType.Market => this.quotes.ContainsKey(parameters.SymbolId) ? null : "No quote to fill a market order",
                OrderType.Limit => double.IsNaN(parameters.Price) ? "A limit order needs a price" : null,
                OrderType.Stop => double.IsNaN(parameters.TriggerPrice) ? "A stop order needs a trigger price" : null,
                _ => "Order type is not supported",
            };
        }

        private void ProcessOrders(Quote quote)
        {
            lock (this.tradingSync)
            {
                // ToList takes a copy because TryFill removes filled orders from the dictionary
                // during the loop.
                foreach (var order in this.orders.Values.Where(o => o.SymbolId == quote.SymbolId).ToList())
                    this.TryFill(order, quote);
            }
        }

        /// <summary>
        /// A buy fills at the ask, a sell at the bid: a market order at once, a limit order once
        /// that price is at its limit or better, a stop order once it reaches its trigger.
        /// </summary>
        private void TryFill(MessageOpenOrder order, Quote quote)
        {
            bool buy = order.Side == Side.Buy;
            double price = buy ? quote.Ask : quote.Bid;
            // A missing or non-positive price on the relevant side of the quote leaves the order
            // waiting.
            if (double.IsNaN(price) || price <= 0)
                return;
            // Fills happen at the quote's price, not the order's. A sell limit at 100 with a bid
            // of 100.2 fills at 100.2, and a buy stop at 105 fills once the ask is 105 or more.
            bool reached = order.OrderTypeId switch
            {
                OrderType.Market => true,
                OrderType.Limit => buy ? price <= order.Price : price >= order.Price,
                OrderType.Stop => buy ? price >= order.TriggerPrice : price <= order.TriggerPrice,
                _ => false,
            };
            // TryRemove claims the order, so it is filled once even if it is reached again.
            if (reached && this.orders.TryRemove(order.OrderId, out _))
                this.Fill(order, price, quote.Time);
        }

        /// <summary>
        /// Callers hold tradingSync, and the whole remaining quantity fills at one price.
        /// </summary>
        private void Fill(MessageOpenOrder order, double price, DateTime time)
        {
            var symbol = this.dataSource.MessageSymbolDictionary[order.SymbolId];
            var account = this.AccountInfoCalculatorsCache[order.AccountId];
            double quantity = order.TotalQuantity - order.FilledQuantity;
            // Lots become units: 2 lots with a lot size of 100 give 200 units.
            double amount = quantity * symbol.LotSize;
            double sign = order.Side == Side.Buy ? 1 : -1;
            string quoting = symbol.QuotingCurrencyAssetID;

            double gross = 0;
            bool closing;
            // Crypto accounts move asset balances instead of holding a position. Buying 200 units
            // at 1.5 adds 200 of the product asset and takes 300 of the quoting asset, and a sell
            // does the reverse. Only sells count as closing.
            if (account.IsCrypto)
            {
                account.ChangeAssetBalance(symbol.ProductAssetId, sign * amount);
                account.ChangeAssetBalance(quoting, -sign * amount * price);
                closing = order.Side == Side.Sell;
            }
            else
                gross = this.UpdatePosition(order, quantity, price, symbol.LotSize, time, out closing);

            double fee = 0;
            // OncePerSide charges a fee on every fill; any other accrual type charges only on
            // closing fills.
            if (this.feeCalculators.TryGetValue(order.SymbolId, out var feeSettings) && (feeSettings.AccrualType == FeeAccrualType.OncePerSide || closing))
                fee = feeSettings.Calculate(quantity, price, symbol.LotSize);

            if (account.IsCrypto)
                account.ChangeAssetBalance(quoting, -fee);
            else
            {
                // Gross minus fee is converted from the quoting asset to the account's asset, with
                // a rate of 1 if none is known. Gross 50, fee 2 and rate 0.9 add 43.2 to the
                // balance.
                double rate = this.crossRatesHolder?.GetCrossPrice(quoting, account.AssetId) ?? double.NaN;
                account.ChangeBalance((gross - fee) * (double.IsNaN(rate) ? 1 : rate));
            }

            // The order always fills completely, so FilledQuantity jumps straight to the total.
            order.FilledQuantity = order.TotalQuantity;
            order.Status = OrderStatus.Filled;
            order.LastUpdateTime = time;
            this.CloseOrder(order);

            // The trade's fee and PnL stay in the quoting asset and are not converted.
            var trade = new MessageTrade
            {
                TradeId = this.NextId(),
                AccountId = order.AccountId,
                SymbolId = order.SymbolId,
                OrderId = order.OrderId,
                Price = price,
                Side = order.Side,
                Quantity = quantity,
                DateTime = time,
                Fee = new PnLItem { AssetID = quoting, Value = fee },
                GrossPnl = new PnLItem { AssetID = quoting, Value = gross },
                NetPnl = new PnLItem { AssetID = quoting, Value = gross - fee },
            };
            this.tradesCache?.Add(trade);
            this.PushMessage(trade);
            // Account messages follow the trade, so the balances shown reflect it.
            foreach (var message in account.GenerateNewAccountMsg())
                this.PushMessage(message);
        }

        /// <summary>
        /// Nets the fill into the account's position of the symbol and returns the profit that it
        /// realises, in the symbol's quoting currency.
        /// </summary>
        private double UpdatePosition(MessageOpenOrder order, double quantity, double price, double lotSize, DateTime time, out bool closing)
        {
            // Positions are netted, so this finds the account's one position in the symbol, if
            // there is one.
            var position = this.positions.Values.FirstOrDefault(p => p.AccountId == order.AccountId && p.SymbolId == order.SymbolId);
            // Any opposite-side fill counts as closing, even one that flips the position.
            closing = position != null && position.Side != order.Side;
            if (position == null)
            {
                this.OpenPosition(order, quantity, price, time);
                return 0;
            }
            if (position.Side == order.Side)
            {
                // The entry price becomes the weighted average: 2 at 100 plus 1 at 103 gives 3 at
                // 101.
                position.OpenPrice = (position.OpenPrice * position.Quantity + price * quantity) / (position.Quantity + quantity);
                position.Quantity += quantity;
                this.PushMessage(position);
                return 0;
            }

            // A long of 3 at 101 sold with 5 at 104 and lot size 10 closes 3 for a gross of
            // (104-101)*1*3*10 = 90. The long is then removed and a short of 2 at 104 opens.
            double closed = Math.Min(position.Quantity, quantity);
            double gross = (price - position.OpenPrice) * (position.Side == Side.Buy ? 1 : -1) * closed * lotSize;
            position.Quantity -= closed;
            if (position.Quantity > QuantityEpsilon)
                this.PushMessage(position);
            else
            {
                this.positions.TryRemove(position.PositionId, out _);
                this.PushMessage(new MessageClosePosition { PositionId = position.PositionId });
                if (quantity - closed > QuantityEpsilon)
                    this.OpenPosition(order, quantity - closed, price, time);
            }
            return gross;
        }

        private void OpenPosition(MessageOpenOrder order, double quantity, double price, DateTime time)
        {
            var position = new MessageOpenPosition(order.SymbolId)
            {
                PositionId = this.NextId(),
                AccountId = order.AccountId,
                Side = order.Side,
                Quantity = quantity,
                OpenPrice = price,
                OpenTime = time,
            };
            this.positions[position.PositionId] = position;
            this.PushMessage(position);
        }

        private void CloseOrder(MessageOpenOrder order)
        {
            // Used for both filled and cancelled orders: the order is saved to history, then the
            // platform receives the history entry and the close.
            this.ordersHistoryCache?.Add(order);
            this.PushMessage(new MessageOrderHistory(order));
            this.PushMessage(new MessageCloseOrder { OrderId = order.OrderId });
        }

        /// <summary>
        /// Clears the positions of the book's symbol once its trading day has ended: Close closes
        /// them at the last quote, Swap charges their swap, Delivery closes them after DeliveryDays
        /// clearings.
        /// </summary>
        protected void ProcessClearing(DomWrapper dom)
        {
            // Nothing happens unless the symbol has a clearing manager that reports clearing as
            // due at the book's time.
            if (dom == null || !this.clearingManagers.TryGetValue(dom.SymbolId, out var manager) || manager == null || !manager.IsClearingDue(dom.QuoteTime))
                return;
            // A last quote and the symbol are needed for the closing prices and the lot size.
            if (!this.quotes.TryGetValue(dom.SymbolId, out var quote) || !this.dataSource.MessageSymbolDictionary.TryGetValue(dom.SymbolId, out var symbol))
                return;
            var parameters = manager.Parameters;
            // Counts clearings since the last close. For Delivery with DeliveryDays 3, positions
            // close on the third due clearing, after which the count returns to 0.
            manager.ClearingsCount++;
            bool close = parameters.ClearingType == ClearingType.Close || (parameters.ClearingType == ClearingType.Delivery && manager.ClearingsCount >= parameters.DeliveryDays);
            lock (this.tradingSync)
            {
                foreach (var position in this.positions.Values.Where(p => p.SymbolId == dom.SymbolId).ToList())
                {
                    if (close)
                    {
                        // This is a synthetic market order that never enters the orders map or
                        // passes through Validate. Fill still records it in history and in trades.
                        var order = new MessageOpenOrder(position.SymbolId)
                        {
                            AccountId = position.AccountId,
                            OrderId = this.NextId(),
                            Status = OrderStatus.Opened,
                            OrderTypeId = OrderType.Market,
                            Side = position.Side == Side.Buy ? Side.Sell : Side.Buy,
                            TotalQuantity = position.Quantity,
                        };
                        // Long positions close at the bid and short positions at the ask.
                        this.Fill(order, position.Side == Side.Buy ? quote.Bid : quote.Ask, dom.QuoteTime);
                    }
                    else if (parameters.ClearingType == ClearingType.Swap && parameters.SwapCalculationSettings != null && this.AccountInfoCalculatorsCache.TryGetValue(position.AccountId, out var account))
                    {
                        // Swap is computed from quantity, open price and lot size. It is taken
                        // from the balance after conversion to the account's asset, at a rate of 1
                        // if none is known.
                        double swap = parameters.SwapCalculationSettings.Calculate(position.Quantity, position.OpenPrice, symbol.LotSize);
                        double rate = this.crossRatesHolder?.GetCrossPrice(symbol.QuotingCurrencyAssetID, account.AssetId) ?? double.NaN;
                        account.ChangeBalance(-swap * (double.IsNaN(rate) ? 1 : rate));
                        foreach (var message in account.GenerateNewAccountMsg())
                            this.PushMessage(message);
                    }
                }
            }
            // Close resets the count after every clearing. Swap never resets it, so that count
            // keeps growing.
            if (close)
                manager.ClearingsCount = 0;
        }

        /// <summary>
        /// Increments atomically with Interlocked, and this one counter serves every kind of id.
        /// </summary>
        private string NextId() => Interlocked.Increment(ref this.lastId).ToString();
    }
}
