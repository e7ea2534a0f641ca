/*
 * Holds the power-trades renderer settings: volume and time thresholds, zone heights, the
 * market-depth level count, view mode, bid/ask colors and three prebuilt coloring-mode objects.
 * The Settings getter turns current values into setting items, and the setter reads edited items
 * back by name and raises one change event for each group that changed. Visibility is not stored
 * here; it is read from and written to the chart through a visibility chart command. The
 * constructor must create the coloring modes and pick one before ResetSettingsToDefault runs,
 * because the reset calls into the active mode. ToXElement and FromXElement persist only the
 * numeric calculation values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.PowerTrades;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis;
using TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades.ColoringModes;
using TradingPlatform.BusinessLayer.Localization;
using Indicators;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.PowerTrades
{
    /// <summary>
    /// The constructor is protected, so instances come only from derived classes, which can also
    /// override PowerTradesEnabled, Settings and the calculation-event hook.
    /// </summary>
    public class PowerTradesSettingsManager : IThemeChanged, IPowerTradesRendererSettingsSet, IPowerTradesBaseSettings, ICustomizable, IMarketDepthPanelSettingsSet, IXElementSerialization
    {
        #region Fields

        /// <summary>
        /// Supplies the instrument whose lot step shapes the volume inputs, and the command
        /// processor used for visibility. PowerTradesEnabled tolerates a null chart.
        /// </summary>
        protected readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart Chart;

        /// <summary>
        /// These backing fields let the Settings setter, ResetSettingsToDefault and FromXElement
        /// store a value without the property setter's calculation event.
        /// </summary>
        private double _totalVolume;
        private double _timeInterval;
        /// <summary>
        /// Changed only through ViewMode, which raises OnViewModeChanged when the value differs.
        /// </summary>
        private PowerTradesViewMode _viewMode;
        private PowerTradesColoringMode _coloringMode;

        /// <summary>
        /// One instance per coloring mode, built once and reused. Every Settings assignment is
        /// passed to all three, and ColoringMode only decides which one is exposed as
        /// ActiveColoringMode.
        /// </summary>
        private readonly PowerTradesNoColoring _defaultColoringMode;
        private readonly PowerTradesDeltaColoring _deltaColoringMode;
        private readonly PowerTradesFilteredVolumeColoring _volumeColoringMode;

        #endregion
        #region Properties

        /// <summary>
        /// Raised through CallPTCalculationChangedEvent, so an override of that method can extend
        /// or replace the notification.
        /// </summary>
        public event Action OnPowerTradesCalculationSettingsChanged;
        public event Action OnMarketDepthSettingsChanged;
        public event Action OnMarketDepthVisualSettingsChanged;
        public event Action OnMarketDepthVisibilityChanged;
        /// <summary>
        /// Carries the new mode and fires only on a real change.
        /// </summary>
        public event Action<PowerTradesViewMode> OnViewModeChanged;

        /// <summary>
        /// Like the other private-set thresholds, assigning this raises nothing. The Settings
        /// setter raises the calculation event once at its end if a user changed any of them.
        /// </summary>
        public double MinTradeVolume { get; private set; }
        public double MaxTradeVolume { get; private set; }
        /// <summary>
        /// Assigning through this property always raises the calculation event, even when the value
        /// is unchanged.
        /// </summary>
        public double TotalVolume
        {
            get => _totalVolume;
            set
            {
                _totalVolume = value;
                CallPTCalculationChangedEvent();
            }
        }

        public double TimeInterval
        {
            get => _timeInterval;
            set
            {
                _timeInterval = value;
                CallPTCalculationChangedEvent();
            }
        }
        /// <summary>
        /// Zone heights, filters and the level count are written only by the Settings setter, the
        /// reset and deserialization.
        /// </summary>
        public int MaxZoneHeight { get; private set; }
        public int MinZoneHeight { get; private set; }
        public double DeltaFilter { get; private set; }
        public double BasisVolumeInterval { get; private set; }
        public double BasisRatioFilter { get; private set; }
        public int Level2LevelsCount { get; private set; }


        /// <summary>
        /// Visibility comes from the chart's command state. The getter builds a new command and
        /// reads IsActive. It returns false when there is no chart or when reading throws, and any
        /// exception is logged under this property's getter name.
        /// </summary>
        public virtual bool PowerTradesEnabled
        {
            get
            {
                try
                {
                    if (Chart != null)
                        return new SetPowerTradesVisibilityChartCommand(Chart).IsActive;
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex, nameof(PowerTradesEnabled) + ".get");
                }

                return false;
            }
            set
            {
                // With no chart or no command processor the assignment is dropped. Otherwise it
                // goes through ExecuteCommand, so a change in visibility follows the chart's
                // command handling.
                switch (Chart?.CommandProcessor)
                {
                    case null:
                        return;
                    default:
                        Chart.CommandProcessor.ExecuteCommand(
                            new SetPowerTradesVisibilityChartCommand(Chart, value));
                        break;
                }
            }
        }

        public PowerTradesViewMode ViewMode
        {
            get => _viewMode;
            set
            {
                // Skipping equal values keeps a Settings assignment that carries an unchanged view
                // mode from notifying listeners.
                if (_viewMode == value) return;
                _viewMode = value;
                OnViewModeChanged?.Invoke(value);
            }
        }

        public Color AskColor { get; private set; }
        public Color BidColor { get; private set; }
        /// <summary>
        /// Maps the enum onto one of the three prebuilt objects. A value outside the three cases is
        /// stored, but the previous ActiveColoringMode stays in place.
        /// </summary>
        internal PowerTradesColoringMode ColoringMode
        {
            get => _coloringMode;
            private set
            {
                _coloringMode = value;

                switch (value)
                {
                    case PowerTradesColoringMode.Default:
                        ActiveColoringMode = _defaultColoringMode;
                        break;
                    case PowerTradesColoringMode.ByDelta:
                        ActiveColoringMode = _deltaColoringMode;
                        break;
                    case PowerTradesColoringMode.ByFilteredVolume:
                        ActiveColoringMode = _volumeColoringMode;
                        break;
                }
            }
        }

        public IPowerTradesColoringMode ActiveColoringMode { get; private set; }

        /// <summary>
        /// Combines the calculation items with the visual items. Level2LevelsCount appears in both
        /// lists because each calls GetLevel2Settings, so the second copy is removed to keep item
        /// names unique.
        /// </summary>
        public virtual IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();
                settings.AddRange(GetPowerTradesSettings());

                var visualSettings = new SettingsHolder(GetVisualSettings());
                visualSettings.Remove(nameof(Level2LevelsCount));
                settings.AddRange(visualSettings.Values.ToArray());
                return settings;
            }
            // Each item is looked up by name and matching type. A missing item, or one of another
            // type, leaves the current value as it is. Flags collect with |=, so several user
            // edits lead to a single event of each kind at the end.
            set
            {
                var powerTradesCalculationSettingsChanged = false;
                var marketDepthSettingsChanged = false;
                var marketDepthVisualSettingsChanged = false;

                if (value.GetItemByName(nameof(MinTradeVolume)) is SettingItemDouble minTradeVolumeSetting)
                {
                    MinTradeVolume = (double)minTradeVolumeSetting.Value;
                    // Only changes made by the user set the flag. For example, if MinTradeVolume
                    // arrives as loaded data and MaxTradeVolume as a user edit, both values are
                    // stored and the flag ends up true.
                    powerTradesCalculationSettingsChanged |= minTradeVolumeSetting.ValueChangingReason ==
                                                            SettingItemValueChangingReason.UserChange;
                }

                if (value.GetItemByName(nameof(MaxTradeVolume)) is SettingItemDouble maxTradeVolumeSetting)
                {
                    MaxTradeVolume = (double)maxTradeVolumeSetting.Value;
                    powerTradesCalculationSettingsChanged |= maxTradeVolumeSetting.ValueChangingReason ==
                                                            SettingItemValueChangingReason.UserChange;
                }

                if (value.GetItemByName(nameof(TotalVolume)) is SettingItemDouble totalVolumeSetting)
                {
                    // A user edit goes through the property and raises the calculation event at
                    // once, apart from the combined event at the end. Any other reason writes the
                    // field and stays silent.
                    if (totalVolumeSetting.ValueChangingReason == SettingItemValueChangingReason.UserChange)
                        TotalVolume = (double)totalVolumeSetting.Value;
                    else
                        _totalVolume = (double)totalVolumeSetting.Value;
                }

                // Uses the same split as TotalVolume: a user edit raises the calculation event at
                // once, any other reason writes the field silently.
                if (value.GetItemByName(nameof(TimeInterval)) is SettingItemDouble timeIntervalSetting)
                {
                    if (timeIntervalSetting.ValueChangingReason == SettingItemValueChangingReason.UserChange)
                        TimeInterval = (double)timeIntervalSetting.Value;
                    else
                        _timeInterval = (double)timeIntervalSetting.Value;
                }

                // Zone heights are cast to int from the integer item. Only a user edit marks the
                // calculation as changed.
                if (value.GetItemByName(nameof(MaxZoneHeight)) is SettingItemInteger maxZoneHeightSetting)
                {
                    MaxZoneHeight = (int)maxZoneHeightSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        maxZoneHeightSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                }

                if (value.GetItemByName(nameof(MinZoneHeight)) is SettingItemInteger minZoneHeightSetting)
                {
                    MinZoneHeight = (int)minZoneHeightSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        minZoneHeightSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                }
                if (value.GetItemByName(nameof(DeltaFilter)) is SettingItemDouble deltaFilterSetting)
                {
                    DeltaFilter = (double)deltaFilterSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        deltaFilterSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                }
                if (value.GetItemByName(nameof(BasisVolumeInterval)) is SettingItemDouble basisIntervalSetting)
                {
                    BasisVolumeInterval = (double)basisIntervalSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        basisIntervalSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                }
                if (value.GetItemByName(nameof(BasisRatioFilter)) is SettingItemDouble basisFilterSetting)
                {
                    BasisRatioFilter = (double)basisFilterSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        basisFilterSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                }
                // The market-depth flag is set whenever this item is present, whatever the reason
                // for the change. The calculation flag still needs a user edit.
                if (value.GetItemByName(nameof(Level2LevelsCount)) is SettingItemInteger level2SizeSetting)
                {
                    Level2LevelsCount = (int)level2SizeSetting.Value;
                    powerTradesCalculationSettingsChanged |=
                        level2SizeSetting.ValueChangingReason ==
                        SettingItemValueChangingReason.UserChange;
                    marketDepthSettingsChanged = true;
                }

                // Each coloring mode gets the whole list, whichever mode is active, so values for
                // inactive modes are kept while switching.
                _defaultColoringMode.Settings = value;
                _deltaColoringMode.Settings = value;
                _volumeColoringMode.Settings = value;

                // The pair item is named after BidColor. Color1 is bid and Color2 is ask, the same
                // order GetVisualSettings uses to build it.
                if (value.GetItemByName(nameof(BidColor)) is SettingItemPairColor seriesPairColoringSetting)
                {
                    var pairColor = (PairColor)seriesPairColoringSetting.Value;
                    BidColor = pairColor.Color1;
                    AskColor = pairColor.Color2;
                    marketDepthVisualSettingsChanged = true;
                }

                // The selected SelectItem stores the enum as an int, which is cast back here.
                // Assigning through the property fires OnViewModeChanged only on a real change.
                if (value.GetItemByName(nameof(ViewMode)) is SettingItemSelectorLocalized viewMode)
                    ViewMode = (PowerTradesViewMode)((SelectItem)viewMode.Value).Value;

                // Applied after the modes have received their settings, so the newly active mode
                // already holds its values.
                if (value.GetItemByName(nameof(ColoringMode)) is SettingItemSelectorLocalized coloringModeSetting)
                    ColoringMode = (PowerTradesColoringMode)((SelectItem)coloringModeSetting.Value).Value;


                // Goes through the chart command every time this item is present, even when the
                // value has not changed.
                if (value.GetItemByName(nameof(PowerTradesEnabled)) is SettingItemBooleanSwitcher ptEnabledSetting)
                    PowerTradesEnabled = (bool)ptEnabledSetting.Value;


                // Events fire only after every value has been assigned, so handlers see the
                // complete new state.
                if (powerTradesCalculationSettingsChanged)
                    CallPTCalculationChangedEvent();

                if (marketDepthSettingsChanged)
                    OnMarketDepthSettingsChanged?.Invoke();

                if (marketDepthVisualSettingsChanged)
                    OnMarketDepthVisualSettingsChanged?.Invoke();

            }
        }

        /// <summary>
        /// Builds the calculation items in display order. Three separator groups are sorted by 10,
        /// 20 and 25, with the coloring items in the last. Every label is localized with
        /// PowerTradesEnabled as its context.
        /// </summary>
        public IList<SettingItem> GetPowerTradesSettings()
        {
            var powerTradesSettings = new List<SettingItem>
            {
                new SettingItemBooleanSwitcher(nameof(PowerTradesEnabled), PowerTradesEnabled)
                {
                    Text = loc._("Visible", null, nameof(PowerTradesEnabled)) + " " +
                           loc._(ChartPowerTradesRenderer.RENDERER_NAME, null, nameof(PowerTradesEnabled))
                }
            };

            var separatorBase = new SettingItemSeparatorGroup("Global", 10);
            var separatorGroupOfShares = new SettingItemSeparatorGroup("Group of Shares", 20);
            var separatorFiltering = new SettingItemSeparatorGroup("Filtering Features", 25);


            var minVolumeSetting = new SettingItemDouble(nameof(MinTradeVolume), MinTradeVolume)
            {
                Text = loc._("Minimal Order Volume", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            };


            // The minimum and maximum volume items are created here but added to the list after
            // the interval items, which fixes their position in the list.
            AdjustSettingItemVolumeSensitivity(this.Chart.Instrument, minVolumeSetting);
            var maxVolumeSetting = new SettingItemDouble(nameof(MaxTradeVolume), MaxTradeVolume)
            {
                Text = loc._("Maximum Order Volume", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            };


            AdjustSettingItemVolumeSensitivity(Chart.Instrument, maxVolumeSetting);

            var totalVolumeSetting = new SettingItemDouble(nameof(TotalVolume), TotalVolume)
            {
                Text = loc._("Total Group Volume", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorBase,
            };
            AdjustSettingItemVolumeSensitivity(Chart.Instrument, totalVolumeSetting);
            // Total volume is the first item after the visibility switch in the Global group.
            powerTradesSettings.Add(totalVolumeSetting);

            // The time interval cannot go below 0.1 and changes in steps of 0.1.
            powerTradesSettings.Add(new SettingItemDouble(nameof(TimeInterval), TimeInterval)
            {
                Minimum = 0.1,
                DecimalPlaces = 1,
                Increment = 0.1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Time Interval", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorBase,
            });


            powerTradesSettings.Add(new SettingItemDouble(nameof(BasisVolumeInterval), BasisVolumeInterval)
            {
                Minimum = 0.1,
                Increment = 0.1,
                DecimalPlaces = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Basic Volume for Interval", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorBase
            });

            powerTradesSettings.Add(minVolumeSetting);

            powerTradesSettings.Add(maxVolumeSetting);

            powerTradesSettings.Add(new SettingItemInteger(nameof(MaxZoneHeight), MaxZoneHeight)
            {
                Minimum = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Maximum Zone Height", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            });

            // Minimum zone height may be 0, while maximum zone height must be at least 1.
            powerTradesSettings.Add(new SettingItemInteger(nameof(MinZoneHeight), MinZoneHeight)
            {
                Minimum = 0,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Minimum Zone Height", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            });
            // The shared level-count item is moved into the Group of Shares section for this list.
            var level2Settings = GetLevel2Settings().ToList();
            level2Settings.ForEach(i => i.SeparatorGroup = separatorGroupOfShares);
            powerTradesSettings.AddRange(level2Settings);
            // The delta filter is a whole percentage from 0 to 100. The base ratio filter that
            // follows allows two decimals.
            powerTradesSettings.Add(new SettingItemDouble(nameof(DeltaFilter), DeltaFilter)
            {
                Minimum = 0,
                Maximum = 100,
                DecimalPlaces = 0,
                Increment = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Volume Delta Filter (%)", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            });
            powerTradesSettings.Add(new SettingItemDouble(nameof(BasisRatioFilter), BasisRatioFilter)
            {
                Minimum = 0,
                Maximum = 100,
                DecimalPlaces = 2,
                Increment = 0.01,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Base to Volume Ratio (%)", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorGroupOfShares,
            });

            // The same SelectItem instances go both into the selector's options and into the
            // visibility relations below, so each relation refers to an option the selector
            // offers. The int values are the enum values.
            var defaultColoringItem = new SelectItem(loc._(PowerTradesColoringMode.Default.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesColoringMode.Default);
            var deltaColoringItem = new SelectItem(loc._(PowerTradesColoringMode.ByDelta.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesColoringMode.ByDelta);
            var volumeColoringItem = new SelectItem(loc._(PowerTradesColoringMode.ByFilteredVolume.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesColoringMode.ByFilteredVolume);

            // The initial selection holds the current ColoringMode as an int, which the setter
            // casts back.
            powerTradesSettings.Add(new SettingItemSelectorLocalized(nameof(ColoringMode), new SelectItem(CommonLocalizationKeys.FIELD_MODE, (int)ColoringMode), new List<SelectItem>
            {
                defaultColoringItem,
                deltaColoringItem,
                volumeColoringItem
            })
            {
                Text = loc._("Coloring Mode", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = separatorFiltering,
            });

            // Each mode's items get the filtering group and a relation tied to its own selector
            // option, so a mode's items are shown only while that mode is selected.
            powerTradesSettings.AddRange(GetNestedSettings(_defaultColoringMode.Settings, separatorFiltering, new SettingItemRelationVisibility(nameof(ColoringMode), new object[] { defaultColoringItem })));
            powerTradesSettings.AddRange(GetNestedSettings(_deltaColoringMode.Settings, separatorFiltering, new SettingItemRelationVisibility(nameof(ColoringMode), new object[] { deltaColoringItem })));
            powerTradesSettings.AddRange(GetNestedSettings(_volumeColoringMode.Settings, separatorFiltering, new SettingItemRelationVisibility(nameof(ColoringMode), new object[] { volumeColoringItem })));

            return powerTradesSettings;
        }


        /// <summary>
        /// A lazy iterator: SeparatorGroup and Relation are set on each item as it is enumerated,
        /// which AddRange does at once in the caller.
        /// </summary>
        private static IEnumerable<SettingItem> GetNestedSettings(IList<SettingItem> settings, SettingItemSeparatorGroup separatorGroup, SettingItemRelationVisibility relation)
        {
            foreach (var setting in settings)
            {
                setting.SeparatorGroup = separatorGroup;
                setting.Relation = relation;
                yield return setting;
            }
        }


        /// <summary>
        /// Removes visibility, the level count, every item of each coloring mode, and the selectors
        /// by name, which leaves the volume, interval, zone and filter thresholds.
        /// </summary>
        public IList<SettingItem> GetPowerTradesSettingsForSymbol()
        {
            var settings = new SettingsHolder(GetPowerTradesSettings());

            settings.Remove(nameof(Level2LevelsCount));
            settings.Remove(nameof(PowerTradesEnabled));
            settings.Remove(nameof(ChartPowerTradesRenderer.RENDERER_NAME));

            foreach (var setting in _defaultColoringMode.Settings)
                settings.Remove(setting.Name);

            foreach (var setting in _deltaColoringMode.Settings)
                settings.Remove(setting.Name);

            foreach (var setting in _volumeColoringMode.Settings)
                settings.Remove(setting.Name);


            settings.Remove(nameof(ColoringMode));
            settings.Remove(nameof(ViewMode));

            return settings.Values.ToList();
        }

        /// <summary>
        /// Holds the market-depth depth, view mode and bid/ask colors in an untitled group sorted
        /// at 30. The Settings getter drops its level-count item because the calculation list
        /// already has one.
        /// </summary>
        public IList<SettingItem> GetVisualSettings()
        {
            var settings = new List<SettingItem>();
            var viewGroup = new SettingItemSeparatorGroup(string.Empty, 30);
            settings.AddRange(GetLevel2Settings());
            // The options carry the four view modes as ints. The Settings setter casts the chosen
            // one back to PowerTradesViewMode.
            settings.Add(new SettingItemSelectorLocalized(nameof(ViewMode), new SelectItem(CommonLocalizationKeys.FIELD_MODE, (int)ViewMode), new List<SelectItem>
            {
                new SelectItem(loc._(PowerTradesViewMode.Full.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesViewMode.Full),
                new SelectItem(loc._(PowerTradesViewMode.TableResult.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesViewMode.TableResult),
                new SelectItem(loc._(PowerTradesViewMode.MarketDepth.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesViewMode.MarketDepth),
                new SelectItem(loc._(PowerTradesViewMode.None.GetDescription(), null, nameof(PowerTradesEnabled)), (int)PowerTradesViewMode.None),
            })
            {
                Text = loc._("View Mode", null, nameof(PowerTradesEnabled)),
                SeparatorGroup = viewGroup
            });

            settings.Add(new SettingItemPairColor(nameof(BidColor), new PairColor(BidColor, AskColor, loc._("Bid", null, nameof(PowerTradesEnabled)), loc._("Ask", null, nameof(PowerTradesEnabled))))
            {
                SeparatorGroup = viewGroup,
                Text = loc._("Colors for Buy/Sell", null, nameof(PowerTradesEnabled)),
            });

            return settings;
        }

        /// <summary>
        /// Shared by both lists so the depth item keeps one definition, with a minimum of 1 level.
        /// </summary>
        private IList<SettingItem> GetLevel2Settings()
        {
            var settings = new List<SettingItem>();

            settings.Add(new SettingItemInteger(nameof(Level2LevelsCount), Level2LevelsCount)
            {
                Minimum = 1,
                ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost,
                Text = loc._("Depth of Side", null, nameof(PowerTradesEnabled))
            });

            return settings;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// The order matters here. The coloring modes must exist before ColoringMode picks one, and
        /// ColoringMode must have set ActiveColoringMode before ResetSettingsToDefault calls
        /// ResetSoundToDefault on it.
        /// </summary>
        protected PowerTradesSettingsManager(TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart)
        {
            this.Chart = chart;

            //default view mode
            ViewMode = PowerTradesViewMode.Full;
            _defaultColoringMode = new PowerTradesNoColoring();
            _deltaColoringMode = new PowerTradesDeltaColoring();
            _volumeColoringMode = new PowerTradesFilteredVolumeColoring();
            ColoringMode = PowerTradesColoringMode.Default;

            ResetSettingsToDefault();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The single place where the calculation event is raised, so derived classes can change
        /// the notification by overriding it.
        /// </summary>
        protected virtual void CallPTCalculationChangedEvent()
        {
            OnPowerTradesCalculationSettingsChanged?.Invoke();
        }

        /// <summary>
        /// Replaces the bid/ask colors with the theme's buy and sell colors, overwriting any pair
        /// chosen in settings. It then lets each coloring mode adapt and raises only the
        /// market-depth visual event.
        /// </summary>
        public void OnThemeChanged()
        {
            AskColor = Application.Instance.Themes.SelectedTheme.SellColor;
            BidColor = Application.Instance.Themes.SelectedTheme.BuyColor;

            _defaultColoringMode?.OnThemeChanged();
            _deltaColoringMode?.OnThemeChanged();
            _volumeColoringMode?.OnThemeChanged();

            OnMarketDepthVisualSettingsChanged?.Invoke();
        }
        /// <summary>
        /// Writes defaults directly, with no events. BasisRatioFilter, the colors and both modes
        /// keep their values, and only the active coloring mode has its sound reset.
        /// </summary>
        internal void ResetSettingsToDefault()
        {
            MinTradeVolume = 0;
            MaxTradeVolume = 100000;
            _totalVolume = 100;
            _timeInterval = 5.0;
            BasisVolumeInterval = 300;
            MaxZoneHeight = 100000;
            MinZoneHeight = 0;
            Level2LevelsCount = 10;
            DeltaFilter = 50;

            ActiveColoringMode.ResetSoundToDefault();
        }

        /// <summary>
        /// Stores seven numeric values as child elements named after their properties. The delta
        /// and ratio filters, level count, colors and modes are not written.
        /// </summary>
        public XElement ToXElement()
        {
            var el = new XElement(nameof(PowerTradesSettingsManager));

            el.Add(new XElement(nameof(TotalVolume), TotalVolume));
            el.Add(new XElement(nameof(TimeInterval), TimeInterval));
            el.Add(new XElement(nameof(BasisVolumeInterval), BasisVolumeInterval));
            el.Add(new XElement(nameof(MinTradeVolume), MinTradeVolume));
            el.Add(new XElement(nameof(MaxTradeVolume), MaxTradeVolume));
            el.Add(new XElement(nameof(MinZoneHeight), MinZoneHeight));
            el.Add(new XElement(nameof(MaxZoneHeight), MaxZoneHeight));

            return el;
        }

        /// <summary>
        /// Each child is optional, and a missing one leaves the current value. Values are written
        /// to fields or private setters, so loading raises no events and any recalculation is left
        /// to the caller.
        /// </summary>
        public void FromXElement(XElement element, DeserializationInfo deserializationInfo)
        {
            var totalVolume = element.Element(nameof(TotalVolume));
            if (totalVolume != null)
                _totalVolume = totalVolume.ToDouble();

            var timeInterval = element.Element(nameof(TimeInterval));
            if (timeInterval != null)
                _timeInterval = timeInterval.ToDouble();

            var volumeInterval = element.Element(nameof(BasisVolumeInterval));
            if (volumeInterval != null)
                BasisVolumeInterval = volumeInterval.ToDouble();

            var minTradeVolume = element.Element(nameof(MinTradeVolume));
            if (minTradeVolume != null)
                MinTradeVolume = minTradeVolume.ToDouble();

            var maxTradeVolume = element.Element(nameof(MaxTradeVolume));
            if (maxTradeVolume != null)
                MaxTradeVolume = maxTradeVolume.ToDouble();

            var minZoneHeight = element.Element(nameof(MinZoneHeight));
            if (minZoneHeight != null)
                MinZoneHeight = minZoneHeight.ToInt();

            var maxZoneHeight = element.Element(nameof(MaxZoneHeight));
            if (maxZoneHeight != null)
                MaxZoneHeight = maxZoneHeight.ToInt();
        }

        /// <summary>
        /// Sets every volume input to a minimum of 0 with the same commit behavior. When a symbol
        /// is given, the input steps by its lot step, and the number of decimals is
        /// CoreMath.GetValuePrecision of that step. For example, a lot step of 0.01 gives steps of
        /// 0.01, with the displayed precision matching that step.
        /// </summary>
        private static void AdjustSettingItemVolumeSensitivity(Symbol symbol, SettingItemDouble settingItem)
        {
            if (settingItem == null)
                return;

            settingItem.ValueChangingBehavior = SettingItemValueChangingBehavior.OnKeyPressingAndOnFocusLost;
            settingItem.Minimum = 0;

            // Without a symbol the item keeps its default increment and decimals, but still gets
            // the minimum and commit behavior set above.
            if (symbol == null)
                return;

            settingItem.Increment = symbol.LotStep;
            settingItem.DecimalPlaces = CoreMath.GetValuePrecision((decimal)symbol.LotStep);
        }


        #endregion
    }
}
