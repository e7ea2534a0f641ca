namespace ForwardCurvePanel.BusinessObjects
{
    /// <summary>A curve point: a listed future (a real contract), or a custom date and price that the user added.</summary>
    internal enum ForwardCurveExpDateItemType
    {
        Future,
        Custom,
        Real = Future
    }

    /// <summary>What the curve shows: the prices, or their term structure.</summary>
    internal enum ForwardCurvePanelCurveType
    {
        Price,
        TermStructure
    }

    /// <summary>What the curve is built from: the contracts' prices, their settlement (fair) prices, or the spread to
    /// the second or third contract (the values of the panel's input-data combo items).</summary>
    internal enum ForwardCurvePanelInputData
    {
        Prices,
        SettlementType,
        SecondContractSpread,
        ThirdContractSpread,
        FuturesContracts = Prices
    }

    /// <summary>The panel's layout: table and chart side by side, chart only, table only (the values of the panel's
    /// view-type combo items).</summary>
    internal enum ForwardCurvePanelViewType
    {
        Horizontal = 0,
        Chart = 1,
        Table = 2
    }
}

namespace ForwardCurvePanel.BusinessObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The panel's futures roots, one tab each: opened once per root, exchange and connection; a new root's contracts are
    /// loaded on the panel's next timer tick (after the custom points of a saved layout are added to it), and again (up to
    /// the panel's expiry limit) when the limit changes or the panel asks for it.
    /// </summary>
    internal sealed class ForwardCurveRootItems : IDisposable
    {
        private int limit = new ForwardCurveSettings().LimitExpDatesAmount;

        public List<ForwardCurveRootItem> Roots { get; } = new List<ForwardCurveRootItem>();

        public ForwardCurveRootItem RootOpen(string root, string exchangeId, string connectionId) =>
            Roots.FirstOrDefault(r => r.Root == root && r.ExchangeID == exchangeId && r.ConnectionID == connectionId);

        /// <summary>A root's contracts were loaded again (its curve points changed).</summary>
        public event Action RootChanged;

        public ForwardCurveRootItem AddRoot(string root, string exchangeId, string connectionId)
        {
            var item = new ForwardCurveRootItem(root, exchangeId, connectionId);
            item.OnRootChanged += OnRootChanged;
            Roots.Add(item);
            return item;
        }

        public void CloseTab(ForwardCurveRootItem root)
        {
            if (Roots.Remove(root))
            {
                root.OnRootChanged -= OnRootChanged;
                root.Dispose();
            }
        }

        /// <summary>Loads every root's contracts again.</summary>
        public void CorrectSymbolsFromParameters()
        {
            Roots.ForEach(r => r.Invalidate());
            Roots.ForEach(r => r.Reload(limit));
        }

        /// <summary>Loads the roots that wait for it, all of them when the expiry limit has changed.</summary>
        public void CorrectSymbolsFromParameters(int limit)
        {
            if (limit != this.limit)
            {
                this.limit = limit;
                Roots.ForEach(r => r.Invalidate());
            }
            Roots.ForEach(r => r.Reload(limit));
        }

        private void OnRootChanged() => RootChanged?.Invoke();

        public void Dispose()
        {
            Roots.ForEach(r => r.OnRootChanged -= OnRootChanged);
            Roots.ForEach(r => r.Dispose());
            Roots.Clear();
        }
    }
}

namespace ForwardCurvePanel.Lógica
{
    // The namespace of the older root list (SubscriptionsController, left out of the build); SymbolExtensions names it.
}
