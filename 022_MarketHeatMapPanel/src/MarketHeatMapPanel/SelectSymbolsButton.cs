/*
 * A toolbar button that, when the base accepts a click, sends an open-plugin command carrying a
 * callback. Symbols returned through that callback are resolved one by one on a background task,
 * and each result is raised as ProcessSymbol. The cancellation source is shared by LoadSymbols and
 * Dispose: each new selection cancels and replaces it, and disposal cancels the latest one, so an
 * earlier load stops at its next check.
 */
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Native;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Toolbar;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using a;

namespace MarketHeatMapPanel
{
    /// <summary>
    /// Opens the symbol picker and streams each picked symbol back through ProcessSymbol on a
    /// background task.
    /// </summary>
    class SelectSymbolsButton : ToolBarRendererButtonItem
    {
        /// <summary>
        /// Replaced on every LoadSymbols call. Dispose cancels only the current source, because
        /// each earlier one was already cancelled when it was replaced.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        public event Action<ProcessedSymbolInfo> ProcessSymbol;

        public SelectSymbolsButton()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// The selector opens only when the base handled the click, and the base's result is
        /// returned unchanged.
        /// </summary>
        public override bool ProcessMouseClick(NativeMouseEventArgs e)
        {
            var result = base.ProcessMouseClick(e);
            if (result)
            {
                OpenSymbolSelector();
            }
            return result;
        }

        public override void Dispose()
        {
            cancellationTokenSource?.Cancel();
            base.Dispose();
        }

        public void OpenSymbolSelector()
        {
            // The parameters carry the LoadSymbols callback, cursor positioning, the screen point
            // of the button's bottom-left corner, an empty string and multiple selection. For
            // example, a button whose client rectangle has left 40 and bottom 24 passes the
            // toolbar's screen origin offset by (40, 24).
            var command = new ApplicationCommandOpenPlugin
            {
                Name = o.쓭(),
                Parameters = new PluginParameters()
                    .Add(o.쒖(), new Action<IList<Symbol>>((retrievedSymbols) => LoadSymbols(retrievedSymbols)))
                    .Add(o.쓶(), NativeWindowDefaultPositionType.Cursor)
                    .Add(o.쒷(), parentToolbar.PointToScreen(ClientRectangle.Left, ClientRectangle.Bottom))
                    .Add(o.쓂(), string.Empty)
                    .Add(o.쒽(), SelectionMode.Multiple),
            };

            // LoadSymbols runs only if the opened plug-in invokes the callback passed above.
            Application.Instance.SendCommand(command);
        }

        /// <summary>
        /// Walks the list in order on a task, resolving each entry through Core and raising one
        /// event per entry. For three picks, the events carry SymbolIndex 0, 1 and 2, unless the
        /// load is cancelled first.
        /// </summary>
        void LoadSymbols(IList<Symbol> symbols)
        {
            // A new selection cancels any loading still running from an earlier one.
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;
            // Because the token is also passed to StartNew, the task body never runs if the token
            // is cancelled before the task starts.
            Task.Factory.StartNew
                (() =>
                {
                    // A null list raises no event.
                    if (symbols == null)
                        return;

                    if (symbols != null)

                    {
                        for (var i = 0; i < symbols.Count; i++)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return;

                            // GetSymbol can block, so cancellation is checked again after it
                            // returns.
                            var symbol = Core.Instance.GetSymbol(symbols[i].CreateInfo());

                            if (cancellationToken.IsCancellationRequested)
                                return;

                            // RequestedSymbols is the whole list, so a handler can compare
                            // SymbolIndex with RequestedSymbols.Count to see how far loading has
                            // got.
                            var symbolData = new ProcessedSymbolInfo
                            {
                                RequestedSymbols = symbols,
                                LiveSymbol = symbol,
                                SymbolIndex = i
                            };


                            // Raised on the worker thread, so handlers must marshal to the UI
                            // themselves.
                            ProcessSymbol?.Invoke(symbolData);
                        }

                    }
                }, cancellationToken);
        }
    }
}
