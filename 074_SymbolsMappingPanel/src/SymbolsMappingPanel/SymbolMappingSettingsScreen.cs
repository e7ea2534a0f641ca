/*
 * Edits a single symbol map by hand, either creating a new one or changing an existing one.
 * Populate either preselects a tradable symbol for a new map, or loads an existing SymbolMap into
 * the lookups and remembers it. Submit then adds a new map, or updates the remembered one by its
 * Id. A radio switcher chooses between two modes. In single mode, the quotes lookup feeds every
 * data kind. In the other mode, each kind has its own lookup, and switching shows one HTML zone
 * while hiding the other. Picking a symbol in the quotes lookup copies it into all the per-kind
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace SymbolsMappingPanel
{
    public sealed class SymbolMappingSettingsScreen : Plugin
    {
        /// <summary>
        /// Получить информацию о плагине
        /// </summary>
        /// <returns>Возвращает объект, описывающий плагин</returns>
        public static PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = SymbolsMappingPanel.SettingsScreenName,
                Title = "Symbol Mapping Settings",
                FolderName = "Symbol mapping",
                TemplateName = "symbol-mapping-settings-screen",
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
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(341, 348);

        SymbolLookupViewController tradableSymbolSearch;
        SymbolLookupViewController quotesSymbolSearch;
        SymbolLookupViewController quotesTickSymbolSearch;
        SymbolLookupViewController tickHistorySymbolSearch;
        SymbolLookupViewController minuteHistorySymbolSearch;
        SymbolLookupViewController dayHistorySymbolSearch;
        SymbolLookupViewController volumeAnalysisSymbolSearch;
        RadioButtonSwitcherViewController modeRadioButtonsSwitcher;
        ButtonViewController submitButton;
        ButtonViewController closeButton;
        /// <summary>
        /// Non-null only while an existing map is being edited. It decides between Add and Update
        /// in Submit and supplies the IsActive flag. Cleared on close.
        /// </summary>
        SymbolMap symbolMap;
        const string simpleZoneId = "simple_zone";
        const string customZoneId = "custom_zone";
        /// <summary>
        /// Passed as the class argument to every UpdateHtml call that shows or hides the two zones.
        /// </summary>
        const string visibleClass = "none";

        private MappingType MappingType
        {
            // Item values are the MappingType ints set in Initialize, so the cast maps back to the
            // enum. The setter selects the item whose value matches, or null if none does.
            get { return (MappingType)modeRadioButtonsSwitcher.SelectedItem.Value; }
            set { modeRadioButtonsSwitcher.SelectedItem = modeRadioButtonsSwitcher.Items.FirstOrDefault(i => (MappingType)i.Value == value); }
        }
        /// <summary>
        /// Первоначальный толчок к инициализации.
        /// </summary>
        /// <remarks>TP может не знать о том, какого рода будет плагин до того момента, как он будет создан. Именно в ф-ции данного метода описана базовая инициализация типа плагина</remarks>
        public override void Initialize()
        {
            base.Initialize();
            tradableSymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.TRADABLE_INSTRUMENT);
            tradableSymbolSearch.Initialize();

            quotesSymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.QUOTES_INSTRUMENT);
            quotesSymbolSearch.Initialize();
            // Only the quotes lookup has a handler. Its choice is mirrored into every per-kind
            // lookup.
            quotesSymbolSearch.ValueChanged += QuotesSymbolSearch_ValueChanged;

            quotesTickSymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.QUOTES_TICK_INSTRUMENT);
            quotesTickSymbolSearch.Initialize();

            tickHistorySymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.TICK_HISTORY_INSTRUMENT);
            tickHistorySymbolSearch.Initialize();

            minuteHistorySymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.MINUTE_HISTORY_INSTRUMENT);
            minuteHistorySymbolSearch.Initialize();

            dayHistorySymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.DAY_HISTORY_INSTRUMENT);
            dayHistorySymbolSearch.Initialize();

            volumeAnalysisSymbolSearch = new SymbolLookupViewController(Window.Browser, Constants.VOLUME_ANALYSIS_INSTRUMENT);
            volumeAnalysisSymbolSearch.Initialize();

            modeRadioButtonsSwitcher = new RadioButtonSwitcherViewController(Window.Browser, Constants.MODE);
            modeRadioButtonsSwitcher.Initialize();

            // Each item stores the enum's int value, which the MappingType property casts back.
            modeRadioButtonsSwitcher.Items = new List<SelectItem>
            {
                new SelectItem(Constants.SINGLE_INSTRUMENT_MODE, (int)MappingType.SingleInstrument),
                new SelectItem(Constants.DIFFERENT_INSTRUMENTS, (int)MappingType.DifferentInstruments),
            };
            
            modeRadioButtonsSwitcher.ValueChanged += ModeSwitcher_SelectedItemChanged;

            submitButton = new ButtonViewController(Window.Browser, Constants.SUBMIT);
            submitButton.Initialize();
            submitButton.Click += SubmitButton_Click;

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
            tradableSymbolSearch.Populate();
            quotesSymbolSearch.Populate();
            quotesTickSymbolSearch.Populate();
            tickHistorySymbolSearch.Populate();
            minuteHistorySymbolSearch.Populate();
            dayHistorySymbolSearch.Populate();
            volumeAnalysisSymbolSearch.Populate();
            modeRadioButtonsSwitcher.Populate();

            // An INSTRUMENT parameter takes precedence over SYMBOL_MAP. symbolMap is not assigned
            // on this path, so Submit treats the map as new unless an earlier map is still held.
            if (args?.GetParam(Constants.INSTRUMENT) is Symbol symbol)
            {
                tradableSymbolSearch.SelectedSymbol = symbol;
                MappingType = MappingType.SingleInstrument;
            }
            else if (args?.GetParam(Constants.SYMBOL_MAP) is SymbolMap settings)
            {
                tradableSymbolSearch.SelectedSymbol = settings.TradableSymbol;
                quotesSymbolSearch.SelectedSymbol = settings.QuotesSymbol;
                // In the per-kind mode, the quotes-tick lookup is the source of QuotesSymbol, so
                // it is loaded from QuotesSymbol and read back into it by Submit.
                quotesTickSymbolSearch.SelectedSymbol = settings.QuotesSymbol;
                tickHistorySymbolSearch.SelectedSymbol = settings.TickHistorySymbol;
                minuteHistorySymbolSearch.SelectedSymbol = settings.MinuteHistorySymbol;
                dayHistorySymbolSearch.SelectedSymbol = settings.DayHistorySymbol;
                volumeAnalysisSymbolSearch.SelectedSymbol = settings.VolumeAnalysisSymbol;

                // Single mode is chosen only when every other kind equals the quotes symbol. A
                // null quotes symbol counts as single only when every other kind is null too.
                MappingType = (object.Equals(settings.QuotesSymbol, settings.TickHistorySymbol) &&
                                object.Equals(settings.QuotesSymbol, settings.MinuteHistorySymbol) &&
                                object.Equals(settings.QuotesSymbol, settings.DayHistorySymbol) &&
                                object.Equals(settings.QuotesSymbol, settings.VolumeAnalysisSymbol)
                                )
                              ? MappingType.SingleInstrument : MappingType.DifferentInstruments;
                // Remembered so Submit updates this map by Id and keeps its IsActive flag.
                symbolMap = settings;
            }
        }

        protected override void OnWindowClose()
        {
            symbolMap = null;
            base.OnWindowClose();
        }

        private void ModeSwitcher_SelectedItemChanged(ViewController obj)
        {
            // Shows the zone for the selected mode and hides the other, so only one set of lookups
            // is visible.
            if (MappingType == MappingType.SingleInstrument)
            {
                Window.Browser.UpdateHtml(simpleZoneId, HtmlAction.Show, visibleClass);
                Window.Browser.UpdateHtml(customZoneId, HtmlAction.Hide, visibleClass);
            }
            else
            {
                Window.Browser.UpdateHtml(simpleZoneId, HtmlAction.Hide, visibleClass);
                Window.Browser.UpdateHtml(customZoneId, HtmlAction.Show, visibleClass);
            }
        }

        private void SubmitButton_Click(object sender, EventArgs e)
        {
            // An edited map keeps its active flag, while a new map starts active.
            var symbolMappingSettings = new SymbolMappingParameters(tradableSymbolSearch.SelectedSymbol) { IsActive = symbolMap?.IsActive ?? true, };

            if (MappingType == MappingType.SingleInstrument)
            {
                // Single mode: the quotes lookup supplies all five kinds, and the per-kind lookups
                // are ignored.
                var s = quotesSymbolSearch.SelectedSymbol;

                symbolMappingSettings.QuotesSymbol = s;
                symbolMappingSettings.TickHistorySymbol = s;
                symbolMappingSettings.MinuteHistorySymbol = s;
                symbolMappingSettings.DayHistorySymbol = s;
                symbolMappingSettings.VolumeAnalysisSymbol = s;
            }
            else
            {
                // Per-kind mode: the quotes lookup itself is ignored, and QuotesSymbol comes from
                // the quotes-tick lookup.
                symbolMappingSettings.QuotesSymbol = quotesTickSymbolSearch.SelectedSymbol;
                symbolMappingSettings.TickHistorySymbol = tickHistorySymbolSearch.SelectedSymbol;
                symbolMappingSettings.MinuteHistorySymbol = minuteHistorySymbolSearch.SelectedSymbol;
                symbolMappingSettings.DayHistorySymbol = dayHistorySymbolSearch.SelectedSymbol;
                symbolMappingSettings.VolumeAnalysisSymbol = volumeAnalysisSymbolSearch.SelectedSymbol;
            }

            try
            {
                if (symbolMap == null)
                {
                    Core.Instance.SymbolsMapping.AddSymbolMap(symbolMappingSettings);
                }
                else
                {
                    Core.Instance.SymbolsMapping.UpdateSymbolMap(symbolMap.Id, symbolMappingSettings);
                }
                // The window closes only when Add or Update succeeds. On an exception it stays
                // open with the entered values and shows the error text.
                Window.Close(PluginClosingContext.ByUser);
            }
            catch (Exception ex)
            {
                var messageBoxParameters = new MessageBoxParameters()
                {
                    Message = ex.GetMessageRecursive(),
                    Buttons = MessageBoxButton.OK
                };
                Application.Instance.Notifications.ShowMessageBox(messageBoxParameters);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            Window.Close(PluginClosingContext.ByUser);
        }

        private void QuotesSymbolSearch_ValueChanged(ViewController obj)
        {
            // Ignores senders that are not symbol lookups.
            if (!(obj is SymbolLookupViewController symbolLookup))
                return;

            var symbol = symbolLookup.SelectedSymbol;

            // Overwrites per-kind choices made earlier, so choosing the quotes symbol resets every
            // kind to it.
            quotesTickSymbolSearch.SelectedSymbol = symbol;
            tickHistorySymbolSearch.SelectedSymbol = symbol;
            minuteHistorySymbolSearch.SelectedSymbol = symbol;
            dayHistorySymbolSearch.SelectedSymbol = symbol;
            volumeAnalysisSymbolSearch.SelectedSymbol = symbol;
        }
    }
}
