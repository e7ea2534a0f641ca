/*
 * Lets the user pick a connected connection and, for each symbol passed in through the plugin
 * parameters, searches that connection for a matching symbol and registers a symbol map. Populate
 * takes the symbol list and fills the drop-down, and the Map click starts MapSymbols on a
 * background task. OnWindowClose cancels that task through a shared CancellationTokenSource.
 * MapSymbols reports progress through a callback. The callback writes the text onto the Map button
 * through the window's dispatcher and closes the window once the run reports it is finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
namespace SymbolsMappingPanel
{
    public sealed class SymbolMappingAutoScreen : Plugin
    {
        DropDownViewController connectionDropDown;
        LabelViewController currencyMapLabel;
        ButtonViewController mapCurrenciesButton, closeButton;
        /// <summary>
        /// Stays null unless Populate receives a List&lt;Symbol&gt; under Constants.SYMBOL; while
        /// it is null the Map click returns without doing anything.
        /// </summary>
        List<Symbol> instrumentsList;
        /// <summary>
        /// A new source is created on each Map click. OnWindowClose cancels and disposes it, so
        /// MapSymbols stops at its next cancellation check.
        /// </summary>
        CancellationTokenSource postionVerificationCancellationToken;
        /// <summary>
        /// Получить информацию о плагине
        /// </summary>
        /// <returns>Возвращает объект, описывающий плагин</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo
            {
                Name = SymbolsMappingPanel.AutoScreenName,
                Title = "Symbols Mapping",
                FolderName = "Symbol mapping",
                TemplateName = "symbol-mapping-auto-screen",
                WindowParameters = new NativeWindowParameters(NativeWindowParameters.Screen)
                {
                    HeaderVisible = true,
                    WindowDefaultPositionType = NativeWindowDefaultPositionType.CenterParentOwner,
                }
            };
        }
        /// <summary>
        /// Возвращает размеры окна по умолчанию.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(251, 200);
        /// <summary>
        /// Первоначальный толчок к инициализации.
        /// </summary>
        /// <remarks>TP может не знать о том, какого рода будет плагин до того момента, как он будет создан. Именно в ф-ции данного метода описана базовая инициализация типа плагина</remarks>
        public override void Initialize()
        {
            base.Initialize();
            connectionDropDown = new DropDownViewController(Window.Browser, Constants.CONNECTION);
            connectionDropDown.Initialize();
            currencyMapLabel = new LabelViewController(Window.Browser, Constants.CURR_MAP_LABEL);
            currencyMapLabel.Initialize();
            mapCurrenciesButton = new ButtonViewController(Window.Browser, Constants.MAP_CURR);
            mapCurrenciesButton.Initialize();
            mapCurrenciesButton.Click += MapCurrenciesButton_Click;
            closeButton = new ButtonViewController(Window.Browser, Constants.CLOSE);
            closeButton.Initialize();
            closeButton.Click += CloseButton_Click;
        }
        /// <summary>
        /// Первоначальный толчок к заполнению интерфейса данными.
        /// </summary>
        /// <param name="args">Аргументы</param>
        /// <remarks>TP не может знать о том, какого рода будет плагин до того момента, как он будет создан. Именно в ф-ции данного метода описана базовая заполнение интерфейса плагина данными</remarks>
        public override void Populate(PluginParameters args = null)
        {
            base.Populate(args);
            // Reset before reading the parameters, so a Populate without a symbol list leaves Map
            // inert instead of reusing an earlier list.
            instrumentsList = null;
            connectionDropDown.Populate();
            currencyMapLabel.Populate();
            mapCurrenciesButton.Populate();
            closeButton.Populate();
            var listRequstedCurrency = Core.Instance.Connections.Connected;
            var listRequstedInstruments = args?.GetParam(Constants.SYMBOL) as List<Symbol>;
            if (listRequstedInstruments != null)
                instrumentsList = listRequstedInstruments;
            // With no connected connections the drop-down is emptied and Map is disabled, so there
            // is nothing to search.
            if ((listRequstedCurrency.Length == 0))
            {
                connectionDropDown.Items.Clear();
                connectionDropDown.SelectedItem = null;
                mapCurrenciesButton.Enabled = false;
            }
            else
            {
                var currencies = new List<ComboItem>();

                foreach (var connection in listRequstedCurrency)
                    currencies.Add(new ComboItem(connection.Name, connection.Id));

                connectionDropDown.Items = currencies;
                // The first connection is preselected. The drop-down is enabled only when there is
                // a choice; with exactly one connection it stays locked to that one.
                connectionDropDown.SelectedItem = currencies.First();
                connectionDropDown.Enabled = currencies.Count > 1;
                mapCurrenciesButton.Enabled = true;
            }
        }
        /// <summary>
        /// Выставить локализованные тексты
        /// </summary>
        public override void Localize()
        {
            base.Localize();
            connectionDropDown.Label = loc._("Connection:", null, Constants.CATEGORY);
            currencyMapLabel.Text = loc._("Use this panel to configure automatic symbol mapping. Select a connection and click \"Map\" to start", null, Constants.CATEGORY);
            mapCurrenciesButton.Text = loc._("Map", null, Constants.CATEGORY);
            closeButton.Text = loc._("Cancel", null, Constants.CATEGORY);
        }

        protected override void OnWindowClose()
        {
            // Null when Map was never clicked.
            if (postionVerificationCancellationToken != null)
            {
                postionVerificationCancellationToken.Cancel();
                postionVerificationCancellationToken.Dispose();
            }
            base.OnWindowClose();
        }

        private void MapCurrenciesButton_Click(object sender, EventArgs e)
        {
            if (instrumentsList == null)
                return;
            if (connectionDropDown.SelectedItem == null)
                return;
            // Both controls are disabled so a second click cannot start a parallel run. They are
            // not re-enabled, because the run ends by closing the window.
            connectionDropDown.Enabled = false;
            mapCurrenciesButton.Enabled = false;
            var connectionId = connectionDropDown.SelectedItem.Value.ToString();

            postionVerificationCancellationToken = new CancellationTokenSource();
            var cancellationToken = postionVerificationCancellationToken.Token;
            // The token is passed to StartNew as well, so a task cancelled before it is scheduled
            // never runs. The notifier is called on the worker thread, so only the button text
            // goes through INativeDispatcher; if Window is not one, the text update is skipped.
            Task.Factory.StartNew(() => MapSymbols(instrumentsList, connectionId, cancellationToken, (message, isFinished) =>
            {
                (Window as INativeDispatcher)?.Invoke(() => 
                {
                    mapCurrenciesButton.Text = message;
                });
                if (isFinished)
                    Window.Close(PluginClosingContext.ByUser);
            }), cancellationToken);
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Window.Close(PluginClosingContext.ByUser);
        }

        /// <summary>
        /// Works in two passes: it first resolves a target for every source symbol, then registers
        /// all the maps. A cancellation during the first pass returns before the second, so no map
        /// is added.
        /// </summary>
        static void MapSymbols(List<Symbol> sourceInstruments, string connectionId, CancellationToken cancellationToken, Action<string, bool> notifier)
        {
            // Keyed by source symbol. If the same symbol appears twice in the list, Add throws and
            // ends the run before any map is registered.
            var downloadedInstruments = new Dictionary<Symbol, Symbol>(); //Загруженные инструменты

            for (int i = 0; i < sourceInstruments.Count; i++)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                var instrumentItem = sourceInstruments[i];
                Symbol symbolToMap = null;

                try
                {
                    // First strategy, used only when both product and quoting currency are known.
                    // It runs two searches, one by product name and one by currency name, and
                    // merges the results. An exact product/currency match is tried first, then a
                    // name containing both; for example, product "EUR" with currency "USD" would
                    // accept a symbol named "EURUSD".
                    if (instrumentItem.Product != null && instrumentItem.QuotingCurrency != null)
                    {
                        var instrumentItemProductName = instrumentItem.Product.Name; //Имя инструмента
                        var quotingCurrencyName = instrumentItem.QuotingCurrency.Name; //Расчетная валюта

                        var symbols = Core.Instance.SearchSymbols(new SearchSymbolsRequestParameters { ConnectionId = connectionId, CancellationToken = cancellationToken, FilterName = instrumentItemProductName });
                        var quotingCurrenciesQuerySymbols
                            = Core.Instance.SearchSymbols(new SearchSymbolsRequestParameters { ConnectionId = connectionId, CancellationToken = cancellationToken, FilterName = quotingCurrencyName });

                        // Union drops symbols returned by both searches, using the symbols' own
                        // equality.
                        var searchSymbols = symbols.Union(quotingCurrenciesQuerySymbols).ToList();

                        symbolToMap = searchSymbols.FirstOrDefault(e => e.Product?.Name == instrumentItemProductName && e.QuotingCurrency?.Name == quotingCurrencyName);

                        if (symbolToMap == null)
                            symbolToMap = searchSymbols.FirstOrDefault(e => e.Name.Contains(instrumentItemProductName) && e.Name.Contains(quotingCurrencyName));
                    }

                    // Fallback: search by the source symbol's own name, take the first hit, and
                    // load the full symbol by Id from that hit's connection.
                    if (symbolToMap == null)
                    {
                        var instruments = Core.Instance.SearchSymbols(
                            new SearchSymbolsRequestParameters
                            {
                                ConnectionId = connectionId,
                                CancellationToken = cancellationToken,
                                FilterName = instrumentItem.Name
                            });

                        // Checked right after the search, because a cancelled token is passed to
                        // the search as well.
                        if (cancellationToken.IsCancellationRequested)
                            return;
                        var firstInstrument = instruments.FirstOrDefault();
                        if (firstInstrument != null)
                            symbolToMap = Core.Instance.GetSymbol(new GetSymbolRequestParameters { SymbolId = firstInstrument.Id, CancellationToken = cancellationToken }, firstInstrument.ConnectionId);
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged per symbol, and the loop goes on with the next one.
                    Core.Instance.Loggers.Log(ex, Constants.CATEGORY);
                }
                finally
                {
                    // Runs even after an exception, so every processed symbol gets an entry, with
                    // a null target if nothing was found. Progress reads, for example, "3 / 10".
                    downloadedInstruments.Add(instrumentItem, symbolToMap);
                    notifier?.Invoke($"{i + 1} / {sourceInstruments.Count}", false);
                }
            }

            // Resets the button text before the second pass, which does not report progress.
            notifier?.Invoke("Map", false);
            foreach (var item in downloadedInstruments)
            {
                try
                {
                    // The same found symbol, possibly null, is used for every data kind. A failed
                    // registration is logged and skipped, so the remaining maps are still added.
                    Core.Instance.SymbolsMapping.AddSymbolMap(new SymbolMappingParameters(item.Key)
                    {
                        IsActive = true,
                        QuotesSymbol = item.Value,
                        TickHistorySymbol = item.Value,
                        MinuteHistorySymbol = item.Value,
                        DayHistorySymbol = item.Value,
                        VolumeAnalysisSymbol = item.Value,
                    });
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex, Constants.CATEGORY);
                }
            }

            // isFinished true makes the callback close the window.
            notifier?.Invoke("Finished", true);
        }
    }
}
