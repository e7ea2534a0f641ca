/*
 * Option series for the underlier are fetched off the UI thread, and each becomes an
 * OptionSerieNode with its own loading placeholder, so its strikes can be loaded when that series
 * is expanded.
 */
using SymbolsLookupPlugin;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

/// <summary>
/// Underlier node that lists its option series when SearchSymbols is called.
/// </summary>
internal class OptionUnderlierNode : UnderlierNode
{
    /// <summary>
    /// Unlike the base node, the description is drawn beside the name.
    /// </summary>
    public OptionUnderlierNode(Symbol symbol) : base(symbol)
    {
        SymbolDescription = symbol.Description;
        DrawSymbolsDescription = true;
    }

    public async override void SearchSymbols()
    {
        List<OptionSerie> series = new List<OptionSerie>();
        await Task.Factory.StartNew(delegate
        {
            try
            {
                IList<OptionSerie> optionSeries = Core.Instance.GetOptionSeries(Underlier);
                if (optionSeries != null)
                    series.AddRange(optionSeries);
            }
            catch (Exception ex)
            {
                // Failures are logged, and the children are still cleared, which leaves no series
                // under the node.
                Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error, null);
            }
        });
        Drawable.SuspendDrawing = true;
        Nodes.Clear();
        foreach (OptionSerie current in series)
        {
            OptionSerieNode serieNode = new OptionSerieNode(current);
            serieNode.Nodes.Add(SymbolsLookupPlugin.SymbolsLookupPlugin.CreateLoadingTreeNode());
            Nodes.Add(serieNode);
        }
        Nodes.Sort();
        Drawable.SuspendDrawing = false;
        Drawable.RedrawBuffer();
    }
}
