/*
 * Draws VWAP lines, deviation bands and price markers over the chart's main price series. A
 * settings change or a change to the model's custom session item runs RequestEventsData. That
 * cancels any pending load, builds a VWAP history aggregation from the settings and the main
 * series, and hands it to the history manager. When the load state changes, the forward-extension
 * calculator recalculates or clears, and its OnRecalculated event passes it to the draw helper.
 * Draw renders through the helper in either the foreground or the background pass and records the
 * VWAP range that FindMinMax reports for auto-scaling. Dispose detaches every handler the
 * constructor attached.
 */
#region Imports
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Addon = TradingPlatform.BusinessLayer;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.History;
using TradingPlatform.BusinessLayer.History.Aggregations;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

using ClientPlatformPluginsUiElements.Renderers.Chart.VolumeAnalysis;
#endregion Imports

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartVwapRenderer : VolumeAnalysisBaseRenderer, Addon::ICurrentSymbol
    {
        #region Constants

        public const string RENDERER_NAME = "VWAP";
        #endregion Constants

        #region Private fields

        /// <summary>
        /// Used to format marker labels and as the request symbol; RequestEventsData does nothing
        /// while it is null or in the Fake state.
        /// </summary>
        private Addon::Symbol symbol;

        /// <summary>
        /// Supplies the index shown in the localized name and the visual name in the settings
        /// switcher; ApplyVisibility executes a clone of it.
        /// </summary>
        private readonly SetVwapVisibilityChartCommand chartCommand;
        
        private readonly VwapIndicatorDrawHelper drawHelper;
        private readonly VwapHistoryManager historyManager;

        private readonly VwapRendererSettings settings;

        private readonly VwapForwardExtensionsCalculator forwardExtensionProvider;

        /// <summary>
        /// Extremes of the drawn VWAP lines for the current frame; Draw resets them and FindMinMax
        /// reads them.
        /// </summary>
        private double maxVwapValue;
        private double minVwapValue;

        /// <summary>
        /// When set, requests use the Custom data type with this aggregation instead of the main
        /// series aggregation, and the Period setting is hidden.
        /// </summary>
        private Addon::HistoryAggregation customHistoryAggregation;

        #endregion Private fields

        public bool IsLoading => historyManager.IsLoading;

        public override bool StoreSettingsManually => true;

        public Addon::Symbol CurrentSymbol { get => symbol; set => symbol = value; }

        public SetVwapVisibilityChartCommand ChartCommand => chartCommand;

        /// <summary>
        /// Localized "Vwap" text followed by a space and the command index; an index of 2 gives the
        /// localized word plus " 2".
        /// </summary>
        public string LocalizedRendererName => Addon::loc._("Vwap", null, Localization.LOCALIZATIONFILE.ChartWindow) + " " + ChartCommand.Index.ToString();

        internal ISessionsContainer CurrentSessionContainer
        {
            get
            {
                // A custom session template from the settings takes precedence over the chart's
                // container; the result is null when neither exists.
                return settings?.CustomSessionTemplate ?? chart?.CurrentSessionContainer;
            }
        }

        public Addon::HistoryAggregation CustomHistoryAggregation
        {
            get 
            { 
                return customHistoryAggregation;
            }
            set
            {
                customHistoryAggregation = value;
            }
        }

        #region Constructors

        public ChartVwapRenderer(Addon::BasePeriod basePeriod, int multiplier, Chart chart, SetVwapVisibilityChartCommand chartCommand)
            : base(chart)
        {
            // Subscribed only when a model exists; Dispose unsubscribes under the same check.
            if (this.chart?.Model != null) this.chart.Model.ModelItemChanged += Model_ItemRemoved;

            this.chartCommand = chartCommand;
            // Lets FindMinMax feed the VWAP range into the chart's auto-scale.
            UseInAutoScale = true;            
            settings = new VwapRendererSettings
            {
                BasePeriod = basePeriod,
                PeriodValue = multiplier
            };
            // Changes that affect the loaded data trigger a reload; forward-extension changes only
            // refresh the extension areas.
            settings.OnRequiredSettingsChanged += Settings_OnRequiredSettingsChanged;
            settings.OnForwardExtensionSettingsChanged += Settings_OnForwardExtensionSettingsChanged;
            
            historyManager = new VwapHistoryManager();
            // Each load-state change refreshes the forward extensions from the new data.
            historyManager.AddDataLoadChangedHandler(OnDataLoadStateChanged);

            // The calculator shares the history manager and settings with this renderer, so it
            // sees the same loaded data and options.
            forwardExtensionProvider = new VwapForwardExtensionsCalculator(historyManager, settings);
            forwardExtensionProvider.OnRecalculated += OnForwardExtensionDataChanged;
            drawHelper = new VwapIndicatorDrawHelper(settings);

            // Starts hidden; RequestEventsData returns early until the renderer is made visible.
            Visible = false;
        }
        #endregion Constructors

        #region Override methods

        /// <inheritdoc />
        public override void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
            // Reset before any early return, so a hidden renderer or a skipped pass leaves no
            // range from an earlier frame for FindMinMax.
            maxVwapValue = double.MinValue;
            minVwapValue = double.MaxValue;

            base.Draw(gr, window, windowsContainer, advParams);

            if(!Visible)
            {
                return;
            }

            // Without advanced params or without the drawing-type tag, the call is treated as the
            // foreground pass.
            var drawingType = ChartToolRendererDrawingType.Foreground;

            if (advParams != null) 
            {
                // A non-null advParams must be a ChartRendererDrawingAdvancedParams, or this cast
                // throws.
                var rendererParams = (ChartRendererDrawingAdvancedParams)advParams;             
                if (rendererParams.Tag.ContainsKey(ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType))
                {
                    drawingType = (ChartToolRendererDrawingType)rendererParams.Tag[ChartRendererDrawingAdvancedParamsEnum.CurrentDrawingType];
                }
            }
                      
            // The renderer draws in exactly one pass: background when MoveToBackground is set,
            // foreground otherwise.
            if (drawingType == ChartToolRendererDrawingType.Foreground && settings.MoveToBackground)
            {
                return;
            }
            if(drawingType == ChartToolRendererDrawingType.Background && !settings.MoveToBackground)
            {
                return;
            }

            // Nothing is drawn when the chart has no on-screen bars.
            var cashDataItems = chart.MainCashItemSeries.ChartScreenData;
            if(cashDataItems == null || cashDataItems.Count == 0) 
            {
                return;
            }

            // The drawn time range runs from the first to the last visible bar; a bar without a
            // history item falls back to the oldest or newest historical item.
            var drawStart = cashDataItems.First().HistoryItem?.TimeLeft ?? chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.Begin].TimeLeft;
            var drawEnd = cashDataItems.Last().HistoryItem?.TimeLeft ?? chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.End].TimeLeft;

            // Lines are drawn only after a successful load that returned at least one item.
            if (historyManager.IsLoadedSuccessfully && historyManager.HistoricalData.Count > 0)
            {
                drawHelper.DrawIndicatopItems(gr, window, drawStart, drawEnd, historyManager, chart.mainPriceRenderer.cashSettings.ActiveConverter,
                    chart.BarsWidth, default(Point), CurrentSessionContainer);

                // Merges the helper's extremes into the range reset at the start of Draw.
                minVwapValue = Math.Min(minVwapValue, drawHelper.MinRendererValue);                         
                maxVwapValue = Math.Max(maxVwapValue, drawHelper.MaxRendererValue);

                if (settings.ShowPriceMarker || settings.ShowDeviationsPriceMarkers)
                {                    
                    // Markers need a last VWAP item that is not earlier than the first visible
                    // bar.
                    if (historyManager.LastVwapItem == null) return;
                    if (historyManager.LastVwapItem.TicksLeft < drawStart.Ticks) return;

                    var rendererParams = advParams as ChartRendererDrawingAdvancedParams;
                    // Markers are handed to the caller through DrawPointers, so without advanced
                    // params none are produced.
                    if (rendererParams == null) return;

                    // Marker text follows the price scale's text alignment.
                    var strFormat = Utils.GetStringFormatFromDataGridViewContentAlignment(chart.priceScaleRendererSettings.ScaleTextAlignment);

                    // Primary vwap value line draw
                    if (settings.ShowPriceMarker)
                    {
                        // Average mode uses the single VWAP brush; otherwise an Up direction picks
                        // the positive brush and any other direction the negative one.
                        var brush = settings.VwapLineDrawingMode == DvwapDrawingMethod.VwapAverage ?
                                    settings.VwapLineBrush : historyManager.LastVwapItem.Direction == VwapDirection.Up ? settings.VwapPositiveLineBrush : settings.VwapNegativeLineBrush;

                        var markerPoiner = createPricePointer(historyManager.LastVwapItem.Value, chart.mainPriceRenderer.cashSettings.DataType, brush, strFormat);
                        // A marker is added only when its price lies strictly inside the window's
                        // visible price range.
                        if(markerPoiner.priceValue > window.FminFloatY &&   markerPoiner.priceValue < window.FmaxFloatY)
                        {
                            rendererParams.DrawPointers.Add(markerPoiner);                       
                        }
                    }

                    // Deviations value lines draw
                    foreach (var deviation in settings.EnabledDeviations)
                    {
                        if (deviation.ShowPriceMarker)
                        {
                            // Each enabled deviation yields two markers, at
                            // GetDeviationPrice(+offset) and GetDeviationPrice(-offset); an offset
                            // of 2 gives one marker above the VWAP and one mirrored below it.
                            double deviationValue = deviation.GetOffset(historyManager.LastVwapItem);
                            double nextLinePrive = historyManager.LastVwapItem.GetDeviationPrice(deviationValue);
                            DrawPricePointer pointer = createPricePointer(nextLinePrive, chart.mainPriceRenderer.cashSettings.DataType, deviation.LineBrush, strFormat);

                            if (pointer.priceValue > window.FminFloatY && pointer.priceValue < window.FmaxFloatY)
                            {
                                rendererParams.DrawPointers.Add(pointer);
                            }

                            nextLinePrive = historyManager.LastVwapItem.GetDeviationPrice(-deviationValue);
                            pointer = createPricePointer(nextLinePrive, chart.mainPriceRenderer.cashSettings.DataType, deviation.LineBrush, strFormat);

                            if (pointer.priceValue > window.FminFloatY && pointer.priceValue < window.FmaxFloatY)
                            {
                                rendererParams.DrawPointers.Add(pointer);
                            }
                        }
                    }
                }
            }
        }

        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            // Reapplies the renderer's colors for the new theme after the base update.
            settings.SetColors();
        }

        public override bool FindMinMax(out double min, out double max, ChartWindow window)
        {
            // The base result is overwritten below unless the VWAP range is NaN or default.
            base.FindMinMax(out min, out max, window);

            // Returning false leaves this renderer out of auto-scaling when no usable range was
            // recorded.
            if (minVwapValue.IsNanOrDefault() || maxVwapValue.IsNanOrDefault()) return false;

            // Maps the raw VWAP extremes onto the series scale, such as relative or log; without a
            // converter the raw values are returned.
            var seriesConv = chart.cashItemSeriesSettings.ActiveConverter;
            min = seriesConv != null ? seriesConv.Calculate(minVwapValue) : minVwapValue;
            max = seriesConv != null ? seriesConv.Calculate(maxVwapValue) : maxVwapValue;
            return true;
        }

        public override void Dispose()
        {
            // Stops any pending load before its handler and manager are torn down.
            CancelVwapDataLoading();

            if (historyManager != null)
            {
                historyManager.RemoveDataLoadChangedHandler(OnDataLoadStateChanged);
                historyManager.Dispose();
            }

            drawHelper?.Dispose();

            if (settings != null)
            {
                settings.OnRequiredSettingsChanged -= Settings_OnRequiredSettingsChanged;
                settings.OnForwardExtensionSettingsChanged -= Settings_OnForwardExtensionSettingsChanged;
                settings.Dispose();
            }
            if(forwardExtensionProvider != null)
            {
                forwardExtensionProvider.OnRecalculated -= OnForwardExtensionDataChanged;
                forwardExtensionProvider.Dispose();
            }

            // Matches the conditional subscription in the constructor.
            if (chart?.Model != null) chart.Model.ModelItemChanged -= Model_ItemRemoved;

            base.Dispose();
        }

        public override IList<SettingItem> Settings
        {
            get
            {
                // Built fresh on each read: the visibility switcher first, then the renderer's own
                // settings.
                var settingsList = new List<SettingItem>();

                var advSettings = settings.Settings;
                // The switcher reflects the current Visible state and carries a localized show
                // caption for the command's visual name.
                var mainSwitcher = new SettingItemBooleanSwitcher(Localization.LOCSENSITIVEGROUPSNAMES.RENDERERS,
                    Visible, 0)
                {
                    Text = string.Format("QT_SHOW {0}", Addon::loc._(ChartCommand.VisualName, null, Localization.LOCALIZATIONFILE.ChartWindow)),
                };
                // Places the switcher in the same separator group as the first deviation setting
                // when that setting exists.
                var sepGrpItem = advSettings.GetItemByName("Deviation_1");
                if(sepGrpItem != null) mainSwitcher.SeparatorGroup = sepGrpItem.SeparatorGroup;

                settingsList.Add(mainSwitcher);

                settingsList.AddRange(settings.Settings);

                if(customHistoryAggregation != null)
                {
                    // The period comes from the custom aggregation, so the Period setting is
                    // hidden.
                    var periodSetting = settingsList.GetItemByName(nameof(VwapRendererSettings.Period));
                    if (periodSetting != null) periodSetting.VisibilityMode = VisibilityMode.Hidden;
                }

                return settingsList;
            } 
            set 
            { 
                // Incoming settings go to both the base renderer and the VWAP settings object.
                base.Settings = value;
                settings.Settings = value;
            }
        }

        internal override void ApplyVisibility(bool visible)
        {
            // Visibility is applied by running a clone of the command through the chart's command
            // processor, not by setting Visible here.
            ChartCommand.Visibility = visible;
            chart.CommandProcessor.ExecuteCommand(ChartCommand.Clone() as IChartCommand);
        }

        #endregion Override methods

        #region Private methods

        internal void RequestEventsData(bool forceReload = false)
        {
            // Runs before the checks, so an invalid state still cancels any pending load.
            CancelVwapDataLoading();

            if (chart.MainCashItemSeries == null || chart.MainCashItemSeries.CashItem == null ||
                symbol == null || symbol.State == BusinessObjectState.Fake ||
                !Visible)
            {
                return;
            }

            // Data is requested from the oldest bar of the main series; with no bars, from the
            // current UTC time.
            var startDateUtc = chart.MainCashItemSeries.CashItem.historicalData.Count > 0 ? chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.Begin].TimeLeft :
                Addon::Core.Instance.TimeUtils.DateTimeUtcNow;
           
            // A custom aggregation overrides both the data type and the aggregation; the time zone
            // comes from the custom session template, or else from the chart model.
            var aggrParams = new HistoryAggregationVwapParameters()
            {
                PriceType = settings.PriceType,
                Period = settings.Period,                
                DataType = customHistoryAggregation != null ? VwapDataType.Custom : settings.DataType,
                Aggregation = customHistoryAggregation != null ? customHistoryAggregation : chart.MainCashItemSeries.CashItem.historicalData.Aggregation,
                StdCalculationType = settings.StandardDeviationCalcualtionType,
                VwapCalculationType = settings.VwapCalculationType,
                RollingPeriod = settings.VwapRollingPeriod,
                TimeZone = settings.CustomSessionTemplate?.TimeZone ?? chart.Model.CurrentTimeZone
            };
            var aggregation = new HistoryAggregationVwap(aggrParams);
            var requestParameters = new HistoryRequestParameters
            {
                ForceReload = forceReload,
                Aggregation = aggregation,                
                FromTime = startDateUtc,
                Symbol = CurrentSymbol,
                SessionsContainer = CurrentSessionContainer,
                IsResetOnSessionBoundaryEnabled = chart.Model.IsResetOnSessionBoundaryEnabled
            };

            // Results arrive asynchronously and are reported through OnDataLoadStateChanged.
            historyManager.LoadHistoricalData(requestParameters);
        }

        internal void CancelVwapDataLoading()
        {
            historyManager.Cancel();
        }
        /// <summary>
        /// On model item changed.
        /// </summary>
        /// <param name="item"></param>
        private void Model_ItemRemoved(MvcModelItemBase<ModelDataType> item)
        {
            // Reloads only for custom session changes while visible, since the session container
            // feeds the request.
            if (item.ItemType == ModelDataType.CustomSession && Visible)
            {
                RequestEventsData();
            }
        }

        /// <summary>
        /// Update setting handler.
        /// </summary>
        private void Settings_OnRequiredSettingsChanged()
        {
            RequestEventsData();
        }

        private void OnDataLoadStateChanged()
        {
            RefreshForwardExtensionProvider();
        }
        private void OnForwardExtensionDataChanged()
        {
            // Passes the freshly recalculated provider to the draw helper for the next Draw.
            drawHelper.SetForwardExtensionProvider(forwardExtensionProvider);
        }
        private void Settings_OnForwardExtensionSettingsChanged()
        {
            RefreshForwardExtensionProvider();
        }

        private void RefreshForwardExtensionProvider()
        {
            // Recalculates when either the VWAP or the deviation forward extension is shown;
            // otherwise any existing areas are cleared.
            if (settings.ShowVwapForwardExtension || settings.ShowDeviationsForwardExtensions)
            {
                forwardExtensionProvider.Recalculate(chart.MainCashItemSeries.CashItem.historicalData, CurrentSessionContainer);
            }
            else
            {
                forwardExtensionProvider.ClearAreas();
            }
        }

        /// <summary>
        /// Create new price pointer.
        /// </summary>
        /// <param name="price">Price.</param>
        /// <param name="type">Chart type.</param>
        /// <param name="brush">Brush.</param>
        /// <param name="strFormat">String format.</param>
        /// <returns>New DrawPricePointer.</returns>
        private DrawPricePointer createPricePointer(double price, ChartCashItemSeriesDataType type, SolidBrush brush, StringFormat strFormat)
        {
            var resultPrice = price;
            // For a data type matching no case, the pointer keeps the raw price and an empty
            // label.
            var resultStrPrice = string.Empty;

            switch (type)
            {
                // Absolute mode positions and labels the pointer by the raw price.
                case ChartCashItemSeriesDataType.Absolute:
                    resultStrPrice = CurrentSymbol.FormatPrice(price);
                    break;
                // Relative mode positions the pointer by the converted value. The label shows the
                // converted value with four decimals and a percent sign.
                case ChartCashItemSeriesDataType.Relative:
                    resultPrice = chart.mainPriceRenderer.cashSettings.relativeDataConverter.Calculate(price);
                    resultStrPrice = resultPrice.ToString("N4") + " %";
                    break;
                // Log mode labels the raw price but positions the pointer by the log-converted
                // value.
                case ChartCashItemSeriesDataType.Log:
                    resultStrPrice = CurrentSymbol.FormatPrice(price);
                    resultPrice = chart.mainPriceRenderer.cashSettings.logDataConverter.Calculate(price);
                    break;
            }

            // Indicator-type pointer carrying the computed position, brush, label and alignment.
            var pricePointer = new DrawPricePointer(DrawPricePointerTypeEnum.Indicator, resultPrice, brush, null,
                resultStrPrice, null, null, strFormat);

            return pricePointer;
        }
        #endregion Private methods
    }
}
