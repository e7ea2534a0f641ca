using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

namespace SymbolsLookupPlugin
{
    // The worker of one connection's load (UpdateLookUpTree starts it; the folder lacked it).
    public partial class SymbolsLookupPlugin
    {
        /// <summary>
        /// Finds the connection's symbols (all of them, or those the search text finds) of the selected symbol types and
        /// exchanges, then, posted to the window's thread, replaces the loading placeholder with their tree and the special,
        /// favorite and recent nodes handed on. A run that a newer one cancelled leaves the tree alone.
        /// </summary>
        void PopulateConnectionSymbols(IHaveNodes parentNode, Connection connection, string searchText, CancellationToken token,
            IEnumerable<TreeNode> rootNodes, TreeNode favoritesTreeNode, TreeNode historyTreeNode)
        {
            try
            {
                bool isSearch = !string.IsNullOrEmpty(searchText);
                var symbols = isSearch
                    ? Core.Instance.SearchSymbols(new SearchSymbolsRequestParameters { ConnectionId = connection.Id, FilterName = searchText, CancellationToken = token })
                    : connection.BusinessObjects.Symbols;
                var symbolTypes = symbolTypeSelectorViewController.SelectedSymbolTypes;
                var exchangeIds = exchangesFilterViewController.GetSelectedExchangeIds(connection.Id);
                var shown = symbols.Where(s => symbolTypes.Contains(s.SymbolType) && exchangeIds.Contains(s.ExchangeId)).ToList();
                if (token.IsCancellationRequested)
                    return;

                Window.InvokeAsync(() =>
                {
                    if (token.IsCancellationRequested)
                        return;
                    LookUpTree.SuspendDrawing = true;
                    parentNode.Nodes.Clear();
                    PopulateSymbols(parentNode, shown, true, true, isSearch);
                    foreach (var node in new[] { favoritesTreeNode, historyTreeNode }.Where(n => n is not null))
                        parentNode.Nodes.Add(node);
                    TreeRecurciveSort(parentNode);
                    parentNode.Nodes.AddRange(rootNodes ?? Enumerable.Empty<TreeNode>());
                    if (!parentNode.Nodes.Any(n => n.Visible))
                        parentNode.Nodes.Add(new TreeNode(loc.key(NoSymbolsText)));
                    LookUpTree.SuspendDrawing = false;
                    LookUpTree.RedrawBuffer();
                });
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
