/*
 * Keeps one table row per currency for the selected account, keyed by asset id, and routes
 * positions into those rows. AddPosition always files a position under its symbol's quoting
 * currency. For CFD, futures and sports-betting symbols with a product, it also files the position
 * under the product, creating a row and adding it to the table the first time a currency appears.
 * RemovePosition takes the position out of every row holding it and drops rows left empty. Reload
 * discards everything and rebuilds the rows from the platform's position list.
 */
namespace ExposureTracking;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
internal sealed class CurrencyExposureManager : IDisposable
{
    /// <summary>
    /// Read by the panel's timer, which copies the values on each tick to recalculate and redraw
    /// the rows.
    /// </summary>
    public readonly ConcurrentDictionary<string, CurrencyExposureItem> Items;
    private readonly object syncRoot;
    private readonly Table table;
    public CurrencyExposureManager(Table table)
    {
        Items = new ConcurrentDictionary<string, CurrencyExposureItem>();
        syncRoot = new object();
        this.table = table;
    }
    public void Reload(Account account)
    {
        try
        {
            // Existing exposures are disposed before the dictionary and table are cleared, so no
            // rows or position sets from the previous account remain.
            foreach (CurrencyExposureItem item in Items.Values)
            {
                ((CurrencyExposure)item.DataObject).Dispose();
            }

            Items.Clear();
            table.SaveGroupsState();
            // Group state is saved before clearing, drawing is suspended while rows are rebuilt,
            // and Regroup and Resort run once at the end.
            table.SuspendDrawing = true;
            table.ClearAll();
            foreach (Position pos in Core.Instance.Positions)
            {
                // A null account loads the positions of every account.
                if (account == null || pos.Account == account)
                {
                    AddPosition(pos);
                }
            }
            table.Regroup();
            table.SuspendDrawing = false;
            table.Resort();
        }
        catch (Exception e)
        {
            // Any failure is logged and swallowed, so the caller keeps running with whatever rows
            // were rebuilt before it.
            Core.Instance.Loggers.Log(e, null, LoggingLevel.Error);
        }
    }
    public void AddPosition(Position position)
    {
        Symbol symbol = position.Symbol;
        if (position.Symbol.SymbolType == SymbolType.CFD || position.Symbol.SymbolType == SymbolType.FuturesContract || position.Symbol.SymbolType == SymbolType.SportsBetting)
        {
            if (symbol.Product != null)
            {
                // An existing row receives the position and is told to redraw; its totals change
                // only on the next Recalculate.
                if (Items.TryGetValue(symbol.Product.Id, out CurrencyExposureItem productItem))
                {
                    ((CurrencyExposure)productItem.DataObject).Add(position);
                    productItem.OnUpdate();
                }
                else
                {
                    CurrencyExposure productExposure = new CurrencyExposure(symbol.Product);
                    productExposure.Add(position);
                    productItem = new CurrencyExposureItem(productExposure);
                    bool productLockTaken = false;
                    try
                    {
                        Monitor.Enter(syncRoot, ref productLockTaken);
                        // Insertion runs under syncRoot so it does not interleave with
                        // RemovePosition's scan and cleanup.
                        Items[symbol.Product.Id] = productItem;
                    }
                    finally
                    {
                        if (productLockTaken)
                        {
                            Monitor.Exit(syncRoot);
                        }
                    }
                    table.AddItem(productItem);
                }
            }
        }
        // Every position, whatever its symbol type, also counts toward its quoting currency row.
        if (Items.TryGetValue(symbol.QuotingCurrency.Id, out CurrencyExposureItem item))
        {
            ((CurrencyExposure)item.DataObject).Add(position);
            item.OnUpdate();
            return;
        }
        CurrencyExposure exposure = new CurrencyExposure(symbol.QuotingCurrency);
        exposure.Add(position);
        item = new CurrencyExposureItem(exposure);
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            Items[symbol.QuotingCurrency.Id] = item;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
        table.AddItem(item);
    }
    public void RemovePosition(Position position)
    {
        List<string> emptyKeys = new List<string>();
        object syncObject;
        bool lockTaken = false;
        try
        {
            Monitor.Enter(syncRoot, ref lockTaken);
            foreach (KeyValuePair<string, CurrencyExposureItem> pair in Items)
            {
                string key = pair.Key;
                CurrencyExposureItem item = pair.Value;
                // Only rows that hold this position are touched; when Remove returns true the row
                // is now empty, so it leaves the table and its key is noted.
                if (((CurrencyExposure)item.DataObject).Positions.ContainsKey(position.UniqueId))
                {
                    if (((CurrencyExposure)item.DataObject).Remove(position))
                    {
                        table.RemoveItem(item.ItemId);
                        emptyKeys.Add(key);
                    }
                    item.OnUpdate();
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }

        // Empty keys are taken out of Items after the scan, in a second locked section, instead of
        // during the enumeration.
        syncObject = syncRoot;
        lockTaken = false;
        try
        {
            Monitor.Enter(syncObject, ref lockTaken);
            for (int k = 0; k < emptyKeys.Count; k++)
            {
                CurrencyExposureItem removed;
                Items.TryRemove(emptyKeys[k], out removed);
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncObject);
            }
        }
    }
    public void Dispose()
    {
        foreach (CurrencyExposureItem item in Items.Values)
        {
            ((CurrencyExposure)item.DataObject).Dispose();
        }

        Items.Clear();
    }
}
