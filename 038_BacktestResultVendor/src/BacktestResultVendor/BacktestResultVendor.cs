/*
 * Replays a saved backtest result as a trading connection. Connect reads a snapshot XML plus
 * binary trade and order-history stores from one folder, and takes a symbol map from the settings.
 * The Get methods then serve exchanges, symbols, accounts, positions and orders from the snapshot.
 * Trades and order history are read back from the stores by time interval, and LoadHistory
 * forwards bar requests to the symbols in the map. The Get methods read the fields without null
 * checks, so Connect must succeed before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;
using TradingPlatform.BusinessLayer.Utils.Storage;

namespace BacktestResultVendor;
public class BacktestResultVendor : Vendor
{
    SnapshotData _snapshotData;
    /// <summary>
    /// Symbols keyed by id, supplied through the "Symbols" setting; used for history metadata and
    /// history loading.
    /// </summary>
    IDictionary<string, Symbol> _symbols;

    UsersTradesStorage _tradesStorage;
    OrdersHistoryStorage _orderHistoryStorage;

    /// <summary>
    /// Declares the two connection settings Connect reads: a folder path and an object expected to
    /// hold an IDictionary&lt;string, Symbol&gt;.
    /// </summary>
    public static VendorMetaData GetVendorMetaData() => new()
    {
        VendorName = nameof(BacktestResultVendor),

        GetConnectionParameters = () =>
        [
            new SettingItemString("ResultPath"),
            new SettingItemObject("Symbols")
        ],
    };

    public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
    {
        var path = connectRequestParameters.ConnectionSettings.GetValue<string>("ResultPath");
        // Checks run in order: path, folder, snapshot file, trades file, order-history file, then
        // symbols; the first failure returns without running the later steps.
        if (string.IsNullOrEmpty(path))
            return ConnectionResult.CreateFail("ResultPath is not specified");
        if (!Directory.Exists(path))
            return ConnectionResult.CreateFail("Cannot find result path");

        var snapshotFile = Path.Combine(path, "Snapshot.xml");
        if (!File.Exists(snapshotFile))
            return ConnectionResult.CreateFail("Cannot find snapshot file");

        _snapshotData = Serializer.DeserializeXML(snapshotFile, out _).FirstOrDefault() as SnapshotData;

        var tradesFile = Path.Combine(path, "UserTrades.bin");
        if (!File.Exists(tradesFile))
            return ConnectionResult.CreateFail("Cannot find user trades history file");

        _tradesStorage = UsersTradesStorage.Create(tradesFile);

        var orderHistoryFile = Path.Combine(path, "OrdersHistory.bin");
        if (!File.Exists(orderHistoryFile))
            return ConnectionResult.CreateFail("Cannot find order history file");

        _orderHistoryStorage = OrdersHistoryStorage.Create(orderHistoryFile);

        // The pattern only accepts a value that is an IDictionary<string, Symbol>; any other value
        // leaves the field unchanged.
        if (connectRequestParameters.ConnectionSettings.GetItemByName("Symbols") is SettingItemObject { Value: IDictionary<string, Symbol> symbols })
            _symbols = symbols;

        if (_symbols == null)
            return ConnectionResult.CreateFail("Cannot connect to symbols");

        return ConnectionResult.CreateSuccess();
    }

    public override void Disconnect()
    {
        _snapshotData = null;

        // Both stores are disposed and nulled, so a repeated Disconnect skips them.
        if (_tradesStorage != null)
        {
            _tradesStorage.Dispose();
            _tradesStorage = null;

        }

        if (_orderHistoryStorage != null)
        {
            _orderHistoryStorage.Dispose();
            _orderHistoryStorage = null;
        }


        base.Disconnect();
    }

    public override IList<MessageExchange> GetExchanges(CancellationToken token) => _snapshotData.ExchangeMessages.ToList();

    public override IList<MessageSymbol> GetSymbols(CancellationToken token)
    {
        // Each snapshot symbol is copied with the metadata of the matching live symbol, or its
        // connection's metadata if that is null. The indexer throws if the snapshot has an id that
        // is missing from the map.
        var symbols = _snapshotData.SymbolMessages
            .Select(s => new MessageSymbol(s)
            {
                HistoryMetadata = _symbols[s.Id].HistoryMetadata ?? _symbols[s.Id].Connection.HistoryMetaData
            })
            .ToList();

        return symbols;
    }

    /// <summary>
    /// Union removes duplicates by equality. If AccountMessages is null the result is empty, even
    /// when crypto accounts exist.
    /// </summary>
    public override IList<MessageAccount> GetAccounts(CancellationToken token) => _snapshotData.AccountMessages?.Union(_snapshotData.CryptoAccounts).ToList() ?? [];

    public override IList<MessageAsset> GetAssets(CancellationToken token) => _snapshotData.AssetsMessages?.ToList() ?? [];

    public override IList<MessageCryptoAssetBalances> GetCryptoAssetBalances(CancellationToken token) => _snapshotData.AssetBalances?.ToList() ?? [];

    public override IList<MessageOpenPosition> GetPositions(CancellationToken token) => _snapshotData.PositionMessages?.ToList() ?? [];

    public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token) => _snapshotData.OpenOrdersMessages?.ToList() ?? [];

    public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken)
    {
        // Symbols without metadata are skipped. The query is lazy and is re-enumerated for each
        // property below, so each array is the distinct union across all symbols.
        var allowedHistoryMetadata = _symbols.Values.Select(s => s.HistoryMetadata).Where(m => m != null);

        var metadata = new HistoryMetadata
        {
            UseHistoryLocalCache = false,
            AllowedAggregations = allowedHistoryMetadata.SelectMany(m => m.AllowedAggregations).Distinct().ToArray(),
            AllowedPeriodsHistoryAggregationTime = allowedHistoryMetadata.SelectMany(m => m.AllowedPeriodsHistoryAggregationTime).Distinct().ToArray(),
            AllowedHistoryTypesHistoryAggregationTime = allowedHistoryMetadata.SelectMany(m => m.AllowedHistoryTypesHistoryAggregationTime).Distinct().ToArray(),
            AllowedHistoryTypesHistoryAggregationTick = allowedHistoryMetadata.SelectMany(m => m.AllowedHistoryTypesHistoryAggregationTick).Distinct().ToArray(),
        };

        return metadata;
    }

    public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
    {
        if (!_symbols.TryGetValue(requestParameters.SymbolId, out var symbol)) return base.LoadHistory(requestParameters);

        // Works on a copy so the caller's request is not changed; ForceReload is turned off on the
        // copy only.
        var parameters = requestParameters.Copy;
        parameters.ForceReload = false;
        var history = symbol.GetHistory(parameters);

        // Indexing from SeekOriginHistory.Begin makes i = 0 the first item, so the list keeps
        // history order.
        return Enumerable.Range(0, history.Count).Select(i => history[i, SeekOriginHistory.Begin]).ToList();
    }

    /// <summary>
    /// The store returns chunks tagged with intervals; sorting by chunk start before flattening
    /// puts the trades in chunk order.
    /// </summary>
    public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters) => _tradesStorage.Load(new Interval<DateTime>(parameters.From, parameters.To), out _).OrderBy(i => i.Interval.From).SelectMany(i => i.Trades).ToList();

    /// <summary>
    /// Same chunk ordering as GetTrades, applied to order-history records.
    /// </summary>
    public override IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters) => _orderHistoryStorage.Load(new Interval<DateTime>(parameters.From, parameters.To), out _).OrderBy(i => i.Interval.From).SelectMany(i => i.OrdersHistory).ToList();
}
