namespace ForwardCurvePanel.BusinessObjects
{
    /// <summary>A curve point: a listed future, or a custom date and price that the user added.</summary>
    internal enum ForwardCurveExpDateItemType
    {
        Future,
        Custom
    }

    /// <summary>What the curve shows: the prices, or their term structure.</summary>
    internal enum ForwardCurvePanelCurveType
    {
        Price,
        TermStructure
    }

    /// <summary>What the curve is built from: the prices, or the spread to the second or third contract.</summary>
    internal enum ForwardCurvePanelInputData
    {
        Prices,
        SecondContractSpread,
        ThirdContractSpread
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

namespace ForwardCurvePanel.Lógica
{
    // The namespace of the older root list (SubscriptionsController, left out of the build); SymbolExtensions names it.
}
