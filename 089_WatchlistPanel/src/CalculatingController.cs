/*
 * Keeps one cached indicator instance (a CachedBar) for each tracked symbol and each added
 * indicator, and turns its latest values into text for watchlist cells. Indicators and symbols can
 * be added in either order: each add builds the missing bars for the other side and flags them for
 * reload. RegisterProcesses later pushes every flagged bar into the CalculationManager started in
 * the constructor and clears the flag. The Get overloads read a bar's value, promote its status to
 * Ready once the bar reports enough data, and otherwise show a status text. _symbols, _cache and
 * Indicators are plain collections with no locking of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace WatchlistPanel
{
    #region Controller

    /// <summary>
    /// Controller для работ с индикаторами/символами и вычисления значений
    /// </summary>
    internal class CalculatingController : IDisposable
    {
        #region Constants

        /// <summary>
        /// Статусы ячеек
        /// </summary>
        private const string InitializingStatus = "Initializing...";

        /// <summary>
        /// Together with InitializingStatus, these texts replace a cell's value while its bar's
        /// status is anything but Ready; LoadingStatus is also the fallback when no bar exists for
        /// the pair.
        /// </summary>
        private const string LoadingStatus = "Loading...";
        private const string NoEnoughDataStatus = "No enough data...";
        private const string CalculatingStatus = "Calculating...";
        private const string NALicenseStatus = "N/A by license";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Индикаторы
        /// </summary>
        private readonly List<IndicatorDescriptor> _indicators;

        /// <summary>
        /// Менеджер обработки
        /// </summary>
        private readonly CalculationManager _manager;

        /// <summary>
        /// Символы
        /// </summary>
        private readonly List<Symbol> _symbols;

        /// <summary>
        /// Все индикаторы
        /// </summary>
        private readonly Dictionary<IndicatorDescriptor, CachedIndicator> _cache;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Индикаторы
        /// </summary>
        public List<IndicatorDescriptor> Indicators => _indicators;

        /// <summary>
        /// Признак загрузки данных
        /// </summary>
        public bool IsDataLoading => _manager.IsLoading;

        /// <summary>
        /// Индикаторы, находящиеся в процессе вычисления
        /// </summary>
        public List<IndicatorDescriptor> LoadingIndicators => _manager.AllProcesses.Where(x => x != null && !x.IsCanceled).Select(x => ((CachedBar)x.Process).IndicatorDescription).ToList();

        #endregion Properties

        #region Constructor

        public CalculatingController()
        {
            _indicators = new List<IndicatorDescriptor>();
            _manager = new CalculationManager();
            _symbols = new List<Symbol>();
            _cache = new Dictionary<IndicatorDescriptor, CachedIndicator>();

            // The manager runs from construction on, so bars pushed by RegisterProcesses can be
            // processed at once; Dispose stops it.
            _manager.Start();
        }

        #endregion Constructor

        #region Methods

        #region Get

        /// <summary>
        /// Получить объект для построения
        /// </summary>
        /// <param name="indicatorDescription">Идентификатор индикатора</param>
        /// <param name="symbol">Идентификатор символа</param>
        /// <param name="lineIndex">Индекс линии индикатора</param>
        /// <param name="onlyOne">Признак форматирования значения по статусу расчёта</param>
        /// <param name="offset">Смещение от текущей позиции</param>
        /// <param name="isTick">Признак корректировки округления значения - только для цены</param>
        /// <returns>Объект для построения: значение и его представление</returns>
        public ValueProvider Get(IndicatorDescriptor indicatorDescription, Symbol symbol, int lineIndex, bool onlyOne, int offset, bool isTick)
        {
            // The starting pair is NaN with the loading text. It is returned unchanged when the
            // indicator or the symbol has no bar, and the text stays the loading text whenever
            // onlyOne is false, so such callers rely on Value alone.
            var value = (Value: double.NaN, FormattedValue: LoadingStatus);

            if (!_cache.TryGetValue(indicatorDescription, out var indicatorGroup) || !indicatorGroup.IndicatorCache.TryGetValue(symbol, out var indicatorCache))
            {
                return new ValueProvider(value.Value, value.FormattedValue);
            }

            // A bar whose indicator has no symbol is not read, and Value stays NaN.
            if (indicatorCache.Indicator?.Symbol != null)
            {
                // offset counts back from the end of the history: 0 reads the latest value, 1 the
                // one before it; lineIndex picks the indicator line.
                value.Value = indicatorCache.Indicator.GetValue(offset, lineIndex, SeekOriginHistory.End);
                if (!double.IsNaN(value.Value))
                {
                    if (isTick)
                    {
                        // Only when isTick is set is the value snapped to the symbol's tick size,
                        // before any formatting.
                        value.Value = symbol.RoundPriceToTickSize(value.Value);
                    }

                    // Reading a value is what promotes a bar to Ready, and a non-NaN value is not
                    // enough on its own: the bar must also report enough data. Otherwise it keeps
                    // its previous status, such as Loading from ReloadBar.
                    if (indicatorCache.IsEnoughForCalculation)
                    {
                        indicatorCache.ProcessStatus = CalculationStatus.Ready;
                    }
                }
            }

            // Only with onlyOne is the text chosen from the bar's status; each non-Ready status
            // maps to its constant text, whatever Value holds.
            if (onlyOne)
            {
                string formattedValue;
                switch (indicatorCache.ProcessStatus)
                {
                    case CalculationStatus.Ready:
                        if (!double.IsNaN(value.Value))
                        {
                            // Tick values use the indicator's price formatting; other values use
                            // the current culture, so the decimal separator follows the user's
                            // locale.
                            formattedValue = isTick ? indicatorCache.Indicator?.FormatPrice(value.Value) : value.Value.ToString(CultureInfo.CurrentCulture);
                        }
                        else
                        {
                            // A Ready bar that yields NaN keeps the loading text.
                            formattedValue = value.FormattedValue;
                        }
                        break;
                    case CalculationStatus.Loading:
                        formattedValue = LoadingStatus;
                        break;
                    case CalculationStatus.Initializing:
                        formattedValue = InitializingStatus;
                        break;
                    case CalculationStatus.NoEnoughData:
                        formattedValue = NoEnoughDataStatus;
                        break;
                    case CalculationStatus.Calculating:
                        formattedValue = CalculatingStatus;
                        break;
                    case CalculationStatus.NALicense:
                        formattedValue = NALicenseStatus;
                        break;
                    default:
                        formattedValue = value.FormattedValue;
                        break;
                }
                value.FormattedValue = formattedValue;
            }

            return new ValueProvider(value.Value, value.FormattedValue);
        }

        /// <summary>
        /// Получить объект для построения
        /// </summary>
        /// <param name="indicatorDescription">Идентификатор индикатора</param>
        /// <param name="symbol">Идентификатор символа</param>
        /// <param name="label">Метка</param>
        /// <returns>Объект для построения: значение и его представление</returns>
        public ValueProvider Get(IndicatorDescriptor indicatorDescription, Symbol symbol, string label)
        {
            // The placeholder is a new non-null object with the loading text; it is returned as is
            // when no bar exists for the pair.
            var value = new ValueProvider(new object(), LoadingStatus);

            if (!_cache.TryGetValue(indicatorDescription, out var indicatorGroup) || !indicatorGroup.IndicatorCache.TryGetValue(symbol, out var indicatorCache))
            {
                return value;
            }

            if (indicatorCache.Indicator?.Symbol != null)
            {
                // The whole provider, value and text, is replaced by what the indicator reports
                // for this label.
                value = indicatorCache.Indicator.GetLabelValue(label);
                // A null label value leaves the status untouched; a non-null one promotes to Ready
                // only if the bar has enough data.
                if (value.Value != null && indicatorCache.IsEnoughForCalculation)
                {
                    indicatorCache.ProcessStatus = CalculationStatus.Ready;
                }
            }

            // Unlike the numeric overload, the status always decides the text here: any status
            // other than Ready replaces the indicator's own text.
            value.FormattedValue = indicatorCache.ProcessStatus switch
            {
                CalculationStatus.Ready => value.FormattedValue,
                CalculationStatus.Loading => LoadingStatus,
                CalculationStatus.Initializing => InitializingStatus,
                CalculationStatus.NoEnoughData => NoEnoughDataStatus,
                CalculationStatus.Calculating => CalculatingStatus,
                CalculationStatus.NALicense => NALicenseStatus,
                _ => value.FormattedValue
            };
            return value;
        }

        #endregion Get

        #region Indicatros Operations

        /// <summary>
        /// Метод добавления нового индикатора
        /// </summary>
        /// <param name="indicatorDescription">Идентификатор индикатора</param>
        /// <param name="settings">Настройки</param>
        public void AddIndicator(IndicatorDescriptor indicatorDescription, IList<SettingItem> settings = null)
        {
            // Duplicates are rejected before anything changes, so this failure leaves _cache and
            // Indicators untouched.
            if (_cache.ContainsKey(indicatorDescription))
            {
                throw new ArgumentException("Indicator is exist");
            }

            var indicatorCache = new CachedIndicator(indicatorDescription);
            // The group is registered first because the loop below reaches it again through
            // _cache.
            _cache[indicatorDescription] = indicatorCache;

            foreach (var symbol in _symbols)
            {
                // Each tracked symbol gets its own new indicator instance, using the group's
                // TimeAggregation.
                if (!_cache[indicatorDescription].IndicatorCache.ContainsKey(symbol))
                {
                    var bar = new CachedBar
                    {
                        Indicator = Core.Instance.Indicators.CreateIndicator(indicatorDescription.IndicatorInfo),
                        IndicatorDescription = indicatorDescription,
                        Symbol = symbol,
                        TimeAggregation = _cache[indicatorDescription].TimeAggregation
                    };
                    _cache[indicatorDescription].IndicatorCache[symbol] = bar;
                    // ReloadBar only marks the bar Loading and flags it; nothing is calculated
                    // until RegisterProcesses pushes it.
                    ReloadBar(bar);
                }
            }

            // Settings are stored on the group after the bars above were built; a null argument
            // leaves the group's Settings unchanged.
            if (settings != null)
            {
                indicatorCache.Settings = settings;
            }
            // When the group resets a bar, the bar is only flagged and keeps its status. The
            // reload handler flags again just the bars that still lack enough data, through
            // ReloadIndicator.
            indicatorCache.SetBarResetHandler(bar => bar.RequireReloading = true);
            indicatorCache.SetReloadHandler(() => ReloadIndicator(indicatorCache));

            // Indicators is updated last, once the cache holds the group.
            Indicators.Add(indicatorDescription);
        }

        /// <summary>
        /// Метод удаления индикатора
        /// </summary>
        /// <param name="indicatorDescription">Идентификатор индикатора</param>
        /// <exception cref="ArgumentException"></exception>
        public void RemoveIndicator(IndicatorDescriptor indicatorDescription)
        {
            // Unknown descriptors throw instead of being ignored.
            if (!_cache.ContainsKey(indicatorDescription))
            {
                throw new ArgumentException("Indicator is not exist");
            }

            var oldIndicator = _cache[indicatorDescription];

            // Every bar of the group is removed from the manager before the group is released and
            // leaves _cache.
            foreach (var item in oldIndicator.IndicatorCache)
            {
                _manager.Remove(item.Value);
            }

            oldIndicator.Release();

            _cache.Remove(indicatorDescription);
            Indicators.Remove(indicatorDescription);
        }

        #endregion Indicatros Operations

        #region Symbols Operations

        /// <summary>
        /// Метод добавления символов или обновления
        /// </summary>
        /// <param name="symbol"></param>
        internal void AddSymbol(Symbol symbol)
        {
            // Symbols in the Fake state never get bars.
            if ((symbol as BusinessObject).State == BusinessObjectState.Fake)
            {
                return;
            }

            // A symbol already tracked is left as is; ReloadSymbol is the way to recalculate it.
            if (_symbols.Contains(symbol))
            {
                return;
            }
            _symbols.Add(symbol);

            foreach (var cachedIndicator in _cache)
            {
                // A bar with a new indicator instance is built for every group before the
                // ContainsKey check, and it is used only when that group has no bar for this
                // symbol yet.
                var cachedBar = new CachedBar
                {
                    Indicator = Core.Instance.Indicators.CreateIndicator(cachedIndicator.Value.IndicatorDescription.IndicatorInfo),
                    IndicatorDescription = cachedIndicator.Value.IndicatorDescription,
                    Symbol = symbol,
                    TimeAggregation = cachedIndicator.Value.TimeAggregation
                };
                if (!cachedIndicator.Value.IndicatorCache.ContainsKey(symbol))
                {
                    // New bars copy the settings of the group's template indicator, so a symbol
                    // added later is calculated with the indicator's current settings.
                    cachedBar.Indicator.Settings = cachedIndicator.Value.TemplateIndicator.Settings;
                    cachedIndicator.Value.IndicatorCache[symbol] = cachedBar;
                    ReloadBar(cachedBar);
                }
            }
        }

        /// <summary>
        /// Метод при перезагрузке символов
        /// </summary>
        /// <param name="symbol"></param>
        internal void ReloadSymbol(Symbol symbol)
        {
            // Fake or untracked symbols are ignored, as in AddSymbol.
            if ((symbol as BusinessObject).State == BusinessObjectState.Fake)
            {
                return;
            }

            if (!_symbols.Contains(symbol))
            {
                return;
            }

            foreach (var cachedIndicator in _cache)
            {
                if (cachedIndicator.Value.IndicatorCache.TryGetValue(symbol, out var bar) == false)
                {
                    continue;
                }

                // Only the flag is set and the status stays as it was, unlike ReloadBar; the bar
                // is queued on the next RegisterProcesses.
                bar.RequireReloading = true;
            }
        }

        /// <summary>
        /// Метод удаления индикатора по символу
        /// </summary>
        /// <param name="symbol">Удаляемый символ</param>
        internal void RemoveSymbol(Symbol symbol)
        {
            // Each group's bar for the symbol is taken out of the manager and then out of the
            // group; the symbol leaves _symbols only after every group is done.
            foreach (var indicatorGroup in _cache)
            {
                _manager.Remove(indicatorGroup.Value.IndicatorCache[symbol]);
                indicatorGroup.Value.RemoveSymbol(symbol);
            }

            _symbols.Remove(symbol);
        }

        #endregion Symbols Operations

        #region Setting

        /// <summary>
        /// Получить объект кэшированных баров
        /// </summary>
        /// <param name="indicatorDescription">Иднтификатор индикатора</param>
        /// <returns>Объект кэшированных баров</returns>
        public CachedIndicator GetCachedIndicator(IndicatorDescriptor indicatorDescription)
        {
            // A null or unknown descriptor gives null rather than an exception.
            if (indicatorDescription == null || !_cache.ContainsKey(indicatorDescription))
            {
                return null;
            }

            return _cache[indicatorDescription];
        }

        #endregion

        #region Common

        /// <summary>
        /// Метод установки запроса баров на основе списка символов
        /// </summary>
        /// <param name="symbols">Символы, которые необходимо оставить; по остальным удаляются все индикаторы</param>
        public void SyncSymbols(HashSet<Symbol> symbols)
        {
            // Any exception ends the removals silently, and symbols not yet reached stay tracked.
            try
            {
                // The filter runs on a copy because RemoveSymbol shrinks _symbols. Example: with
                // A, B and C tracked and symbols = {B}, A and then C are removed, leaving B.
                var oldSymbols = _symbols.ToList().FindAll(symbol => !symbols.Contains(symbol));
                foreach (var oldSymbol in oldSymbols)
                {
                    RemoveSymbol(oldSymbol);
                }
            }
            catch {}
        }

        /// <summary>
        /// Остановить все процессы расчётов
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Keys are copied first because RemoveIndicator deletes entries from _cache during
                // the loop. The manager is stopped and Reset runs afterwards; every exception is
                // swallowed, and one thrown by a removal skips the remaining steps.
                new List<IndicatorDescriptor>(_cache.Keys).ForEach(DisposeIndicator);
                _manager.Stop();
                Reset();
            }
            catch {}
        }

        /// <summary>
        /// Регистр процессов расчётов
        /// </summary>
        public void RegisterProcesses()
        {
            try
            {
                foreach (var indicatorCache in _cache.Values)
                {
                    foreach (var bar in indicatorCache.IndicatorCache.Values)
                    {
                        // Pushing a flagged bar and then clearing its flag queues each reload
                        // request once, however many times the bar was flagged before this call.
                        if (bar.RequireReloading)
                        {
                            _manager.Push(bar);
                            bar.RequireReloading = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure is logged and ends the loop; bars not yet visited keep their flags for
                // the next call.
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <summary>
        /// Метод перезагрузки каждого бара
        /// </summary>
        /// <param name="bar"></param>
        private void ReloadBar(CachedBar bar)
        {
            // The status goes to Loading first, so cells show the loading text until a later Get
            // finds enough data.
            bar.ProcessStatus = CalculationStatus.Loading;
            bar.RequireReloading = true;
        }

        /// <summary>
        /// Метод полного сброса управляющего класса
        /// </summary>
        public void Reset()
        {
            // Indicator groups stay in _cache and Indicators with empty bar maps; symbols must be
            // added again to get bars.
            _symbols.Clear();
            foreach (var instance in _cache)
            {
                instance.Value.IndicatorCache.Clear();
            }
            _manager.Clear();
        }

        /// <summary>
        /// Метод перезагрузки индикатора
        /// </summary>
        /// <param name="indicator"></param>
        private void ReloadIndicator(CachedIndicator indicator)
        {
            foreach (var bar in indicator.IndicatorCache.Values)
            {
                // Bars that already have enough data are left alone.
                if (!bar.IsEnoughForCalculation)
                {
                    ReloadBar(bar);
                }
            }
        }

        /// <summary>
        /// Есть ли процессы в очереди на вычисление
        /// </summary>
        public bool HavePrepareToCalculate
        {
            get
            {
                try
                {
                    var result = false;
                    foreach (var indicatorCache in _cache)
                    {
                        foreach (var symbolCache in indicatorCache.Value.IndicatorCache)
                        {
                            // A bar counts as pending when its status is neither the enum's
                            // default nor Ready, and the first such bar returns true. With no
                            // bars, or on any exception, the result is false.
                            if (symbolCache.Value.ProcessStatus == default(CalculationStatus) || symbolCache.Value.ProcessStatus == CalculationStatus.Ready)
                            {
                                continue;
                            }

                            return true;
                        }
                    }

                    return result;
                }
                catch {}

                return false;
            }
        }

        /// <summary>
        /// Метод удаления индикатора
        /// </summary>
        /// <param name="indicatorDescription">Идентификатор индикатора</param>
        private void DisposeIndicator(IndicatorDescriptor indicatorDescription)
        {
            // Dispose uses this as a method group; like RemoveIndicator, it throws for an unknown
            // descriptor.
            RemoveIndicator(indicatorDescription);
        }

        #endregion Common

        #endregion Methods
    }

    #endregion Controller
}
