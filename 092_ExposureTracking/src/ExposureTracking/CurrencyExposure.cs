/*
 * Holds the open positions that involve one currency and derives that currency's net amount and
 * gross profit or loss from them. Positions are keyed by unique id in a synchronized hashtable.
 * Add, Remove and the snapshot step of Recalculate also take a private lock, so the arithmetic
 * runs on a copy outside the lock. Remove recalculates at once and reports when the set is empty.
 * Add does not recalculate, so totals change only on a later Recalculate.
 */
namespace ExposureTracking;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
internal sealed class CurrencyExposure : IDisposable
{
    public readonly Hashtable Positions;
    private Asset currency;
    private double amount;
    private double grossPl;
    private readonly object syncRoot;
    public Asset Currency
    {
        get => currency;
        private set => currency = value;
    }
    public double Amount
    {
        get => amount;
        private set => amount = value;
    }
    public double GrossPl
    {
        get => grossPl;
        private set => grossPl = value;
    }
    public CurrencyExposure(Asset currency)
    {
        Positions = Hashtable.Synchronized(new Hashtable(10));
        syncRoot = new object();
        Currency = currency;
    }
    public void Add(Position position)
    {
        bool lockTaken = false;

        try {
            Monitor.Enter(syncRoot, ref lockTaken);
            // Keying by UniqueId means adding the same position twice replaces it instead of
            // counting it twice.
            Positions[position.UniqueId] = position;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }
    }
    public bool Remove(Position position)
    {
        bool lockTaken = false;

        try {
            Monitor.Enter(syncRoot, ref lockTaken);
            Positions.Remove(position.UniqueId);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }

        // Totals are refreshed after the removal; a true result tells the caller that no positions
        // are left, so the row can be dropped.
        Recalculate();
        return Positions.Count == 0;
    }
    public void Recalculate()
    {
        double totalAmount = 0;
        double totalGrossPl = 0;
        Position[] snapshot;
        bool lockTaken = false;

        try {
            Monitor.Enter(syncRoot, ref lockTaken);
            // Copying under the lock lets the loop below read positions without holding it while
            // other threads add or remove.
            snapshot = new Position[Positions.Count];
            Positions.Values.CopyTo(snapshot, 0);
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }

        foreach (Position position in snapshot)
        {
            Symbol symbol = position.Symbol;
            double exposure = 0;
            // When this currency is the symbol's product, a buy adds and a sell subtracts quantity
            // times lot size: a 2-lot buy with lot size 100000 gives +200000.
            if (symbol.Product == Currency)
            {
                exposure = (position.Side == Side.Buy ? 1 : -1) * position.Quantity * symbol.LotSize;
            }
            else if (symbol.QuotingCurrency == Currency)
            {
                // As the quoting currency the sign is reversed, so a buy counts negative; quantity
                // is then scaled to units and multiplied by the open price.
                double quantity = (position.Side == Side.Buy ? -1 : 1) * position.Quantity;
                if (symbol.QuotingType == SymbolQuotingType.LotSize)
                {
                    quantity *= symbol.LotSize;
                }
                else if (symbol.QuotingType == SymbolQuotingType.TickCost)
                {
                    VariableTick tick = symbol.FindVariableTick(position.OpenPrice);
                    // For tick-cost quoting, tick cost divided by tick size scales the quantity,
                    // using the tick found for the open price.
                    quantity *= tick.TickCost / tick.TickSize;
                }
                exposure = quantity * position.OpenPrice;
                // Gross P/L is summed only for positions quoted in this currency, and positions
                // whose GrossPnL is null are skipped.
                if (position.GrossPnL != null)
                {
                    totalGrossPl += position.GrossPnL.Value;
                }
            }
            totalAmount += exposure;
        }
        GrossPl = totalGrossPl;
        Amount = totalAmount;
    }
    public void Dispose()
    {
        // Only the tracked positions are cleared; Amount and GrossPl keep their last values.
        Positions.Clear();
    }
}
