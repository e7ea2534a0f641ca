/*
 * Builds the option-lookup tree from a list of symbols, skipping any symbol whose AvailableOptions
 * is NA, under exchange and symbol-type nodes. Futures and stocks are grouped under an
 * OptionFuturesRootNode keyed by their Root string. Other symbol types are added as plain
 * SymbolNode entries, optionally inside a group node; if they have futures and Futures is
 * selected, they also get a synthetic root under the Futures type node. Newly created root nodes
 * are populated only after the loop, and then the whole tree is sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.BusinessLayer;

namespace SymbolsLookupPlugin
{
    public class OptionSymbolsLookupPlugin : SymbolsLookupPlugin
    {
        /// <summary>
        /// Window metadata: a header-less tool window that opens at the mouse position and is not
        /// shown in the taskbar.
        /// </summary>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = "OptionSymbolsLookupPlugin",
                Title = loc.key("Find Options"),
                FolderName = "Symbols Lookup 2.0",
                HelpURL = "https://mitano.atlassian.net/wiki/spaces/SYS/pages/2392109/Find+Symbol+History+How+to+Use",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    AllowsTransparency = true,
                    WindowBehavior = NativeWindowBehavior.ToolWindow,
                    CachingBehavior = CachingBehavior.OnlyCachingLoading,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.OpenAtMousePosition,
                    ShowInTaskbar = false,
                    HeaderVisible = false
                },
            };
        }

        protected override void PopulateSymbols(IHaveNodes parentNode, IEnumerable<Symbol> symbols, bool addExcahngeNode, bool addSymbolTypeNode, bool isSearch)
        {
            // Holds only the root nodes created in this call, so each is populated once after all
            // its symbols are added rather than once per symbol.
            List<UnderlierNode> UpdatableNodesList = new List<UnderlierNode>();
            foreach (var symbol in symbols)
            {
                if (symbol.AvailableOptions != AvailableDerivatives.NA)
                {
                    var ExchangeTreeNode = GetOrAddExchangeNode(symbol, parentNode);
                    // A null exchange node means the symbol gets no place in the tree, so it is
                    // skipped.
                    if (ExchangeTreeNode == null)
                        continue;
                    var SymbolTypeTreeNode = GetOrAddSymbolTypeNode(symbol.SymbolType, ExchangeTreeNode);

                    // A future or stock with an empty or null Root is dropped without any node.
                    if(symbol.SymbolType == SymbolType.Futures || symbol.SymbolType == SymbolType.Stock)
                    {
                        if (!string.IsNullOrEmpty(symbol.Root))
                        {                            
                            // Roots are matched by tag value, so symbols sharing a Root under the
                            // same type node share one root; a root found here from an earlier
                            // call is filled but not queued for population.
                            var RootNode = SymbolTypeTreeNode.Nodes.FindByTagValue(symbol.Root);
                            if (RootNode == null)
                            {
                                RootNode = new OptionFuturesRootNode(symbol.Root, symbol.Exchange.Id, symbol.ConnectionId, isSearch);
                                SymbolTypeTreeNode.Nodes.Add(RootNode);

                                UpdatableNodesList.Add((UnderlierNode)RootNode);
                            }

                            ((OptionFuturesRootNode)RootNode).AddSymbol(symbol);                            
                        }
                    }
                    else
                    {
                        // Each symbol of the other types gets its own node, with no duplicate
                        // check.
                        SymbolNode symbolViewTreeNode = new SymbolNode(symbol);
                        TreeNode nodeContainer = SymbolTypeTreeNode;
                        if (symbol.Group != null)
                        {
                            // Group nodes are matched by group Id, so symbols of one group share a
                            // single group node.
                            var groupNode = SymbolTypeTreeNode.Nodes.FindByTagValue(symbol.Group.Id);
                            if (groupNode == null)
                            {
                                groupNode = new TreeNode(symbol.Group.GroupName)
                                {
                                    Tag = symbol.Group.Id,
                                };
                                SymbolTypeTreeNode.Nodes.Add(groupNode);
                            }
                            nodeContainer = groupNode;
                        }
                        nodeContainer.Nodes.Add(symbolViewTreeNode);


                        if (symbol.AvailableFutures == AvailableDerivatives.Synthetically || symbol.AvailableFutures == AvailableDerivatives.Native)
                        {
                            // The synthetic futures root is only built when Futures is among the
                            // selected symbol types.
                            if (symbolTypeSelectorViewController.SelectedSymbolTypes.Contains(SymbolType.Futures))
                            {
                                var futuresSymbolTypeTreeNode = GetOrAddSymbolTypeNode(SymbolType.Futures, ExchangeTreeNode);
                                // The tag is the underlier's Id, so a second symbol with the same
                                // Id under this exchange reuses the existing root.
                                var syntheticParentUnderlierNodeFutures = futuresSymbolTypeTreeNode.Nodes.FindByTagValue(symbol.Id);
                                if (syntheticParentUnderlierNodeFutures == null)
                                {
                                    syntheticParentUnderlierNodeFutures = new OptionFuturesRootNode(symbol, isSearch);
                                    futuresSymbolTypeTreeNode.Nodes.Add(syntheticParentUnderlierNodeFutures);

                                    var syntheticParentUnderlierNodeFuturesUpdatable = ((UnderlierNode)syntheticParentUnderlierNodeFutures);

                                    // Rescans the full input for futures on the same connection
                                    // whose Underlier is this symbol, e.g. for underlier X,
                                    // futures F1 and F2 with Underlier X are added, while F3 on
                                    // another connection is not.
                                    foreach (var symb in symbols.Where(e => e.ConnectionId == symbol.ConnectionId && e.Underlier != null && e.Underlier.Id == symbol.Id && e.SymbolType == SymbolType.Futures))
                                        syntheticParentUnderlierNodeFuturesUpdatable.AddSymbol(symb);

                                    UpdatableNodesList.Add(syntheticParentUnderlierNodeFuturesUpdatable);
                                }
                            }
                        }
                    }
                }
            }

            foreach (var node in UpdatableNodesList)
            {
                // Runs only after the loop, when every matching symbol has been added to each
                // collected root.
                node.PopulateCollectedSymbols();
            }

            // Sorting is done once at the end, after all nodes are in place.
            TreeRecurciveSort(parentNode, false);
        }
    }
}
