/*
 * Extends the base entity with linked-order tracking, quantity options and resolution of source
 * symbols onto this connection. It is built around a LocalCopyTradingContext, whose connection id,
 * symbol mapper and logger it reuses. Quantity handling starts in percentage mode with a
 * multiplier of 1. IsOrderLinked, which the base cache rebuild calls, checks both the direct and
 * reverse sides of LinkedOrders. Symbol resolution falls back from the mapper to an id lookup and
 * then to a name search on this connection. Settings add quantity items, linked-order items and a
 * nested group for the symbol mapper to the base items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.Synchronization;
using LocalCopyTradingPanel.BusinessLayer.SymbolsMapping;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

#nullable enable
namespace LocalCopyTradingPanel.CopyTrading
{
    internal class CopyTradersReversePosition : LocalCopyTradingEntity, ICopyTrader, ICopyTradersReversePosition, ILocalCopyDependencyContext
    {
        private LocalCopyTradingQuantityMode _quantityMode;
        /// <summary>
        /// Read together with QuantityMode; the setting label describes it as either a percentage
        /// or a multiplier factor.
        /// </summary>
        private double _quantityMultiplier;
        private readonly LocalCopyTradingContext _context;
        private readonly LinkedOrdersCollection _linkedOrders;

        /// <summary>
        /// Режим расчета количества для отзеркаленных ордеров.
        /// </summary>
        [Bindable("quantityMode")]
        public LocalCopyTradingQuantityMode QuantityMode { get => this._quantityMode; set => this.SetValue<LocalCopyTradingQuantityMode>(ref this._quantityMode, value, null, nameof (QuantityMode)); }
        
        [Bindable("multiplier")]
        public double QuantityMultiplier { get => this._quantityMultiplier; set => this.SetValue<double>(ref this._quantityMultiplier, value, null, nameof (QuantityMultiplier)); }

        
        /// <summary>
        /// Shared context. Its ConnectionId decides which rule IsFilteredGroupTradingOperation
        /// applies, and its Logger receives DebugLog output.
        /// </summary>
        public LocalCopyTradingContext ParentContext => this._context;

        /// <summary>
        /// Коллекция OrderId связанных ордеров двух копируемых аккаунтов.
        /// </summary>
        public LinkedOrdersCollection LinkedOrders => this._linkedOrders;

        public CopyTradersReversePosition(LocalCopyTradingContext context)
        {
            this._context = context;
            this.QuantityMode = LocalCopyTradingQuantityMode.Percentage;
            this.QuantityMultiplier = 1.0;
            this._linkedOrders = new LinkedOrdersCollection();
            // Wraps the context's mapper in a new instance that belongs to this entity;
            // OnConnectionStateChanged refreshes it.
            this.SymbolsMapper = new CopyTradingSymbolsMapper(context.SymbolsMapper);
        }

        public override void Dispose()
        {
            // Base disposal drops the OrderRemoved subscription and the connection observer before
            // the linked-order collection is disposed.
            base.Dispose();
            this.LinkedOrders.Dispose();
        }

        public override bool IsOrderLinked(string orderId)
        {
            // Null or empty ids report false without querying the collection.
            if (string.IsNullOrEmpty(orderId))
                return false;
            // An id counts as linked if it appears on either the direct side or the reverse side.
            return this.LinkedOrders.ContainsDirect(orderId) || this.LinkedOrders.ContainsReverse(orderId);
        }

        public void ClearLinkedOrders()
        {
            this.LinkedOrders.Clear();
        }

        public bool TryGetMappedSymbol(SymbolComplexIdentifier complexId, out Symbol? symbol)
        {
            symbol = null;
            // Returns true only when the mapper finds a mapping and also yields a non-null symbol.
            if (!this.SymbolsMapper.TryGetMappedSymbol(complexId, out symbol))
                return false;
            return symbol != null;
        }

        public bool TryGetMappedSymbol(Symbol symbol, out Symbol? mappedSymbol, [System.Runtime.CompilerServices.CallerMemberName] string callerName = null)
        {
            mappedSymbol = (Symbol) null;
            // Step 1: look for an explicit mapping by the symbol's complex id.
            if (this.TryGetMappedSymbol(symbol.ComplexId, out mappedSymbol))
                return mappedSymbol != null;
            // This DebugLog call records this method's own name, while the name-search log below
            // passes on the caller's name.
            this.DebugLog("Атоматическое получение Symbol по ID: " + symbol.Id);

            // Step 2: request the same symbol id from this entity's connection.
            mappedSymbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(new GetSymbolRequestParameters() {
                SymbolId = symbol.Id
            }, this.ConnectionId);
            if (mappedSymbol != null)
                return true;
            this.DebugLog("Поиск символа по имени: " + symbol.Name, callerName);

            // Step 3: search this connection by the source's exchange, type and name; the exchange
            // list holds null when the source has no exchange.
            IList<Symbol> symbols = TradingPlatform.BusinessLayer.Core.Instance.SearchSymbols(new SearchSymbolsRequestParameters() {
                ConnectionId = this.ConnectionId,
                ExchangeIds = new List<string>() {
                    symbol.Exchange?.Id
                },
                SymbolTypes = new List<SymbolType>() {
                    symbol.SymbolType
                },
                FilterName = symbol.Name
            });

            // Only an exact name match is accepted; when there are several, the first one returned
            // wins.
            Symbol? symbol1 = symbols?.FirstOrDefault(e => e.Name == symbol.Name);
            // With no exact match the method throws instead of returning false; the message lists
            // the ids that were found, or none when the search returned null.
            if (symbol1 == null)
                throw new Exception("Отсутствует символ: " + symbol.Name + ". Отсутствуют символы: " + string.Join(";", symbols?.Select(e => e.Id) ?? Array.Empty<string>()));
            // The match is fetched again by its id, so the result comes from GetSymbol as in step
            // 2.
            mappedSymbol = TradingPlatform.BusinessLayer.Core.Instance.GetSymbol(new GetSymbolRequestParameters() {
                SymbolId = symbol1.Id
            }, this.ConnectionId);
            return mappedSymbol != null;
        }

        public bool IsFilteredGroupTradingOperation(GroupTradingOperation groupTradingOperation)
        {
            // On the context's connection the result is true when no filters are set, or when
            // neither FilterBySymbol nor FilterByOrderStatus is set. On another connection it is
            // true only when none of FilterBySource, FilterByConnection, FilterBySymbol or
            // FilterByOrderStatus is set. For example, Filters = FilterBySource gives true on the
            // context's connection and false elsewhere.
            var isFiltered = 
                this.ParentContext.ConnectionId == this.ConnectionId
                    ? groupTradingOperation.Filters == GroupTradingOperationFilters.None || groupTradingOperation.Filters != GroupTradingOperationFilters.None && !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterBySymbol) && !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterByOrderStatus)
                    : !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterBySource) && !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterByConnection) && !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterBySymbol) && !groupTradingOperation.Filters.HasFlag(GroupTradingOperationFilters.FilterByOrderStatus);

            // Logged only when the operation passes.
            if (isFiltered)
                this.DebugLog($"Операция не содержит фильтр: {groupTradingOperation}");

            return isFiltered;
        }

        private void DebugLog(string message, [System.Runtime.CompilerServices.CallerMemberName] string? callerName = null)
        {
            // Nothing is logged when the context has no logger; the prefix comes from the private
            // ToString below.
            this.ParentContext.Logger?.DebugLog(ToString(), message, callerName);
        }

        private string ToString()
        {
            // Uses the account's name, where the base ToString formats the Account object itself;
            // gives just "()" when both the connection and the account are null.
            return $"{Connection?.Name}({Account?.Name})";
        }

        public static string GetRequestName(RequestParameters request)
        {
            // Gives a label for cancel, close, move and modify requests; any other type gets a
            // generic label that includes the raw type value.
            switch (request.Type)
            {
                case RequestType.CancelOrder:
                    return "Отмена ордера";
                case RequestType.ClosePosition:
                    return "Закрытие позиции";
                case RequestType.MovePosition:
                    return "Перенос позиции";
                case RequestType.ModifyPosition:
                    return "Изменение позиции";
                default:
                    return $"Неизвестный тип операции ({request.Type})";
            }
        }

        public override IList<SettingItem> Settings 
        {
            get
            {
                // Starts from the base list, so the connection, account and active items come
                // first, and that list is extended in place.
                IList<SettingItem> settingItemList = base.Settings;
                IList<SettingItem> settingItemList2 = settingItemList;
                // The mode is stored as its int value and cast back to the enum in the setter.
                var settingItemInteger = new SettingItemInteger("Режим изменения размера ордера", (int)this.QuantityMode);
                settingItemInteger.VisibilityMode = VisibilityMode.Hidden;
                settingItemList2.Add((SettingItem)settingItemInteger);

                IList<SettingItem> settingItemList3 = settingItemList;
                var settingItemDouble = new SettingItemDouble("Изменение размера в процентах или коэффициент множителя", this.QuantityMultiplier);
                settingItemDouble.VisibilityMode = VisibilityMode.Hidden;
                settingItemList3.Add((SettingItem)settingItemDouble);

                // Linked-order items are appended flat to the same list; the setter hands the
                // whole list back to LinkedOrders.
                settingItemList.AddRange((IEnumerable<SettingItem>)this.LinkedOrders.Settings);

                // Mapper settings are nested under a single group item, which the setter finds by
                // this same name.
                settingItemList.Add(new SettingItemGroup("Расширенные настройки", this.SymbolsMapper.Settings, 0));
                return settingItemList;
            }

            set
            {
                // Base values are restored first, so the base setters can rebuild the cache before
                // this type's values are read.
                base.Settings = value;
                this.QuantityMode = (LocalCopyTradingQuantityMode) value.GetValueOrDefault<int>((int) this.QuantityMode, "Режим изменения размера ордера");
                this.QuantityMultiplier = value.GetValueOrDefault<double>(this.QuantityMultiplier, "Изменение размера в процентах или коэффициент множителя");
                // LinkedOrders receives the full settings list, not only the items it added.
                this.LinkedOrders.Settings = value;
                IList<SettingItem> val;
                // Without the group item, the mapper keeps its current settings.
                if (!value.TryGetValue<IList<SettingItem>>("Расширенные настройки", out val))
                    return;
                this.SymbolsMapper.Settings = val;
            }
        }
    }
}
