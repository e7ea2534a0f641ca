/*
 * Holds every user-adjustable option of the VWAP chart renderer and converts it to and from the
 * platform's SettingItem list. The Settings getter assembles a fresh list from five builder
 * methods, each tagging its items with a separator group. The setter finds items by the
 * SettingNames keys, stores their values, and lets the five standard-deviation bands read their
 * own items. It gathers three change flags and raises at most one event: OnRequiredSettingsChanged
 * for recalculation or OnForwardExtensionSettingsChanged for redrawing. The constructor creates
 * the bands before calling Reset, because Reset and the theme-driven SetColors iterate over them;
 * Dispose releases the pens, brushes, font and bands.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder
{
    using global::TradingPlatform.BusinessLayer;
    using global::TradingPlatform.BusinessLayer.History.Aggregations;
    using global::TradingPlatform.BusinessLayer.Utils;
    using global::TradingPlatform.PresentationLayer.Plugins;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using VolumeAnalysisRenderers.VWAPRenreder.Models;

    /// <summary>
    /// Style properties hold their own pens and brushes, which their setters rebuild on every
    /// assignment, so renderers can read ready-made drawing objects; callers must Dispose this
    /// object to release them.
    /// </summary>
    public class VwapRendererSettings : ICustomizable, IDisposable
    {
        /// <summary>
        /// Keys shared by the builder methods and the Settings setter. An item built under one key
        /// is read back under the same key, so renaming a constant changes both sides at once,
        /// while changing a literal on one side only breaks the round trip.
        /// </summary>
        public class SettingNames
        {
            public const string VISIBILITY_SI = "Visibility";
            public const string BASE_PERIOD_SI = "BasePeriod";
            public const string DATA_TYPE_SI = "Data type";
            public const string BAR_PRICE_TYPE_SI = "Bar price type";
            public const string PERIOD_VALUE_SI = "PeriodValue";
            public const string VWAP_CALCULATION_TYPE_SI = "VwapCalculationType";
            public const string VWAP_ROLLING_CALCULATION_PERIOD_SI = "VwapRollingCalculationPeriod";
            public const string SHOW_FORWARD_EXTENSIONS = "ShowForwardExtensions";
            public const string VWAP_FORWARD_EXTENSIONS_SI = "VwapForwardExtensions";
            public const string FORWARD_EXTENSIONS_TYPE_SI = "ForwardExtensionType";
            public const string FORWARD_VWAP_EXTENSIONS_LINE_SI = "ForwardVwapExtensionLine";
            public const string FORWARD_UNTIL_INTERSECTION_SI = "Forward_until_intersection";
            public const string SESSION_SI = "SessionSI";
            public const string SHOW_STD_LINES_SI = "ShowStandardDeviation";
            public const string STD_CALCULATION_TYPE_SI = "STDCalcualtionType";
            public const string STD_VISUAL_MODE_SI = "StandardDeviationVisualMode";
            public const string STD_MULTIPLIER_SI = "StandardDeviationMultiplier";
            public const string SHOW_MPD_LINES_SI = "ShowPermissibleDeviation";
            public const string STD_DEVIATIONS_VALUE_SI = "DeviationsValue";
            public const string MPD_DEVIATIONS_VALUE_SI = "MpdDeviationsValue";
            public const string VWAP_LINE_SI = "VWAPLineStyle";
            public const string VWAP_LINE_MODE_SI = "VWAPLineMode";
            public const string VWAP_POSITIVE_LINE_SI = "VWAPPositiveLineStyle";
            public const string VWAP_NEGATIVE_LINE_SI = "VWAPNegativeLineStyle";
            public const string STD_DEVIATION_LINE_SI = "stdDeviationLineStyle";
            public const string MPD_DEVIATION_LINE_SI = "mpdDeviationLineStyle";
            public const string SESSION_TEMPLATE_SI = "SessionTemplate";
            public const string SHOW_PRICE_MARKER_SI = "ShowPriceMarker";
            public const string SHOW_VWAP_LABEL_SI = "ShowVwapLabel";
            public const string CUSTOM_VWAP_LABEL_SI = "CustomVwapLabel";
            public const string FONT_VWAP_LABEL_SI = "FontVwapLabel";
            public const string COLOR_VWAP_LABEL_SI = "ColorVwapLabel";
        }

        #region PublicProperties
        /// <summary>
        /// Always rebuilt from BasePeriod and PeriodValue by their setters, so it never lags behind
        /// either of them.
        /// </summary>
        internal Period Period { get; private set; }

        /// <summary>
        /// Uses the PeriodValue current at that moment; for example, setting Day while PeriodValue
        /// is 4 yields Period(Day, 4).
        /// </summary>
        internal BasePeriod BasePeriod
        {
            get => basePeriod;
            set
            {
                basePeriod = value;
                Period = new Period(value, PeriodValue);
            }
        }

        /// <summary>
        /// Mirrors BasePeriod: assigning 3 while BasePeriod is Hour rebuilds Period as Period(Hour,
        /// 3).
        /// </summary>
        internal int PeriodValue
        {
            get => periodValue;
            set
            {
                periodValue = value;
                Period = new Period(basePeriod, value);
            }
        }

        internal VwapDataType DataType { get; private set; }

        internal VwapPriceType PriceType { get; private set; }

        internal VwapCalculationType VwapCalculationType { get; private set; }

        /// <summary>
        /// Shown in the dialog only when the calculation type selector holds 1, the RollingVWAP
        /// item.
        /// </summary>
        internal int VwapRollingPeriod { get; private set; }

        /// <summary>
        /// The only forward-extension switch with a public setter; ForwardExtensions reads it to
        /// decide whether the VWAP count takes part in the maximum.
        /// </summary>
        public bool ShowVwapForwardExtension { get; set; }

        /// <summary>
        /// Combined number of forward extensions, computed by the Settings setter and by
        /// UpdateDeviations. When the VWAP extension is shown it is the larger of the VWAP and band
        /// counts, otherwise the band count alone; VWAP 3 and bands 5 give 5 in both cases, while
        /// VWAP 7 shown with bands 5 gives 7.
        /// </summary>
        public int ForwardExtensions { get; private set; }

        public bool ExtendUntilIntersections { get; private set; }

        public VwapForwardExtensionTypes ForwardExtensionsType { get; private set; }

        public int VwapForwardExtensions { get; private set; }
        /// <summary>
        /// Largest ForwardExtensions among enabled bands that show forward extensions; assigned
        /// only inside UpdateDeviations.
        /// </summary>
        public int STDForwardExtensions { get; private set; }

        /// <summary>
        /// Defaults to true in Reset, but UpdateDeviations overwrites it with whether any band is
        /// enabled.
        /// </summary>
        internal bool ShowStandardDeviation { get; set; }

        internal VwapStdCalculationType StandardDeviationCalcualtionType { get; private set; }

        internal bool ShowPermissibleDeviation { get; set; }

        internal double MPDDeviationsValue { get; private set; }
        /// <summary>
        /// Starts empty and is replaced only by UpdateDeviations, so it reflects band choices only
        /// after a band has signalled a forward-extension change.
        /// </summary>
        internal List<VwapStdBand> EnabledDeviations { get; private set; } = new List<VwapStdBand>();

        /// <summary>
        /// Null until UpdateDeviations runs for the first time.
        /// </summary>
        internal List<int> STDForwardExtensionsIds { get; private set; }

        internal bool ShowDeviationsForwardExtensions { get; set; }

        internal bool ShowVwapLabel { get; private set; }

        /// <summary>
        /// An empty or null custom label falls back to the default text set in the constructor.
        /// </summary>
        internal string VwapLabel => !string.IsNullOrEmpty(customVwapLabel) ? customVwapLabel : defaultVwapLabel;

        /// <summary>
        /// Every assignment creates a new SolidBrush in the label color; Dispose releases the brush
        /// held at that moment.
        /// </summary>
        internal Color LabelVwapColor
        {
            get => labelVwapColor;
            set
            {
                labelVwapColor = value;
                LabelVwapBrush = new SolidBrush(labelVwapColor);
            }
        }

        internal Font LabelVwapFont { get; private set; }

        internal SolidBrush LabelVwapBrush { get; private set; }

        internal DvwapDrawingMethod VwapLineDrawingMode { get; private set; }

        /// <summary>
        /// Assigning a style rebuilds both the pen, through Utils.ProcessPen from color, width and
        /// line style, and the fill brush, so the three always agree.
        /// </summary>
        internal LineOptions VwapLineStyle
        {
            get => vwapLineStyle;
            private set
            {
                vwapLineStyle = value;
                VwapLinePen = Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
                VwapLineBrush = new SolidBrush(value.Color);
            }
        }

        /// <summary>
        /// Only a pen is derived here; no brush exists for the forward extension line.
        /// </summary>
        internal LineOptions VwapForwardExtensionStyle
        {
            get => vwapForwardExtensionStyle;
            private set
            {
                vwapForwardExtensionStyle = value;
                VwapForwardExtensionLinePen = Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
            }
        }

        internal Pen VwapForwardExtensionLinePen { get; private set; }

        /// <summary>
        /// Used together with VwapNegativeLineStyle when the drawing mode is Candle, per the
        /// visibility relations in GetVwapDrawingSetting.
        /// </summary>
        internal LineOptions VwapPositiveLineStyle
        {
            get => vwapPositiveLineStyle;
            private set
            {
                vwapPositiveLineStyle = value;
                VwapPositiveLinePen = Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
                VwapPositiveLineBrush = new SolidBrush(value.Color);
            }
        }

        internal LineOptions VwapNegativeLineStyle
        {
            get => vwapNegativeLineStyle;
            private set
            {
                vwapNegativeLineStyle = value;
                VwapNegativeLinePen = Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
                VwapNegativeLineBrush = new SolidBrush(value.Color);
            }
        }

        /// <summary>
        /// Pen only, built from the same three LineOptions fields as the other styles.
        /// </summary>
        internal LineOptions MPDDeviationLineStyle
        {
            get => mpdDeviationLineStyle;
            private set
            {
                mpdDeviationLineStyle = value;
                MPDDeviationLinePen = Utils.ProcessPen(value.Color, value.Width, value.LineStyle);
            }
        }

        /// <summary>
        /// Chosen in the Settings setter through Core.Instance.CustomSessions by the Id of the
        /// selected item.
        /// </summary>
        public CustomSessionsContainer CustomSessionTemplate
        {
            get => customSessionTemplate;
            private set => customSessionTemplate = value;
        }

        public bool ShowPriceMarker { get; private set; }

        /// <summary>
        /// Derived in UpdateDeviations: true when any enabled band shows a price marker.
        /// </summary>
        public bool ShowDeviationsPriceMarkers { get; private set; }

        /// <summary>
        /// Read and written under the literal key "MoveToBackground", not a SettingNames constant.
        /// </summary>
        public bool MoveToBackground { get; private set; }
        #endregion
        #region PrivateProperties
        private BasePeriod basePeriod;
        /// <summary>
        /// Starts at 1 because Reset assigns BasePeriod before PeriodValue, and that first Period
        /// is built from this value.
        /// </summary>
        private int periodValue = 1;
        /// <summary>
        /// Five bands with ids 1 to 5 and second arguments 0.5 to 2.5 in steps of 0.5; the id
        /// becomes the dictionary key below.
        /// </summary>
        private readonly VwapStdBand deviation1 = new VwapStdBand(1, 0.5);
        private readonly VwapStdBand deviation2 = new VwapStdBand(2, 1);
        private readonly VwapStdBand deviation3 = new VwapStdBand(3, 1.5);
        private readonly VwapStdBand deviation4 = new VwapStdBand(4, 2);
        private readonly VwapStdBand deviation5 = new VwapStdBand(5, 2.5);
        /// <summary>
        /// Keyed by band Id. The collection initializer calls Add, so two bands with the same Id
        /// would throw in the constructor.
        /// </summary>
        internal readonly Dictionary<int, VwapStdBand> deviations;
        private readonly string defaultVwapLabel;
        private string customVwapLabel;
        /// <summary>
        /// Internal field; writing it directly skips the LabelVwapColor setter and leaves
        /// LabelVwapBrush in the old color.
        /// </summary>
        internal Color labelVwapColor;
        private LineOptions vwapLineStyle;
        /// <summary>
        /// Public fields filled by the style property setters; assign the styles, not these fields,
        /// to keep pen, brush and options in step.
        /// </summary>
        internal Pen VwapLinePen;
        internal SolidBrush VwapLineBrush;
        private LineOptions vwapForwardExtensionStyle;
        private LineOptions vwapPositiveLineStyle;
        internal Pen VwapPositiveLinePen;
        internal SolidBrush VwapPositiveLineBrush;
        private LineOptions vwapNegativeLineStyle;
        internal Pen VwapNegativeLinePen;
        internal SolidBrush VwapNegativeLineBrush;
        private LineOptions mpdDeviationLineStyle;
        internal Pen MPDDeviationLinePen;
        private CustomSessionsContainer customSessionTemplate;
        #endregion

        /// <summary>
        /// Raised when a calculation-affecting setting changed through user input; the setter
        /// returns right after it, so both events never fire for the same call.
        /// </summary>
        public event Action OnRequiredSettingsChanged;
        /// <summary>
        /// Raised when only forward-extension or display values changed through user input, after
        /// ForwardExtensions has been recomputed.
        /// </summary>
        public event Action OnForwardExtensionSettingsChanged;

        /// <summary>
        /// The dictionary must exist before Reset, because Reset and SetColors iterate over its
        /// bands.
        /// </summary>
        public VwapRendererSettings()
        {
            deviations = new Dictionary<int, VwapStdBand>
            {
                { deviation1.Id, deviation1 },
                { deviation2.Id, deviation2 },
                { deviation3.Id, deviation3 },
                { deviation4.Id, deviation4 },
                { deviation5.Id, deviation5 }
            };

            defaultVwapLabel = "VWAP";
            Reset();
        }

        #region ICustomizable

        /// <summary>
        /// Builds a new list on each read, in a fixed order: calculation, drawing, forward
        /// extension, standard deviation, permissible deviation.
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();
                settings.AddRange(GetVwapCalculationSetting());
                settings.AddRange(GetVwapDrawingSetting());
                settings.AddRange(GetVwapForwardExtensionSetting());
                settings.AddRange(GetStdSettingsSettingsList());
                settings.AddRange(GetPermissibleDeviationSettingsList());

                return settings;
            }
            set
            {
                // Recalculation wins over redraw. Both flags only become true for changes whose
                // reason is UserInput, so applying stored settings updates values without raising
                // any event.
                var isVwapRecalculateRequired = false;
                var isGraphicsUpdatingRequired = false;
                // Wraps the incoming list for lookup by name; absent keys are skipped and leave
                // their property unchanged.
                var settingsHolder = new SettingsHolder(value);

                if (settingsHolder.TryGetValue(SettingNames.BASE_PERIOD_SI, out SettingItem basePeriodSetting))
                {
                    // The selector's value is a SelectItem whose integer is turned back into the
                    // enum; this relies on the integers given in GetVwapCalculationSetting.
                    var currentBasePeriodValue = ((SelectItem)basePeriodSetting.Value).GetValue<BasePeriod>();
                    // Compared before assigning so that an unchanged value neither rebuilds Period
                    // nor counts as a change.
                    if (currentBasePeriodValue != BasePeriod)
                    {
                        BasePeriod = currentBasePeriodValue;
                        // Once true the flag is never reset, so a later unchanged or non-user item
                        // cannot clear it.
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = basePeriodSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.PERIOD_VALUE_SI, out SettingItem basePeriodValueSetting))
                {
                    var currentPeriodValue = basePeriodValueSetting.GetValue<int>();

                    if (currentPeriodValue != PeriodValue)
                    {
                        PeriodValue = currentPeriodValue;
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = basePeriodValueSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.DATA_TYPE_SI, out SettingItem dataTypeSetting))
                {
                    var previousDataTypeValue = DataType;
                    // Assigns first and compares against the saved previous value; the effect
                    // matches the BasePeriod block, but the property is written even when
                    // unchanged.
                    var currentDataTypeValue = DataType = ((SelectItem)dataTypeSetting.Value).GetValue<VwapDataType>();
                    if (currentDataTypeValue != previousDataTypeValue)
                    {
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = dataTypeSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.BAR_PRICE_TYPE_SI, out SettingItem pricetypeSetting))
                {
                    var previousPricetypeValue = PriceType;
                    var currentPricetypeValue = PriceType = ((SelectItem)pricetypeSetting.Value).GetValue<VwapPriceType>();
                    if (currentPricetypeValue != previousPricetypeValue)
                    {
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = pricetypeSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_CALCULATION_TYPE_SI, out SettingItem vwapCalculationTypeSetting))
                {
                    var previousVwapCalculationTypeValue = VwapCalculationType;
                    var currentVwapCalculationTypeValue = VwapCalculationType = ((SelectItem)vwapCalculationTypeSetting.Value).GetValue<VwapCalculationType>();
                    if (currentVwapCalculationTypeValue != previousVwapCalculationTypeValue)
                    {
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = vwapCalculationTypeSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_ROLLING_CALCULATION_PERIOD_SI, out SettingItem vwapRollingCalculationPeriodSetting))
                {
                    var previousVwapRollingCalculationPeriodValue = VwapRollingPeriod;
                    var currentVwapRollingCalculationPeriodValue = VwapRollingPeriod = vwapRollingCalculationPeriodSetting.GetValue<int>();

                    if (currentVwapRollingCalculationPeriodValue != previousVwapRollingCalculationPeriodValue)
                    {
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = vwapRollingCalculationPeriodSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.SESSION_SI, out SettingItem customSessionContainer))
                {
                    // Pattern match guards against a null item or a value that is not a
                    // SelectItem; either case leaves the session template unchanged.
                    if (customSessionContainer?.Value is SelectItem selectItem)
                    {
                        // The key is the selected item's value as text, which for session entries
                        // is the Id placed in the list by GetVwapCalculationSetting.
                        var currentCustomSessionContainer = Core.Instance.CustomSessions[selectItem.Value?.ToString()];
                        if (currentCustomSessionContainer != CustomSessionTemplate)
                        {
                            CustomSessionTemplate = currentCustomSessionContainer;

                            if (!isVwapRecalculateRequired)
                            {
                                isVwapRecalculateRequired = customSessionContainer.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                            }
                        }
                    }
                }

                // From here on, flags use |= because these changes only need a redraw, not a
                // recalculation.
                if (settingsHolder.TryGetValue(SettingNames.SHOW_FORWARD_EXTENSIONS, out SettingItem showForwardExtensionsSetting))
                {
                    var previousShowForwardExtension = ShowVwapForwardExtension;
                    var currentShowForwardExtension = ShowVwapForwardExtension = (bool)showForwardExtensionsSetting.Value;
                    if (currentShowForwardExtension != previousShowForwardExtension)
                    {
                        isGraphicsUpdatingRequired |= showForwardExtensionsSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_FORWARD_EXTENSIONS_SI, out SettingItem vwapForwardExtension))
                {
                    var previousVwapForwardExtensionValue = VwapForwardExtensions;
                    var currentVwapForwardExtensionValue = VwapForwardExtensions = (int)vwapForwardExtension.Value;

                    if (currentVwapForwardExtensionValue != previousVwapForwardExtensionValue)
                    {
                        isGraphicsUpdatingRequired |= vwapForwardExtension.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                    }
                }

                // Type, line styles, drawing mode, markers and label options set no flag, so
                // changing only these raises neither event.
                if (settingsHolder.TryGetValue(SettingNames.FORWARD_EXTENSIONS_TYPE_SI, out SettingItem forwardExtensionTypeSetting))
                {
                    ForwardExtensionsType = ((SelectItem)forwardExtensionTypeSetting.Value).GetValue<VwapForwardExtensionTypes>();
                }

                if (settingsHolder.TryGetValue(SettingNames.FORWARD_VWAP_EXTENSIONS_LINE_SI, out SettingItem vwapForwardExtensionLine))
                {
                    // Assigning through the property rebuilds VwapForwardExtensionLinePen.
                    VwapForwardExtensionStyle = (LineOptions)vwapForwardExtensionLine.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_LINE_MODE_SI, out SettingItem vwapLineModeSetting))
                {
                    VwapLineDrawingMode = ((SelectItem)vwapLineModeSetting.Value).GetValue<DvwapDrawingMethod>();
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_LINE_SI, out SettingItem vwapLineStyleSetting))
                {
                    VwapLineStyle = (LineOptions)vwapLineStyleSetting.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_POSITIVE_LINE_SI, out SettingItem vwapPositiveLineStyleSetting))
                {
                    VwapPositiveLineStyle = (LineOptions)vwapPositiveLineStyleSetting.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.VWAP_NEGATIVE_LINE_SI, out SettingItem vwapNegativeLineStyleSetting))
                {
                    VwapNegativeLineStyle = (LineOptions)vwapNegativeLineStyleSetting.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.SHOW_PRICE_MARKER_SI, out SettingItem showPriceMarkerSetting))
                {
                    ShowPriceMarker = showPriceMarkerSetting.GetValue<bool>();
                }

                if (settingsHolder.TryGetValue(SettingNames.SHOW_VWAP_LABEL_SI, out SettingItem showVwapLabelSetting))
                {
                    ShowVwapLabel = (bool)showVwapLabelSetting.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.CUSTOM_VWAP_LABEL_SI, out SettingItem customVwapLabel))
                {
                    // this. is required because the out variable shadows the field of the same
                    // name.
                    this.customVwapLabel = (string)customVwapLabel.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.FONT_VWAP_LABEL_SI, out SettingItem fontVwapLabel))
                {
                    LabelVwapFont = (Font)fontVwapLabel.Value;
                }

                if (settingsHolder.TryGetValue(SettingNames.COLOR_VWAP_LABEL_SI, out SettingItem colorVwapLabel))
                {
                    LabelVwapColor = (Color)colorVwapLabel.Value;
                }

                // Literal key that must match the one used by the MoveToBackground item in
                // GetVwapCalculationSetting.
                if (settingsHolder.TryGetValue("MoveToBackground", out SettingItem moveToBackground))
                {
                    MoveToBackground = moveToBackground.GetValue<bool>();
                }

                if (settingsHolder.TryGetValue(SettingNames.FORWARD_UNTIL_INTERSECTION_SI, out SettingItem forwardUntilIntersection))
                {
                    var previousValue = ExtendUntilIntersections;
                    var currentValue = ExtendUntilIntersections = (bool)forwardUntilIntersection.Value;
                    if (currentValue != previousValue)
                    {
                        isGraphicsUpdatingRequired |= forwardUntilIntersection.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                    }
                }

                // Only the bands can set this flag; it decides whether UpdateDeviations runs
                // below.
                var forwardExtensionsUpdatingRequired = false;
                foreach (var deviation in deviations.Values)
                {
                    // Each band receives the whole list and may set any of the three flags,
                    // including the recalculation flag, through the ref arguments.
                    deviation.ApplySettings(value, ref isGraphicsUpdatingRequired, ref isVwapRecalculateRequired,
                        ref forwardExtensionsUpdatingRequired);
                }

                if (settingsHolder.TryGetValue(SettingNames.STD_CALCULATION_TYPE_SI, out SettingItem stdCalculationTypeSetting))
                {
                    var previousValue = StandardDeviationCalcualtionType;
                    var currentValue = StandardDeviationCalcualtionType = ((SelectItem)stdCalculationTypeSetting.Value).GetValue<VwapStdCalculationType>();
                    if (currentValue != previousValue)
                    {
                        if (!isVwapRecalculateRequired)
                        {
                            isVwapRecalculateRequired = stdCalculationTypeSetting.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                        }
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.SHOW_MPD_LINES_SI, out SettingItem showMpdLines))
                {
                    var previousValue = ShowPermissibleDeviation;
                    var currentValue = ShowPermissibleDeviation = (bool)showMpdLines.Value;
                    if (currentValue != previousValue)
                    {
                        isGraphicsUpdatingRequired |= showMpdLines.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.MPD_DEVIATIONS_VALUE_SI, out SettingItem mpdValue))
                {
                    var previousValue = MPDDeviationsValue;
                    var currentValue = MPDDeviationsValue = (double)mpdValue.Value;
                    if (currentValue != previousValue)
                    {
                        isGraphicsUpdatingRequired |= mpdValue.ValueChangingReason == SettingItemValueChangingReason.UserInput;
                    }
                }

                if (settingsHolder.TryGetValue(SettingNames.MPD_DEVIATION_LINE_SI, out SettingItem mpdDeviationLineSetting))
                {
                    MPDDeviationLineStyle = (LineOptions)mpdDeviationLineSetting.Value;
                }

                // Runs before the events are raised so that EnabledDeviations, the band counts and
                // ForwardExtensions are current when handlers read them.
                if (forwardExtensionsUpdatingRequired)
                {
                    UpdateDeviations();
                }

                // Early return: on a recalculation ForwardExtensions is not recomputed here, and
                // only UpdateDeviations may have updated it.
                if (isVwapRecalculateRequired)
                {
                    OnRequiredSettingsChanged?.Invoke();
                    return;
                }

                if (isGraphicsUpdatingRequired)
                {
                    // Same rule as in UpdateDeviations; with the VWAP extension hidden, a band
                    // count of 2 gives 2 whatever VwapForwardExtensions holds.
                    ForwardExtensions = ShowVwapForwardExtension ? Math.Max(VwapForwardExtensions, STDForwardExtensions) : STDForwardExtensions;
                    OnForwardExtensionSettingsChanged?.Invoke();
                }
            }
        }

        #endregion

        /// <summary>
        /// Restores default values without raising events. It leaves customVwapLabel,
        /// CustomSessionTemplate, MoveToBackground and the fields derived by UpdateDeviations as
        /// they are.
        /// </summary>
        internal void Reset()
        {
            // BasePeriod is set before PeriodValue; each rebuilds Period, and the final result is
            // Period(Hour, 1).
            BasePeriod = BasePeriod.Hour;
            PeriodValue = 1;
            DataType = VwapDataType.CLOSE_AVERAGE_PRICE;
            PriceType = VwapPriceType.OPEN_PRICE;
            VwapCalculationType = VwapCalculationType.StandardVWAP;
            VwapRollingPeriod = 20;
            ShowPriceMarker = true;
            ShowVwapLabel = false;
            ShowVwapForwardExtension = false;
            ShowDeviationsForwardExtensions = false;
            ExtendUntilIntersections = false;
            ForwardExtensionsType = VwapForwardExtensionTypes.VWAPOnly;
            ForwardExtensions = 1;
            VwapLineDrawingMode = DvwapDrawingMethod.VwapAverage;
            ShowStandardDeviation = true;
            StandardDeviationCalcualtionType = VwapStdCalculationType.VWAPVariance;
            ShowPermissibleDeviation = false;
            MPDDeviationsValue = 2.0;
            VwapForwardExtensions = 1;

            // Styles are applied before each band's Reset runs.
            SetColors();

            foreach (var deviation in deviations.Values)
            {
                deviation.Reset();
            }
        }

        /// <summary>
        /// Pulls colors from the currently selected application theme, so calling it again
        /// re-applies the theme. Every style assignment replaces the matching pens and brushes.
        /// </summary>
        internal void SetColors()
        {
            foreach (var deviation in deviations.Values)
            {
                deviation.ApplyDefaultStyle();
            }

            // The main VWAP line and its forward extension share the theme's warning color, solid
            // style and width 3.
            VwapLineStyle = new LineOptions
            {
                WithCheckBox = false,
                LineStyle = LineStyle.Solid,
                Width = 3,
                Color = Application.Instance.Themes.SelectedTheme.WarningColor
            };

            // Permissible deviation line: dashed, width 1, in the theme's buy color.
            MPDDeviationLineStyle = new LineOptions
            {
                WithCheckBox = false,
                Enabled = true,
                LineStyle = LineStyle.Dash,
                Width = 1,
                Color = Application.Instance.Themes.SelectedTheme.BuyColor
            };

            VwapForwardExtensionStyle = new LineOptions
            {
                WithCheckBox = false,
                LineStyle = LineStyle.Solid,
                Width = 3,
                Color = Application.Instance.Themes.SelectedTheme.WarningColor
            };

            // Positive and negative VWAP lines use the theme's buy and sell colors at width 3.
            VwapPositiveLineStyle = new LineOptions
            {
                WithCheckBox = false,
                LineStyle = LineStyle.Solid,
                Width = 3,
                Color = Application.Instance.Themes.SelectedTheme.BuyColor
            };

            VwapNegativeLineStyle = new LineOptions
            {
                WithCheckBox = false,
                LineStyle = LineStyle.Solid,
                Width = 3,
                Color = Application.Instance.Themes.SelectedTheme.SellColor
            };

            // A new Font is created on each call and is released by Dispose.
            LabelVwapFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.Point);
            LabelVwapColor = Application.Instance.Themes.SelectedTheme.WarningColor;
        }

        /// <summary>
        /// Releases every pen, brush and font currently held, then each band's own resources.
        /// </summary>
        public void Dispose()
        {
            VwapLinePen?.Dispose();
            MPDDeviationLinePen?.Dispose();
            VwapPositiveLinePen?.Dispose();
            VwapNegativeLinePen?.Dispose();
            VwapLineBrush?.Dispose();
            VwapPositiveLineBrush?.Dispose();
            VwapNegativeLineBrush?.Dispose();
            LabelVwapBrush?.Dispose();
            LabelVwapFont?.Dispose();
            VwapForwardExtensionLinePen?.Dispose();

            foreach (var dvwap in deviations.Values)
            {
                dvwap.Dispose();
            }
        }

        /// <summary>
        /// Each selector's current value is built by casting the stored enum to int, so the integer
        /// on each list item acts as that enum's numeric value when the setter reads it back.
        /// </summary>
        internal IList<SettingItem> GetVwapCalculationSetting()
        {
            var settings = new List<SettingItem>();
            var settingsGroup = new SettingItemSeparatorGroup(string.Empty, 0);
            // The base period list offers Minute through Year; the selection is matched through
            // (int)BasePeriod.
            var basePeriodItems = new List<SelectItem>
                {
                    new SelectItem(BasePeriod.Minute.GetDescription(), 2),
                    new SelectItem(BasePeriod.Hour.GetDescription(), 3),
                    new SelectItem(BasePeriod.Day.GetDescription(), 4),
                    new SelectItem(BasePeriod.Week.GetDescription(), 5),
                    new SelectItem(BasePeriod.Month.GetDescription(), 6),
                    new SelectItem(BasePeriod.Year.GetDescription(), 7)
                };

            // Kept in variables because the bar price type relation below refers to the
            // CLOSE_AVERAGE_PRICE item.
            var closePrevOpenItem = new SelectItem(EnumExtensions.GetDescription(VwapDataType.CLOSE_PREV_OPEN), 0);
            var closeAveragePriceItem = new SelectItem(EnumExtensions.GetDescription(VwapDataType.CLOSE_AVERAGE_PRICE), 1);

            settings.Add(new SettingItemSelectorLocalized(SettingNames.DATA_TYPE_SI,
                new SelectItem(SettingNames.DATA_TYPE_SI, (int)DataType), new List<SelectItem>
                {
                    closePrevOpenItem,
                    closeAveragePriceItem
                }, 0)
            {
                // Rebuild behavior is set on the items that affect the calculation; the
                // drawing-only items in GetVwapDrawingSetting do not set it.
                Text = loc._("Data type", localizationKey: "Basic settings"),
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup
            });

            settings.Add(new SettingItemSelectorLocalized(SettingNames.BAR_PRICE_TYPE_SI,
                new SelectItem(SettingNames.BAR_PRICE_TYPE_SI, (int)PriceType), new List<SelectItem>
                {
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.CLOSE_PRICE), 0),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.HL2), 1),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.HLC3), 2),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.HLCC4), 3),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.MEDIAN_PRICE), 4),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.OPEN_PRICE), 5),
                    new SelectItem(EnumExtensions.GetDescription(VwapPriceType.TYPICAL_PRICE), 6)
                }, 0)
            {
                // Shown only when the data type selector holds the CLOSE_AVERAGE_PRICE item.
                Text = loc._("Bar price type", localizationKey: "Basic settings"),
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup,
                Relation = new SettingItemRelationVisibility(SettingNames.DATA_TYPE_SI, new object[] { closeAveragePriceItem })
            });

            settings.Add(new SettingItemSelectorLocalized(SettingNames.BASE_PERIOD_SI,
                new SelectItem(SettingNames.BASE_PERIOD_SI, (int)BasePeriod), basePeriodItems, 0)
            {
                Text = loc._("Base period", localizationKey: "Basic settings"),
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup
            });

            // The dialog keeps the multiplier at 1 or more, so Period is never built with 0 from
            // user input.
            settings.Add(new SettingItemInteger(SettingNames.PERIOD_VALUE_SI, PeriodValue, 0)
            {
                Text = loc._("Period value", localizationKey: "Basic settings"),
                Minimum = 1,
                Increment = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup
            });

            settings.Add(new SettingItemSelectorLocalized(SettingNames.VWAP_CALCULATION_TYPE_SI,
                new SelectItem(SettingNames.VWAP_CALCULATION_TYPE_SI, (int)VwapCalculationType),
                new List<SelectItem>
                {
                    new SelectItem(EnumExtensions.GetDescription(VwapCalculationType.StandardVWAP), 0),
                    new SelectItem(EnumExtensions.GetDescription(VwapCalculationType.RollingVWAP), 1),
                }, 0)
            {
                Text = loc._("VWAP calculation type", localizationKey: "Basic settings"),
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup
            });

            // Minimum 1, visible only for the RollingVWAP selection whose value is 1.
            settings.Add(new SettingItemInteger(
                SettingNames.VWAP_ROLLING_CALCULATION_PERIOD_SI, VwapRollingPeriod, 0)
            {
                Text = loc._("Vwap rolling calculation period", localizationKey: "Basic settings"),
                Minimum = 1,
                Increment = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup,
                Relation = new SettingItemRelationVisibility(SettingNames.VWAP_CALCULATION_TYPE_SI, new object[] { 1 })
            });

            // "None" carries a null value and always comes first. When no entry's value equals the
            // current template Id, the first item, "None", becomes the selection.
            var sessionsLabel = new SelectItem("None", null);
            var sessionsList = new List<SelectItem> { sessionsLabel };
            sessionsList.AddRange(Core.Instance.CustomSessions.Select(a => new SelectItem(a.Name, a.Id)));

            var currentCustomSession = sessionsList.FirstOrDefault(i => i.Value == CustomSessionTemplate?.Id)
                                       ?? sessionsList.First();

            settings.Add(new SettingItemSelectorLocalized(SettingNames.SESSION_SI, currentCustomSession, sessionsList, 0)
            {
                Text = loc._("Session template", localizationKey: "Basic settings"),
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
                SeparatorGroup = settingsGroup
            });

            // Plain boolean with no Rebuild behavior; the setter stores it without setting any
            // flag.
            settings.Add(new SettingItemBoolean("MoveToBackground", MoveToBackground, 0)
            {
                Text = loc._("Move to background", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            return settings;
        }

        /// <summary>
        /// Drawing options: the single VWAP line appears in mode 0 (VwapAverage), the positive and
        /// negative lines in mode 1 (Candle). None of these items request a rebuild.
        /// </summary>
        internal IList<SettingItem> GetVwapDrawingSetting()
        {
            var settings = new List<SettingItem>();
            var settingsGroup = new SettingItemSeparatorGroup(string.Empty, 0);

            var drawingModeItems = new List<SelectItem>
            {
                new SelectItem(EnumExtensions.GetDescription(DvwapDrawingMethod.VwapAverage), 0),
                new SelectItem(EnumExtensions.GetDescription(DvwapDrawingMethod.Candle), 1)
            };

            settings.Add(new SettingItemSelectorLocalized(SettingNames.VWAP_LINE_MODE_SI,
                new SelectItem(SettingNames.VWAP_LINE_MODE_SI, (int)VwapLineDrawingMode), drawingModeItems, 0)
            {
                Text = loc._("VWAP line mode", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            settings.Add(new SettingItemLineOptions(SettingNames.VWAP_LINE_SI, VwapLineStyle, 0)
            {
                Text = loc._("VWAP line", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = new SettingItemRelationVisibility(SettingNames.VWAP_LINE_MODE_SI, new object[] { 0 })
            });

            // One relation object is shared by both candle-mode line items.
            var equalDrawingRelation = new SettingItemRelationVisibility(SettingNames.VWAP_LINE_MODE_SI,
new object[] { 1 });

            settings.Add(new SettingItemLineOptions(SettingNames.VWAP_POSITIVE_LINE_SI, VwapPositiveLineStyle, 0)
            {
                Text = loc._("VWAP positive line", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = equalDrawingRelation,
            });

            settings.Add(new SettingItemLineOptions(SettingNames.VWAP_NEGATIVE_LINE_SI, VwapNegativeLineStyle, 0)
            {
                Text = loc._("VWAP negative line", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = equalDrawingRelation
            });

            settings.Add(new SettingItemBoolean(SettingNames.SHOW_PRICE_MARKER_SI, ShowPriceMarker, 0)
            {
                Text = loc._("Show price marker", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            settings.Add(new SettingItemBoolean(SettingNames.SHOW_VWAP_LABEL_SI, ShowVwapLabel, 0)
            {
                Text = loc._("Show VWAP label", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            // The custom label, font and color items share one relation and appear only while Show
            // VWAP label is checked.
            var vwapLabelRelation = new SettingItemRelationVisibility(SettingNames.SHOW_VWAP_LABEL_SI, new object[] { true });
            settings.Add(new SettingItemString(SettingNames.CUSTOM_VWAP_LABEL_SI, customVwapLabel, 0)
            {
                Text = loc._("Custom VWAP label", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = vwapLabelRelation
            });

            settings.Add(new SettingItemFont(SettingNames.FONT_VWAP_LABEL_SI, LabelVwapFont, 0)
            {
                Text = loc._("Font", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = vwapLabelRelation
            });

            settings.Add(new SettingItemColor(SettingNames.COLOR_VWAP_LABEL_SI, LabelVwapColor, 0)
            {
                Text = loc._("Color", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = vwapLabelRelation
            });

            return settings;
        }

        /// <summary>
        /// Forward extension group. Every item after the switch shares relationShowVwapFe, so it is
        /// hidden while the switch is off.
        /// </summary>
        internal IList<SettingItem> GetVwapForwardExtensionSetting()
        {
            var settings = new List<SettingItem>();

            var extensionTypeSelectItems = new List<SelectItem>
                    {
                        new SelectItem(EnumExtensions.GetDescription(VwapForwardExtensionTypes.VWAPOnly), 0),
                        new SelectItem(EnumExtensions.GetDescription(VwapForwardExtensionTypes.VwapPlusMpd), 1)
                    };

            var settingsGroup = new SettingItemSeparatorGroup(loc._("Forward extension", localizationKey: "Basic settings"), 0);

            var relationShowVwapFe = new SettingItemRelationVisibility(SettingNames.SHOW_FORWARD_EXTENSIONS, new object[] { true });
            settings.Add(new SettingItemBooleanSwitcher(SettingNames.SHOW_FORWARD_EXTENSIONS, ShowVwapForwardExtension, 0)
            {
                Text = loc._("Show Forward Extensions", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            // Minimum 1, matching the default of 1 set in Reset; marked Rebuild although the
            // setter treats a change only as a redraw.
            settings.Add(new SettingItemInteger(SettingNames.VWAP_FORWARD_EXTENSIONS_SI, VwapForwardExtensions, 0)
            {
                Minimum = 1,
                Increment = 1,
                SeparatorGroup = settingsGroup,
                Text = loc._("VWAP forward extensions", localizationKey: "Basic settings"),
                Relation = relationShowVwapFe,
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild,
            });

            settings.Add(new SettingItemSelectorLocalized(SettingNames.FORWARD_EXTENSIONS_TYPE_SI,
                new SelectItem(SettingNames.FORWARD_EXTENSIONS_TYPE_SI, (int)ForwardExtensionsType),
                extensionTypeSelectItems, 0)
            {
                Text = loc._("Forward extension type", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = relationShowVwapFe
            });

            settings.Add(new SettingItemLineOptions(SettingNames.FORWARD_VWAP_EXTENSIONS_LINE_SI,
                vwapForwardExtensionStyle, 0)
            {
                Text = loc._("Forward vwap extension line", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = relationShowVwapFe
            });

            settings.Add(new SettingItemBoolean(SettingNames.FORWARD_UNTIL_INTERSECTION_SI, ExtendUntilIntersections, 0)
            {
                Text = loc._("Forward until intersection with the price", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = relationShowVwapFe
            });

            return settings;
        }

        /// <summary>
        /// Standard deviation group: the shared calculation-type selector followed by the items
        /// each band creates for itself.
        /// </summary>
        internal IList<SettingItem> GetStdSettingsSettingsList()
        {
            var settings = new List<SettingItem>();
            var settingsGroup = new SettingItemSeparatorGroup(loc._("Sandard deviation", localizationKey: "Basic settings"), 0);

            // Plain labels are used here instead of enum descriptions; values 0 and 1 map back to
            // VwapStdCalculationType by number.
            settings.Add(new SettingItemSelectorLocalized(SettingNames.STD_CALCULATION_TYPE_SI,
                new SelectItem(SettingNames.STD_CALCULATION_TYPE_SI, (int)StandardDeviationCalcualtionType),
                new List<SelectItem>
                {
                    new SelectItem("Period", 0),
                    new SelectItem("Rolling", 1)
                }, 0)
            {
                Text = loc._("Calculation type", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                ValueChangingBehavior = SettingItemValueChangingBehavior.Rebuild
            });

            foreach(var deviation in deviations.Values)
            {
                var settingns = deviation.CreateSettings();
                foreach(var setting in settingns)
                {
                    // Overrides whatever group the band assigned, so all band items appear under
                    // this one header.
                    setting.SeparatorGroup = settingsGroup;
                    settings.Add(setting);
                }
            }

            return settings;
        }

        /// <summary>
        /// Permissible deviation group. Its items are hidden while the switch is off; the group is
        /// built with 10 where the other groups use 0.
        /// </summary>
        internal IList<SettingItem> GetPermissibleDeviationSettingsList()
        {
            var settings = new List<SettingItem>();
            var settingsGroup = new SettingItemSeparatorGroup(loc._("Permissible deviation ", localizationKey: "Basic settings"), 10);
            var relationShowMPD = new SettingItemRelationVisibility(SettingNames.SHOW_MPD_LINES_SI, new object[] { true });

            settings.Add(new SettingItemBooleanSwitcher(SettingNames.SHOW_MPD_LINES_SI, ShowPermissibleDeviation, 0)
            {
                Text = loc._("Show Permissible Deviation", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup
            });

            // Percentage offset kept at 0.01 or more, with two decimals and steps of 0.01; it
            // defaults to 2.0 in Reset.
            settings.Add(new SettingItemDouble(SettingNames.MPD_DEVIATIONS_VALUE_SI, MPDDeviationsValue, 0)
            {
                Text = loc._("Offset (% price)", localizationKey: "Basic settings"),
                Minimum = 0.01,
                Increment = 0.01,
                DecimalPlaces = 2,
                SeparatorGroup = settingsGroup,
                Relation = relationShowMPD
            });

            settings.Add(new SettingItemLineOptions(SettingNames.MPD_DEVIATION_LINE_SI, mpdDeviationLineStyle, 0)
            {
                Text = loc._("Permissible deviation line", localizationKey: "Basic settings"),
                SeparatorGroup = settingsGroup,
                Relation = relationShowMPD
            });

            return settings;
        }

        /// <summary>
        /// Derives band-related state from the bands' own flags. For example, with bands 1 and 3
        /// shown, only band 3 extended by 4 steps: EnabledDeviations holds 1 and 3, the ids list
        /// holds 3, STDForwardExtensions becomes 4, and ForwardExtensions is
        /// max(VwapForwardExtensions, 4) when the VWAP extension is on.
        /// </summary>
        private void UpdateDeviations()
        {
            EnabledDeviations = deviations.Values.Where(d => d.Show).ToList();

            ShowDeviationsPriceMarkers = EnabledDeviations.Any(d => d.ShowPriceMarker);
            // Overwrites the value from Reset, making it depend purely on whether any band is
            // enabled.
            ShowStandardDeviation = EnabledDeviations.Count() > 0;

            STDForwardExtensionsIds = EnabledDeviations.Where(d => d.ShowForwardExtensions)
                                                    .Select(d => d.Id)
                                                    .ToList();
            // True when at least one enabled band shows forward extensions.
            ShowDeviationsForwardExtensions = STDForwardExtensionsIds.Count() > 0;

            // With no enabled band this block is skipped, so STDForwardExtensions keeps its
            // previous value in the calculation below.
            if (ShowStandardDeviation)
            {
                var extendedDeviations = EnabledDeviations.Where(d => d.ShowForwardExtensions);
                STDForwardExtensions = extendedDeviations.Count() > 0 ? extendedDeviations.Max(d => d.ForwardExtensions) : 0;
            }

            // Same combination rule as the Settings setter uses before raising
            // OnForwardExtensionSettingsChanged.
            ForwardExtensions = ShowVwapForwardExtension ? Math.Max(VwapForwardExtensions, STDForwardExtensions) : STDForwardExtensions;
        }
    }
}
