/*
 * A chart drawing tool anchored by two points that marks a time range and requests a volume
 * profile for it. UpdateProfile aborts any task still running, stores the interval, builds a
 * calculation request from CustomStep, FilteredVolume and the delta method, and keeps the returned
 * task in CurrentCalculationTask. The status properties read that task's progress state. The
 * Settings getter adds profile items to the base list and regroups the histogram items; the setter
 * reads them back and forwards the list to HistogramSettings. Dispose also aborts, so a running
 * task is aborted and disposed with the tool.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using Application = TradingPlatform.PresentationLayer.Plugins.Application;
using VolumeProfileHistogramSettings = TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings;
using VolumeProfileValueAreaView = TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Utils.VolumeProfileValueAreaView;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// Represents custom profile data cache tool drawing tool.
    /// </summary>
    public sealed class CustomProfileDataCacheTool : FillableDataCacheTool
    {
        /// <inheritdoc/>
        public override TradingPlatform.BusinessLayer.Chart.DrawingType Type => TradingPlatform.BusinessLayer.Chart.DrawingType.CustomProfileDataCacheTool;

        /// <summary>
        /// Called on setting changed.
        /// </summary>
        public Action OnSettingsChanged { get; set; }

        /// <summary>
        /// Gets current histogram settings.
        /// </summary>
        public VolumeProfileHistogramSettings HistogramSettings { get; private set; }

        /// <summary>
        /// Gets current calculation task.
        /// </summary>
        public IVolumeAnalysisCalculationTask CurrentCalculationTask { get; private set; }

        /// <summary>
        /// Gets current drawing tool interval.
        /// </summary>
        public Interval<DateTime> Interval { get; private set; }

        /// <summary>
        /// Volume threshold sent as FilteredVolume in each profile request. It starts at zero and
        /// changes only through the Settings setter; its editor has a minimum of 0.
        /// </summary>
        public double FilteredVolume { get; private set; }

        /// <summary>
        /// Gets or sets price buckets step count by which main price step will be multiplied.
        /// </summary>
        public int CustomStep { get; set; }

        /// <summary>
        /// Gets or sets whether to show total values in the profile.
        /// </summary>
        public bool ShowTotal { get; set; }

        /// <summary>
        /// Gets width percent.
        /// </summary>
        public int WidthPercent { get; private set; }

        /// <summary>
        /// Gets delta calculation type.
        /// </summary>
        public DeltaCalculationTypeWithDefault DeltaCalculationType { get; private set; }

        /// <summary>
        /// Gets or sets symbol volume type.
        /// </summary>
        public SymbolVolumeType SymbolVolumeType { get; set; }

        /// <inheritdoc/>
        public override int MaxPointsCount => 2;

        /// <inheritdoc/>
        public override int MinPointsCount => 2;

        /// <inheritdoc cref="FillableDataCacheTool"/>
        public CustomProfileDataCacheTool() : base()
        {
            IsTemplateAllowed = false;

            // Defaults for a new tool: the delta method is resolved per symbol when a request is
            // built, and CustomStep starts at 1, which is also the editor's minimum.
            DeltaCalculationType = DeltaCalculationTypeWithDefault.Default;
            SymbolVolumeType = SymbolVolumeType.Synthetic;
            AllowIsBackgroundProperty = true;
            CustomStep = 1;

            // The profile starts with its side line hidden and the full value area shown; the
            // other histogram options keep the defaults of VolumeProfileHistogramSettings.
            HistogramSettings = new VolumeProfileHistogramSettings
            {
                ShowSideLine = false,
                LabelOffset = 2.5f,
                ValueAreaView = VolumeProfileValueAreaView.FullView
            };

            WidthPercent = 100;
            ShowTotal = true;

            // Border and fill come from the selected theme's accent color, with the fill taking
            // the ColorAlpha alpha, so both share one hue.
            Color = Application.Instance.Themes.SelectedTheme.AccentColor;
            Style = LineStyle.Dash;
            FillColor = Color.FromArgb(ColorAlpha, Color);
            RayType = DrawingRayType.NoRay;

            InitPoints(8);
        }

        /// <inheritdoc/>
        public override IList<SettingItem> Settings
        {
            get
            {
                // settingsHolder wraps the same base list that is returned. This lets base items
                // such as MinPriceStep and Color be found and relabelled below, after the new
                // items are added.
                IList<SettingItem> settings = base.Settings;
                var settingsHolder = new SettingsHolder(settings);
                var separatorGroupHeader = new SettingItemSeparatorGroup(string.Empty, 5);
                var separatorGroupFooter = new SettingItemSeparatorGroup(string.Empty, 50);

                // The filtered volume editor steps by the symbol's lot step or notional value
                // step, whichever the chart displays. Without a symbol it steps by 1, and its
                // decimal places follow that step.
                double steps = 1d;
                if (Symbol != null)
                    steps = Chart.DisplayQuantityInLots ? Symbol.LotStep : Symbol.NotionalValueStep;

                // Items that feed the calculation request use WithConfirmation. Their new values
                // are not applied while the user is still editing.
                settings.Add(new SettingItemDouble(nameof(FilteredVolume), this.FilteredVolume, 0)
                {
                    Text = loc._("Filtered volume"),
                    Increment = steps,
                    DecimalPlaces = CoreMath.GetValuePrecision((decimal)steps),
                    Minimum = 0,
                    ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
                    SeparatorGroup = separatorGroupHeader,
                });

                settings.Add(new SettingItemInteger(nameof(CustomStep), this.CustomStep, 0)
                {
                    Text = loc._("Custom step"),
                    Increment = 1,
                    Minimum = 1,
                    ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
                    SeparatorGroup = separatorGroupHeader,
                });

                // The current delta method is passed as a SelectItem with empty text whose value
                // is the enum cast to int. The setter casts it back the same way.
                var deltaCalculationSelectItems = VolumeAnalysisUtils.GetDeltaCalculationSelectItems(Symbol);
                settings.Add(new SettingItemSelectorLocalized(nameof(DeltaCalculationType), new SelectItem(string.Empty, (int)DeltaCalculationType), deltaCalculationSelectItems, 0)
                {
                    Text = loc._("Delta calculation method"),
                    ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation,
                    SeparatorGroup = separatorGroupHeader,
                });

                settings.Add(new SettingItemBoolean(nameof(ShowTotal), this.ShowTotal, 10)
                {
                    Text = loc._("Show total"),
                    SeparatorGroup = new SettingItemSeparatorGroup(string.Empty, 30),
                });

                // Histogram items are built for the current SymbolVolumeType. Each item found
                // below gets a sort index and is moved under the shared "Settings" separator; any
                // item missing from the list is skipped.
                var chartVolumeSettingItems = HistogramSettings.GetLocalizedSettings(SymbolVolumeType);
                var histogramSettingsHolder = new SettingsHolder(chartVolumeSettingItems);
                var settingsSeparator = new SettingItemSeparatorGroup(loc._("Settings"), 10);

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.PlotHeaderType), out SettingItem settingItem))
                {
                    settingItem.SortIndex = 20;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.MaxNumbersToShow), out settingItem))
                {
                    settingItem.SortIndex = 10;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.MaximumVolumeModeRows), out settingItem))
                {
                    settingItem.SortIndex = 10;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.SideLineLength), out settingItem))
                {
                    settingItem.SortIndex = 10;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                // The average price line item is forced visible. Its sort index and group stay as
                // the histogram settings made them.
                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.AveragePriceLine), out settingItem))
                {
                    settingItem.VisibilityMode = VisibilityMode.Visible;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.SymbolVolumeType), out settingItem))
                {
                    settingItem.SortIndex = 10;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.DeltaColor), out settingItem))
                {
                    settingItem.SortIndex = 20;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.DeltaUpColor), out settingItem))
                {
                    settingItem.SortIndex = 20;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.DeltaDownColor), out settingItem))
                {
                    settingItem.SortIndex = 20;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.MaxDeltaRows), out settingItem))
                {
                    settingItem.SortIndex = 10;
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.ValueAreaView), out settingItem))
                {
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                if (histogramSettingsHolder.TryGetValue(nameof(VolumeProfileHistogramSettings.DrawingSide), out settingItem))
                {
                    settingItem.SeparatorGroup = settingsSeparator;
                }

                // Profile width is limited to 0 to 100 percent and grouped with the histogram
                // items.
                settings.Add(new SettingItemInteger(nameof(WidthPercent), this.WidthPercent, 10)
                {
                    Text = loc._("Width in percents"),
                    Maximum = 100,
                    Minimum = 0,
                    Increment = 1,
                    SeparatorGroup = settingsSeparator
                });

                // Histogram items are appended after the tool's own items, so one list serves both
                // this class and HistogramSettings.
                settings.AddRange(histogramSettingsHolder.Values);
                // Base items are moved into the footer group with a sort index of 50. The minimum
                // price step item is renamed for the histogram.
                if (settingsHolder.TryGetValue(nameof(MinPriceStep), out settingItem))
                {
                    settingItem.Text = loc._("Minimum price step of the histogram");
                    settingItem.SeparatorGroup = separatorGroupFooter;
                }

                // The base "Color" item is looked up by literal name and relabelled as the border
                // color. Its color text is set only when the item is a SettingItemColor.
                if (settingsHolder.TryGetValue("Color", out settingItem))
                {
                    if (settingItem is SettingItemColor settingItemColor)
                        settingItemColor.ColorText = loc._("Color");
                    settingItem.Text = loc._("Border color");
                    settingItem.SeparatorGroup = separatorGroupFooter;
                }

                return settings;
            }

            set
            {
                // Base settings are applied first. Each item below is then read only if present,
                // so a partial list leaves the other values unchanged.
                base.Settings = value;

                var settingsHolder = new SettingsHolder(value);

                // OnSettingsChanged fires once for each item present among FilteredVolume,
                // CustomStep and DeltaCalculationType, so one assignment may raise it up to three
                // times. ShowTotal and WidthPercent do not raise it because they are not part of
                // the request.
                if (settingsHolder.TryGetValue(nameof(FilteredVolume), out SettingItem settingItem))
                {
                    this.FilteredVolume = (double)settingItem.Value;
                    OnSettingsChanged?.Invoke();
                }

                if (settingsHolder.TryGetValue(nameof(CustomStep), out settingItem))
                {
                    this.CustomStep = (int)settingItem.Value;
                    OnSettingsChanged?.Invoke();
                }

                if (settingsHolder.TryGetValue(nameof(DeltaCalculationType), out settingItem))
                {
                    // The item value is a SelectItem whose own Value holds the boxed int of the
                    // enum.
                    this.DeltaCalculationType = (DeltaCalculationTypeWithDefault)(int)((SelectItem)settingItem.Value).Value;
                    OnSettingsChanged?.Invoke();
                }

                if (settingsHolder.TryGetValue(nameof(ShowTotal), out settingItem))
                {
                    this.ShowTotal = (bool)settingItem.Value;
                }

                if (settingsHolder.TryGetValue(nameof(WidthPercent), out settingItem))
                {
                    this.WidthPercent = (int)settingItem.Value;
                }

                // The whole list goes to HistogramSettings so it can pick out its own items, which
                // the getter merged in.
                HistogramSettings.Settings = value;
            }
        }

        /// <summary>
        /// Initiate loading of the profile.
        /// </summary>
        internal void UpdateProfile(Symbol symbol, DateTime from, DateTime to, bool forceReload, double customTickSize = double.NaN, ISessionsContainer sessionsContainer = null)
        {
            // The previous task is aborted and disposed first, so at most one calculation is
            // outstanding per tool.
            this.AbortLoading();

            // Interval records the range last requested, even before the task finishes.
            Interval = new Interval<DateTime>(from, to);

            // The request always asks for price levels. The delta method is converted using the
            // symbol, and customTickSize stays NaN unless the caller supplies one.
            var calculateProfileRequest = new VolumeAnalysisCalculationRequest
            {
                Symbol = symbol,
                From = from,
                To = to,
                CustomStep = this.CustomStep,
                FilteredVolume = FilteredVolume,
                DeltaCalculationType = VolumeAnalysisUtils.ConvertToDeltaCalculationType(this.DeltaCalculationType, symbol),
                CustomTickSize = customTickSize,
                ForceReload = forceReload,
                SessionsContainer = sessionsContainer,
                CalculatePriceLevels = true,
            };
            // The returned task is kept until the next UpdateProfile, AbortLoading or Dispose. The
            // status properties below query it.
            CurrentCalculationTask = Core.Instance.VolumeAnalysis.CalculateProfile(calculateProfileRequest);
        }

        /// <summary>
        /// Aborts the task's progress, disposes the task and clears the reference. With no task it
        /// does nothing, so repeated calls have no effect.
        /// </summary>
        internal void AbortLoading()
        {
            if (CurrentCalculationTask != null)
            {
                CurrentCalculationTask.Progress.AbortLoading();
                CurrentCalculationTask.Dispose();
                CurrentCalculationTask = null;
            }
        }

        /// <summary>
        /// Each status property is false when no task exists, so it cannot tell "never requested"
        /// apart from "aborted".
        /// </summary>
        public bool IsTaskLoading => CurrentCalculationTask != null && CurrentCalculationTask.Progress.State == VolumeAnalysisCalculationState.Loading;

        public bool TaskWasLoaded => CurrentCalculationTask != null && CurrentCalculationTask.Progress.State == VolumeAnalysisCalculationState.WasLoaded;

        public bool IsTaskWaiting => CurrentCalculationTask != null && CurrentCalculationTask.Progress.State == VolumeAnalysisCalculationState.Waiting;

        /// <summary>
        /// Returns false when there is no task. Otherwise it reports whether the result has zero
        /// price levels; the result is read without checking the task's state.
        /// </summary>
        public bool IsTaskResultEmpty
        {
            get
            {
                if (CurrentCalculationTask == null)
                    return false;

                return CurrentCalculationTask.Result.PriceLevels.Count == 0;
            }
        }

        /// <inheritdoc/>
        protected override void InitBlock()
        {
            // Whenever InitBlock runs, the tool becomes a background drawing and the background
            // property is hidden. This overrides the constructor's AllowIsBackgroundProperty =
            // true.
            base.InitBlock();
            IsBackground = true;
            AllowIsBackgroundProperty = false;
        }

        /// <inheritdoc/>
        public override void ThemeChanged(bool applyToTable)
        {
            base.ThemeChanged(applyToTable);
            // Lets the histogram settings react to the new theme after the base tool has done so.
            HistogramSettings?.OnThemeChanged();
        }

        /// <inheritdoc/>
        public override void Dispose()
        {
            // The calculation task is aborted and released before base disposal.
            this.AbortLoading();
            base.Dispose();
        }
    }
}
