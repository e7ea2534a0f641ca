/*
 * Futures-only variant of the symbol lookup window. Incoming symbols are grouped as exchange, then
 * a futures type node, then one FuturesRootNode per root, with each symbol collected on its root
 * node. Choosing a root passes its root name, exchange id and connection id to a callback taken
 * from the plugin parameters, then closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.GDI.Tree;

namespace SymbolsLookupPlugin
{
    public class FuturesSymbolsLookupPlugin : global::SymbolsLookupPlugin.SymbolsLookupPlugin
    {
        #region Fields
        private Action<string, string, string> callbackSelectedFutures;
        #endregion

        #region Callbacks
        private Action<string, string, string> CallbackSelectedFutures { get => this.callbackSelectedFutures; set => this.callbackSelectedFutures = value; }
        #endregion

        #region Plugin Info
        /// <summary>
        /// The window is modal, headerless, centered on screen, hidden from the taskbar and kept
        /// alive after closing.
        /// </summary>
        public static TradingPlatform.PresentationLayer.Plugins.PluginInfo GetInfo()
        => new PluginInfo()
        {
            Name = a.s.쑼(),
            Title = TradingPlatform.BusinessLayer.loc.key(a.s.쓴()),
            FolderName = a.s.쓀(),
            HelpURL = a.s.쒇(),
            WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
            {
                AllowsTransparency = true,
                WindowBehavior = NativeWindowBehavior.Modal,
                CachingBehavior = CachingBehavior.KeepAlive,
                WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterScreen,
                ShowInTaskbar = false,
                HeaderVisible = false,
            },
        };
        #endregion

        #region Protected
        protected override void PopulateSymbols(IHaveNodes parentNode, IEnumerable<TradingPlatform.BusinessLayer.Symbol> symbols, bool addExcahngeNode, bool addSymbolTypeNode, bool isSearch)
        {
            foreach (var symbol in symbols)
            {
                var exchangeNode = GetOrAddExchangeNode(symbol, parentNode);     
                
                // Symbols for which no exchange node is returned are skipped.
                if (exchangeNode is null) continue;

                var symbolTypeNode = GetOrAddSymbolTypeNode(TradingPlatform.BusinessLayer.SymbolType.Futures, exchangeNode);

                // Only futures and spreads with a non-empty Root are placed; the type node is
                // always the futures one, so spreads are placed under it as well.
                if (symbol.SymbolType is TradingPlatform.BusinessLayer.SymbolType.Futures or TradingPlatform.BusinessLayer.SymbolType.Spreads && !string.IsNullOrEmpty(symbol.Root))
                {
                    // Root nodes use the root name as Tag, so this lookup finds one node per root
                    // within each exchange; the first symbol of a root supplies the node's
                    // exchange and connection ids.
                    if (symbolTypeNode.Nodes.FindByTagValue(symbol.Root) is not TradingPlatform.PresentationLayer.Renderers.GDI.Tree.TreeNode underlierNode)
                    {
                        // For search results the node is expanded and shows only the collected
                        // contracts; otherwise it stays collapsed and fetches its contracts on
                        // expansion.
                        underlierNode = new global::FuturesRootNode(symbol.Root, symbol.Exchange.Id, ((TradingPlatform.BusinessLayer.BusinessObject)symbol).ConnectionId, expandByDefault: isSearch);

                        symbolTypeNode.Nodes.Add(underlierNode);
                    }

                    ((global::FuturesRootNode)underlierNode).AddSymbol(symbol);
                }
            }

            TreeRecurciveSort(parentNode, false);
        }
        public override void Populate(PluginParameters args = null)
        {
            // When args is null, the callback from an earlier call is left as it was.
            base.Populate(args);

            if (args is PluginParameters parameters)
            {
                CallbackSelectedFutures = parameters.GetParam(a.s.쓮()) as Action<string, string, string>;
            }
        }
        protected override bool AplySymbolSelection(IEnumerable<TreeNode> nodes)
        {
            // Only the first selected node counts; any other kind of node returns false without
            // calling back or closing the window.
            if (nodes.FirstOrDefault() is not global::FuturesRootNode node) return false;

            CallbackSelectedFutures?.Invoke(node.RootName, node.ExchangeId, node.ConnectionId);

            Window.Close();

            return true;
        }
        #endregion
    }
}
