/*
 * Holds the imbalance cluster plugin's display options and turns them into the platform's settings
 * items and back. The Settings getter builds the list of items from the current fields, and the
 * setter reads a returned list by item name and writes the values back into those fields.
 * Imbalance levels are kept twice: once in input order, and once copied and sorted by value with a
 * parallel list of translucent buy/sell brushes. ResetSettings, which the constructor calls,
 * restores the defaults and then takes its colours from the selected theme. SettingsChanged is
 * raised only for changes that alter imbalance zones or levels.
 */
namespace ImbalancesClusterChart
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using ImbalancesClusterChart.Common;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Utils;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Renderers.Chart;

    /// <summary>
    /// Contains all settings and data model logic for the plugin
    /// </summary>
    internal class ImbalancesClusterChartSettings : IThemeChanged, ICustomizable, IDisposable
    {
        private const string ImbalanceLevelPrefix = "ImbalanceLevel_";

        private SettingItemSeparatorGroup imbalanceLevelsSeparatorGroup;

        private SettingItemSeparatorGroup imbalanceAdditionalSeparatorGroup;

        private SettingItemSeparatorGroup imbalanceDeltaDivergenceSeparatorGroup;

        private SettingItemRelationVisibility relationVisibility;

        private SettingItemRelationVisibility zonesCountRelationVisibility;

        private Font imbalanceFont;

        private Symbol currentSymbol;

        private bool showZeroLevel;

        private MultiModeBrush zeroTextStyle;

        private MultiModeBrush zeroBackStyle;

        private bool showUnfinishedLevel;

        private MultiModeBrush unfinishedTextStyle;

        private MultiModeBrush unfinishedBackStyle;

        private bool showClusterVolume;

        private bool showClusterDelta;

        private bool showDeltaChange;

        private SolidBrush buyDeltaBrush;

        private SolidBrush sellDeltaBrush;

        private bool showImbalanceZones;

        private IntersectionType intersectionType;

        private int imbalanceZonesCount;

        private bool skipZeroValues;

        private double filteredValue;

        private bool showDeltaDivergence;

        private SolidBrush upArrowBrush;

        private SolidBrush downArrowBrush;

        private DeltaDivergenceFilter deltaDivergenceFilter;

        private int highLowDeltaDivergenceBarsCount;

        /// <summary>
        /// Order matters here: index i of this list matches the setting item named with index i in
        /// the Settings getter, and the setter uses that index to find the level to update.
        /// </summary>
        private List<ClusterCustomColoringLevel> imbalanceLevels;

        /// <summary>
        /// A separate list holding the same levels, sorted by descending Value. Sorting it never
        /// reorders ImbalanceLevels.
        /// </summary>
        private List<ClusterCustomColoringLevel> sortedImbalanceLevels;

        /// <summary>
        /// Parallel to SortedImbalanceLevels: the pair at index i is built from the level at index
        /// i. Any change to the sorted order must rebuild this list too.
        /// </summary>
        private List<ImbalanceBrushPair> sortedImbalanceLevelBrushes;

        private bool showHighLowRatio;

        /// <summary>
        /// Settings separator for levels
        /// </summary>
        public SettingItemSeparatorGroup ImbalanceLevelsSeparatorGroup
        {
            get => imbalanceLevelsSeparatorGroup;
            internal set => imbalanceLevelsSeparatorGroup = value;
        }

        /// <summary>
        /// Settings separator for additional config
        /// </summary>
        public SettingItemSeparatorGroup ImbalanceAdditionalSeparatorGroup { get => imbalanceAdditionalSeparatorGroup; internal set => imbalanceAdditionalSeparatorGroup = value; }

        /// <summary>
        /// Settings separator for delta divergences
        /// </summary>
        public SettingItemSeparatorGroup ImbalanceDeltaDivergenceSeparatorGroup { get => imbalanceDeltaDivergenceSeparatorGroup; internal set => imbalanceDeltaDivergenceSeparatorGroup = value; }

        /// <summary>
        /// Controls if plugin allowed to be shown on chart based on current scale
        /// </summary>
        public SettingItemRelationVisibility Relation { get => relationVisibility; internal set => relationVisibility = value; }

        /// <summary>
        /// Controls if all imbalance zones plugin allowed to be shown on chart based on current scale
        /// </summary>
        public SettingItemRelationVisibility ZonesCountRelation { get => zonesCountRelationVisibility; internal set => zonesCountRelationVisibility = value; }

        /// <summary>
        /// Only settable from inside the assembly. Neither the constructor nor ResetSettings
        /// assigns it, so it stays null until something outside this class sets it.
        /// </summary>
        public Font ImbalanceFont { get => imbalanceFont; internal set => imbalanceFont = value; }

        /// <summary>
        /// Chart symbol instrument, used to calculate step value
        /// </summary>
        public Symbol CurrentSymbol { get => currentSymbol; internal set => currentSymbol = value; }

        /// <summary>
        /// Should I draw zero imbalances
        /// </summary>
        public bool ShowZeroLevel { get => showZeroLevel; private set => showZeroLevel = value; }

        /// <summary>
        /// Brush for zero level text
        /// </summary>
        public MultiModeBrush ZeroTextStyle { get => zeroTextStyle; private set => zeroTextStyle = value; }

        /// <summary>
        /// Brush for zero level background
        /// </summary>
        public MultiModeBrush ZeroBackStyle { get => zeroBackStyle; private set => zeroBackStyle = value; }

        /// <summary>
        /// Should I draw unfinished level
        /// </summary>
        public bool ShowUnfinishedLevel { get => showUnfinishedLevel; private set => showUnfinishedLevel = value; }

        /// <summary>
        /// Brush for unfinished level text
        /// </summary>
        public MultiModeBrush UnfinishedTextStyle { get => unfinishedTextStyle; private set => unfinishedTextStyle = value; }

        /// <summary>
        /// Brush for unfinished level background
        /// </summary>
        public MultiModeBrush UnfinishedBackStyle { get => unfinishedBackStyle; private set => unfinishedBackStyle = value; }

        /// <summary>
        /// Should I draw cluster volume value
        /// </summary>
        public bool ShowClusterVolume { get => showClusterVolume; private set => showClusterVolume = value; }

        /// <summary>
        /// Should I draw cluster delta value
        /// </summary>
        public bool ShowClusterDelta { get => showClusterDelta; private set => showClusterDelta = value; }

        /// <summary>
        /// Should I draw delta changes event
        /// </summary>
        public bool ShowDeltaChange { get => showDeltaChange; internal set => showDeltaChange = value; }

        /// <summary>
        /// Brush for positive delta change event
        /// </summary>
        public SolidBrush BuyDeltaBrush { get => buyDeltaBrush; private set => buyDeltaBrush = value; }

        /// <summary>
        /// Brush for negative delta change event
        /// </summary>
        public SolidBrush SellDeltaBrush { get => sellDeltaBrush; private set => sellDeltaBrush = value; }

        /// <summary>
        /// Should I draw imbalance zones
        /// </summary>
        public bool ShowImbalanceZones { get => showImbalanceZones; private set => showImbalanceZones = value; }

        /// <summary>
        /// The type of zone intersection circle or rectangle
        /// </summary>
        public IntersectionType IntersectionType { get => intersectionType; private set => intersectionType = value; }

        /// <summary>
        /// Number of imbalance zones to draw
        /// </summary>
        public int ImbalanceZonesCount { get => imbalanceZonesCount; private set => imbalanceZonesCount = value; }

        /// <summary>
        /// Skip 0 values and do not calculate imbalance zones
        /// </summary>
        public bool SkipZeroValues { get => skipZeroValues; private set => skipZeroValues = value; }

        /// <summary>
        /// Minimal imbalance zone rectangle price height
        /// </summary>
        public double FilteredValue { get => filteredValue; private set => filteredValue = value; }

        /// <summary>
        /// Should I draw delta divergence marks
        /// </summary>
        public bool ShowDeltaDivergence { get => showDeltaDivergence; set => showDeltaDivergence = value; }

        /// <summary>
        /// Up arrow color brush
        /// </summary>
        public SolidBrush UpArrowBrush { get => upArrowBrush; set => upArrowBrush = value; }

        /// <summary>
        /// Down arrow color brush
        /// </summary>
        public SolidBrush DownArrowBrush { get => downArrowBrush; set => downArrowBrush = value; }

        /// <summary>
        /// Controls if any filtering is used for delta divergence marks
        /// </summary>
        public DeltaDivergenceFilter DeltaDivergenceFilter { get => deltaDivergenceFilter; set => deltaDivergenceFilter = value; }

        /// <summary>
        /// If <see cref="DeltaDivergenceFilter"/> is set to <see cref="ImbalancesClusterChart.Common.DeltaDivergenceFilter.HighLowRatioOnly"/>, we consider this number of previous bars to check for maximum and minimum ratios
        /// </summary>
        public int HighLowDeltaDivergenceBarsCount { get => highLowDeltaDivergenceBarsCount; set => highLowDeltaDivergenceBarsCount = value; }

        /// <summary>
        /// Holds collections of custom imbalance levels
        /// </summary>
        public List<ClusterCustomColoringLevel> ImbalanceLevels { get => imbalanceLevels; private set => imbalanceLevels = value; }

        /// <summary>
        /// Holds collections of custom imbalance levels sorted in descending order
        /// </summary>
        public List<ClusterCustomColoringLevel> SortedImbalanceLevels { get => sortedImbalanceLevels; private set => sortedImbalanceLevels = value; }

        /// <summary>
        /// Holds collections of custom imbalance brushes sorted in descending order
        /// </summary>
        public List<ImbalanceBrushPair> SortedImbalanceLevelBrushes { get => sortedImbalanceLevelBrushes; private set => sortedImbalanceLevelBrushes = value; }

        /// <summary>
        /// Should I draw high/low ratio
        /// </summary>
        public bool ShowHighLowRatio { get => showHighLowRatio; private set => showHighLowRatio = value; }

        /// <summary>
        /// On settings changed event
        /// </summary>
        public event Action SettingsChanged;

        /// <summary>
        /// Multi mode brush 
        /// </summary>
        internal MultiModeBrush LevelMultiBrush { get; set; }

        /// <summary>
        /// Contains all settings and data model logic for the plugin class
        /// </summary>
        public ImbalancesClusterChartSettings()
        {
            // The lists and brushes must exist before ResetSettings runs. It clears and fills
            // ImbalanceLevels, and OnThemeChanged sets the Color of every brush created here.
            ImbalanceLevels = new List<ClusterCustomColoringLevel>();
            SortedImbalanceLevels = new List<ClusterCustomColoringLevel>();
            SortedImbalanceLevelBrushes = new List<ImbalanceBrushPair>();
            // Brushes start with Color.Empty as a placeholder. The ResetSettings call at the end
            // gives them real colours from the theme through OnThemeChanged.
            ZeroTextStyle = new MultiModeBrush(Color.Empty, 2);
            ZeroBackStyle = new MultiModeBrush(Color.Empty, 2);
            UnfinishedTextStyle = new MultiModeBrush(Color.Empty, 2);
            UnfinishedBackStyle = new MultiModeBrush(Color.Empty, 2);
            BuyDeltaBrush = new SolidBrush(Color.Empty);
            SellDeltaBrush = new SolidBrush(Color.Empty);
            UpArrowBrush = new SolidBrush(Color.Empty);
            DownArrowBrush = new SolidBrush(Color.Empty);
            LevelMultiBrush = new MultiModeBrush(Color.Empty, 2);
            // Sets every default in one place, so the constructor and a later user reset leave the
            // object in the same state.
            ResetSettings();
        }

        /// <summary>
        /// Reset to default settings
        /// </summary>
        public void ResetSettings()
        {
            ShowZeroLevel = false;
            ShowUnfinishedLevel = true;
            ShowClusterVolume = true;
            ShowClusterDelta = true;
            ShowImbalanceZones = true;
            ShowHighLowRatio = true;
            ShowDeltaChange = true;
            SkipZeroValues = false;
            ShowDeltaDivergence = true;
            DeltaDivergenceFilter = DeltaDivergenceFilter.AbsoluteValue;
            HighLowDeltaDivergenceBarsCount = 3;
            IntersectionType = IntersectionType.Rectangle;
            FilteredValue = 0;
            ImbalanceZonesCount = 3;
            // Rebuilds the defaults as three levels with values 3, 6 and 9. Only the first is
            // checked, and all use the theme's sell and buy colours.
            ImbalanceLevels.Clear();
            ImbalanceLevels.Add(CreateClusterCustomColoringLevel(true, 3));
            ImbalanceLevels.Add(CreateClusterCustomColoringLevel(false, 6));
            ImbalanceLevels.Add(CreateClusterCustomColoringLevel(false, 9));
            // A new list copy, so the sort in InitializeLevelBrushes reorders only the copy.
            // ImbalanceLevels keeps the order its setting names rely on.
            SortedImbalanceLevels = new List<ClusterCustomColoringLevel>(ImbalanceLevels);
            // Sorts the copy and builds the matching brush pairs. With the defaults the sorted
            // order is 9, 6, 3.
            InitializeLevelBrushes();
            // Applies the selected theme's colours to the zero, unfinished, delta and arrow
            // brushes. Level colours were already taken from the theme when the levels were
            // created.
            OnThemeChanged();
        }

        /// <summary>
        /// Sorts SortedImbalanceLevels in place by descending Value and then builds one brush pair
        /// per level at the same index. The buy brush takes RightColor's RGB and the sell brush
        /// takes LeftColor's RGB, both with alpha 50 of 255 so they are mostly transparent.
        /// </summary>
        private void InitializeLevelBrushes()
        {
            // Comparing b to a gives descending order. For example, levels 3, 9 and 6 become 9, 6,
            // 3. Equal values keep no guaranteed order, because List.Sort is not stable.
            SortedImbalanceLevels.Sort((a, b) => b.Value.CompareTo(a.Value));
            var list = new List<ImbalanceBrushPair>();
            for (int i = 0; i < SortedImbalanceLevels.Count; i++)
            {
                var level = SortedImbalanceLevels[i];
                list.Add(new ImbalanceBrushPair { BuyBrush = new SolidBrush(Color.FromArgb(50, level.RightColor.R, level.RightColor.G, level.RightColor.B)), SellBrush = new SolidBrush(Color.FromArgb(50, level.LeftColor.R, level.LeftColor.G, level.LeftColor.B)) });
            }
            // Replaces the whole list instead of editing the old one, so the count always matches
            // SortedImbalanceLevels after this call.
            SortedImbalanceLevelBrushes = list;
        }

        /// <summary>
        /// Rebuilds the brush pairs from the current sorted order without sorting again, so it
        /// relies on SortedImbalanceLevels already being in order.
        /// </summary>
        private void ResetBrushes()
        {
            var list = new List<ImbalanceBrushPair>();
            for (int i = 0; i < SortedImbalanceLevels.Count; i++)
            {
                var item = SortedImbalanceLevels[i];
                list.Add(CreateWrapper(item));
            }
            SortedImbalanceLevelBrushes = list;
        }

        /// <summary>
        /// Builds one pair with the same conversion as InitializeLevelBrushes: RightColor becomes
        /// the buy brush and LeftColor the sell brush, each at alpha 50. The setter uses it to swap
        /// in a single recoloured pair.
        /// </summary>
        private ImbalanceBrushPair CreateWrapper(ClusterCustomColoringLevel level)
        {
            return new ImbalanceBrushPair { BuyBrush = new SolidBrush(Color.FromArgb(50, level.RightColor.R, level.RightColor.G, level.RightColor.B)), SellBrush = new SolidBrush(Color.FromArgb(50, level.LeftColor.R, level.LeftColor.G, level.LeftColor.B)) };
        }

        /// <summary>
        /// Null colour arguments fall back to the selected theme's SellColor for the left side and
        /// BuyColor for the right. The theme is read when this is called, so a later theme change
        /// does not recolour levels that already exist.
        /// </summary>
        private ClusterCustomColoringLevel CreateClusterCustomColoringLevel(bool isChecked, double value, Color? leftColor = default, Color? rightColor = default)
        {
            return new ClusterCustomColoringLevel { IsChecked = isChecked, Value = value, LeftColor = leftColor ?? Application.Instance.Themes.SelectedTheme.SellColor, RightColor = rightColor ?? Application.Instance.Themes.SelectedTheme.BuyColor, LeftColorLabel = loc.key(g.pe.쒁쒱()), RightColorLabel = loc.key(g.pe.쒁쒆()) };
        }

        /// <summary>
        /// Plugin settings collection
        /// </summary>
        public IList<SettingItem> Settings
        {
            get
            {
                // The getter builds a fresh list from the current field values on every read.
                // Changes to the returned items reach this object only through the setter.
                var list = new List<SettingItem>();
                // Increment for the filtered-value item. It is 1 when no symbol is set. Otherwise
                // it is the symbol's lot step or notional value step, depending on whether the
                // chart shows quantity in lots.
                var step = 1.0d;

                if (CurrentSymbol is not null)
                {
                    step = TradingPlatform.PresentationLayer.Renderers.Chart.Chart.DisplayQuantityInLots ? (double)CurrentSymbol.LotStep : (double)CurrentSymbol.NotionalValueStep;
                }

                // Pre-incremented at each item, so the first item gets sort index 10, the second
                // 20, and so on. The order of the Add calls therefore sets the display order.
                var sortIndex = 0;

                list.Add(new SettingItemLabel(g.pe.쒉쒸(), null, sortIndex += 10) { Text = loc._(g.pe.쒉쒋(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation });

                // One level item per imbalance level, with the list index appended to its name.
                // The setter parses that index back out to find the matching entry in
                // ImbalanceLevels.
                for (int i = 0; i < ImbalanceLevels.Count; i++)
                {
                    list.Add(new SettingItemClusterColoringLevel($"{g.pe.쒉쒱()}{i}", ImbalanceLevels[i], sortIndex += 10) { SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation, NumericPrecision = 1, Minimum = 0.1m, Increment = 0.1m, ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation });
                }

                list.Add(new SettingItemBoolean(g.pe.쓠쒕(), ShowImbalanceZones, sortIndex += 10) { Text = loc._(g.pe.쒉쓩(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation });

                // The selected item carries the enum as an int. The choices map 0 to Rectangle and
                // 1 to Circle, which matches the cast back to IntersectionType in the setter.
                list.Add(new SettingItemSelectorLocalized(g.pe.쒉쒅(), new SelectItem(g.pe.쒥(), (int)IntersectionType), new List<SelectItem>
                {
                    new SelectItem(IntersectionType.Rectangle.GetDescription(), 0),
                    new SelectItem(IntersectionType.Circle.GetDescription(), 1)
                }, sortIndex += 10)
                { Text = loc._(g.pe.쒉쓭(), null, g.pe.쒉쒆()), ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation, SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation });

                // Uses ZonesCountRelation instead of Relation, so the zone count can be hidden on
                // its own while the other level items stay visible.
                list.Add(new SettingItemInteger(g.pe.쒉쒖(), ImbalanceZonesCount, sortIndex += 10) { Text = loc._(g.pe.쒉쓶(), null, g.pe.쒉쒆()), Increment = 1, Minimum = 1, SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = ZonesCountRelation, ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation });

                // The increment and decimal places follow the symbol step worked out above. For
                // example, a step of 0.01 makes each click change the minimum zone height by 0.01.
                // Minimum is 0, which is the default FilteredValue.
                list.Add(new SettingItemDouble(g.pe.쓢쓅(), FilteredValue, sortIndex += 10) { Text = loc._(g.pe.쒉쓂(), null, g.pe.쒉쒆()), Increment = step, DecimalPlaces = CoreMath.GetValuePrecision((decimal)step), Minimum = 0, SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation, ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation });

                list.Add(new SettingItemBoolean(g.pe.쒉쒽(), SkipZeroValues, sortIndex += 10) { Text = loc._(g.pe.쒉쓨(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceLevelsSeparatorGroup, Relation = Relation, ValueChangingBehavior = SettingItemValueChangingBehavior.WithConfirmation });

                // A checkbox-and-two-colours item: Checked maps to ShowZeroLevel, the first colour
                // to the text brush and the second to the background brush. The setter reads
                // Color1 and Color2 back in the same order.
                list.Add(new SettingItemPairColor(g.pe.쒉쒎(), new PairColor(ZeroTextStyle.Color, ZeroBackStyle.Color, loc._(g.pe.쒲(), null, g.pe.쒉쒆()), loc._(g.pe.쒟(), null, g.pe.쒉쒆())), sortIndex += 10)
                { WithCheckBox = true, Text = loc._(g.pe.쒉쓔(), null, g.pe.쒉쒆()), Checked = ShowZeroLevel, SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemPairColor(g.pe.쒉쓓(), new PairColor(UnfinishedTextStyle.Color, UnfinishedBackStyle.Color, loc._(g.pe.쒲(), null, g.pe.쒉쒆()), loc._(g.pe.쒟(), null, g.pe.쒉쒆())), sortIndex += 10) { WithCheckBox = true, Text = loc._(g.pe.쒉쓫(), null, g.pe.쒉쒆()), Checked = ShowUnfinishedLevel, SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemBoolean(g.pe.쒉쑼(), ShowClusterVolume, sortIndex += 10) { Text = loc._(g.pe.쒉쒬(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemBoolean(g.pe.쒉쒨(), ShowClusterDelta, sortIndex += 10) { Text = loc._(g.pe.쒉쓱(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemBoolean(g.pe.쒉쓃(), ShowHighLowRatio, sortIndex += 10) { Text = loc._(g.pe.쒉쒡(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemBoolean(g.pe.쒉쒪(), ShowDeltaChange, sortIndex += 10) { Text = loc._(g.pe.쒉쓟(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceAdditionalSeparatorGroup, Relation = Relation });

                // Tied to the setting whose name equals the divergence switcher's name, with value
                // true. The arrow colour and filter items below use it, while the switcher itself
                // uses Relation.
                var relation = new SettingItemRelationVisibility(g.pe.쒉쒣(), true);

                list.Add(new SettingItemBooleanSwitcher(g.pe.쒉쒣(), ShowDeltaDivergence, sortIndex += 10) { Text = loc._(g.pe.쒉쓆(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceDeltaDivergenceSeparatorGroup, Relation = Relation });

                list.Add(new SettingItemPairColor(g.pe.쒉쓲(), new PairColor(UpArrowBrush.Color, DownArrowBrush.Color, loc._(g.pe.쒤쒂(), null, g.pe.쒉쒆()), loc._(g.pe.쒤쒩(), null, g.pe.쒉쒆())), sortIndex += 10) { Text = loc._(g.pe.쒉쓥(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceDeltaDivergenceSeparatorGroup, Relation = relation });

                // Values 0 and 1 match the AbsoluteValue and HighLowRatioOnly choices. The setter
                // casts the selected int straight back to DeltaDivergenceFilter.
                list.Add(new SettingItemSelectorLocalized(g.pe.쒉쒺(), new SelectItem(g.pe.쒥(), (int)DeltaDivergenceFilter), new List<SelectItem>
                {
                    new SelectItem(loc._(DeltaDivergenceFilter.AbsoluteValue.GetDescription(), null, g.pe.쒉쒆()), 0),
                    new SelectItem(loc._(DeltaDivergenceFilter.HighLowRatioOnly.GetDescription(), null, g.pe.쒉쒆()), 1),
                }, sortIndex += 10)
                { Text = loc._(g.pe.쒉쒧(), null, g.pe.쒉쒆()), SeparatorGroup = ImbalanceDeltaDivergenceSeparatorGroup, Relation = relation });

                // Its visibility depends on the filter selector above having HighLowRatioOnly,
                // value 1, selected. The bar count is shown only with that filter.
                list.Add(new SettingItemInteger(g.pe.쒉쓚(), HighLowDeltaDivergenceBarsCount, sortIndex += 10)
                {
                    Text = loc._(g.pe.쒉쓣(), null, g.pe.쒉쒆()),
                    SeparatorGroup = ImbalanceDeltaDivergenceSeparatorGroup,
                    Minimum = 1,
                    Increment = 1,
                    Relation = new SettingItemRelationVisibility(g.pe.쒉쒺(), new SelectItem(loc._(DeltaDivergenceFilter.HighLowRatioOnly.GetDescription(), null, g.pe.쒉쒆()), 1))
                });

                return list;
            }
            set
            {
                // Items are looked up by the names the getter gave them. A name that is missing,
                // or an item of an unexpected type, leaves that field as it was.
                var dict = new SettingsHolder(value);
                // Set only by the filtered value, skip-zero, intersection type and zone count. The
                // plain display toggles and colours above update their fields without raising
                // SettingsChanged.
                var onSettingsChanged = false;

                // The zero-level item gives the show flag from its checkbox plus text and
                // background colours, in the same order the getter used.
                if (dict.TryGetValue(g.pe.쒉쒎(), out var rawValue))
                {
                    if (rawValue is SettingItemPairColor settingSpecificItem)
                    {
                        ShowZeroLevel = settingSpecificItem.Checked;
                        var newValue = (PairColor)settingSpecificItem.Value;
                        ZeroTextStyle.Color = newValue.Color1;
                        ZeroBackStyle.Color = newValue.Color2;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쓓(), out rawValue))
                {
                    if (rawValue is SettingItemPairColor settingSpecificItem)
                    {
                        ShowUnfinishedLevel = settingSpecificItem.Checked;
                        var newValue = (PairColor)settingSpecificItem.Value;
                        UnfinishedTextStyle.Color = newValue.Color1;
                        UnfinishedBackStyle.Color = newValue.Color2;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쑼(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        ShowClusterVolume = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쒨(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        ShowClusterDelta = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쓃(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        ShowHighLowRatio = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쒪(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        ShowDeltaChange = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쒣(), out rawValue))
                {
                    if (rawValue is SettingItemBooleanSwitcher settingSpecificItem)
                    {
                        ShowDeltaDivergence = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쓲(), out rawValue))
                {
                    if (rawValue is SettingItemPairColor settingSpecificItem)
                    {
                        var newValue = (PairColor)settingSpecificItem.Value;
                        UpArrowBrush.Color = newValue.Color1;
                        DownArrowBrush.Color = newValue.Color2;
                    }
                }

                // The selector's Value is a SelectItem whose Value is the enum as an int. A null
                // rawValue or a non-SelectItem value skips the update.
                if (dict.TryGetValue(g.pe.쒉쒺(), out rawValue))
                {
                    if ((rawValue?.Value as SelectItem) is SelectItem settingSpecificItem)
                    {
                        DeltaDivergenceFilter = (DeltaDivergenceFilter)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쓚(), out rawValue))
                {
                    if (rawValue is SettingItemInteger settingSpecificItem)
                    {
                        HighLowDeltaDivergenceBarsCount = (int)settingSpecificItem.Value;
                    }
                }

                // This is the first check that can set the flag, so plain assignment is enough.
                // Any change of the minimum zone height raises SettingsChanged, whatever caused
                // it.
                if (dict.TryGetValue(g.pe.쓢쓅(), out rawValue))
                {
                    if (rawValue is SettingItemDouble settingSpecificItem)
                    {
                        var settingValue = (double)settingSpecificItem.Value;
                        onSettingsChanged = settingValue != FilteredValue;
                        FilteredValue = settingValue;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쒽(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        var settingValue = (bool)settingSpecificItem.Value;
                        // A change sets the flag only when the user made it. A change from any
                        // other reason updates SkipZeroValues without raising the event.
                        if (settingValue != SkipZeroValues)
                        {
                            SkipZeroValues = settingValue;
                            if (!onSettingsChanged)
                            {
                                onSettingsChanged = rawValue.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                            }
                        }
                    }
                }

                // Same rule as skip-zero: only a user-made change of the zone shape raises the
                // event. Value 0 is Rectangle and 1 is Circle, as built in the getter.
                if (dict.TryGetValue(g.pe.쒉쒅(), out rawValue))
                {
                    if ((rawValue?.Value as SelectItem) is SelectItem syncModeSelectItem)
                    {
                        var newValue = (IntersectionType)syncModeSelectItem.Value;
                        if (newValue != IntersectionType)
                        {
                            IntersectionType = newValue;

                            if (!onSettingsChanged)
                            {
                                onSettingsChanged = rawValue.ValueChangingReason == SettingItemValueChangingReason.UserInteraction;
                            }
                        }
                    }
                }

                if (dict.TryGetValue(g.pe.쓠쒕(), out rawValue))
                {
                    if (rawValue is SettingItemBoolean settingSpecificItem)
                    {
                        ShowImbalanceZones = (bool)settingSpecificItem.Value;
                    }
                }

                if (dict.TryGetValue(g.pe.쒉쒖(), out rawValue))
                {
                    if (rawValue is SettingItemInteger settingSpecificItem)
                    {
                        var newValue = (int)settingSpecificItem.Value;
                        // OR-ed in so an earlier change is not lost. Any change of the zone count
                        // raises the event, for example going from 3 to 5.
                        onSettingsChanged |= newValue != ImbalanceZonesCount;
                        ImbalanceZonesCount = newValue;
                    }
                }

                // Becomes true when any level's checked state or value changes. Those two fields
                // decide the sorted order, so a full rebuild is needed then. A change in colour
                // alone does not set it.
                var onLevelUpdated = false;

                // Walks the raw list instead of the name lookup, because level items have one name
                // per index. An index at or beyond ImbalanceLevels.Count is ignored.
                foreach (var item in value)
                {
                    // Keeps items whose name contains the level prefix used in the getter, and
                    // only if the name with that prefix replaced parses as an int. That int is
                    // used as the index into ImbalanceLevels.
                    if (item.Name.Contains(g.pe.쒉쒱()) && int.TryParse(item.Name.Replace(g.pe.쒉쒱(), g.pe.쒥()), out var id))
                    {
                        if (item is SettingItemClusterColoringLevel setting && ImbalanceLevels.Count > id)
                        {
                            var newValue = setting.Value as ClusterCustomColoringLevel;
                            var currentValue = ImbalanceLevels[id];

                            // Compares before UpdateLevel copies in the new data, because
                            // afterwards the current and new values would no longer differ.
                            if (currentValue.IsChecked != newValue.IsChecked || currentValue.Value != newValue.Value)
                            {
                                onLevelUpdated = true;
                            }

                            currentValue.UpdateLevel(newValue);

                            // For a colour-only change, only that level's brush pair is replaced.
                            // It is found by looking the level up in the sorted list, and the pair
                            // at that index is swapped. Once any level has needed a full rebuild,
                            // later levels skip this step because the rebuild below recreates
                            // every pair.
                            if (!onLevelUpdated)
                            {
                                var targetIndex = SortedImbalanceLevels.IndexOf(currentValue);
                                if (targetIndex != -1)
                                {
                                    SortedImbalanceLevelBrushes[targetIndex] = CreateWrapper(currentValue);
                                }
                            }
                        }
                    }
                }

                // Re-sorts the sorted list with the updated values and recreates every brush pair.
                // For example, changing a default level from 3 to 12 moves it to the front: 12, 9,
                // 6.
                if (onLevelUpdated)
                {
                    InitializeLevelBrushes();
                }

                // Raised at most once per call, after every field and brush has been updated, so
                // handlers see a complete state.
                if (onSettingsChanged || onLevelUpdated)
                {
                    SettingsChanged?.Invoke();
                }
            }
        }

        /// <summary>
        /// On theme changed event handler
        /// </summary>
        public void OnThemeChanged()
        {
            // Alpha 127 makes the zero-level background about half transparent over the theme's
            // info colour. The other brushes take theme colours directly.
            ZeroBackStyle.Color = Color.FromArgb(127, Application.Instance.Themes.SelectedTheme.InfoColor);
            ZeroTextStyle.Color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            UnfinishedBackStyle.Color = Application.Instance.Themes.SelectedTheme.SuccessColor;
            UnfinishedTextStyle.Color = Application.Instance.Themes.SelectedTheme.PrimaryTextColor;
            BuyDeltaBrush.Color = Application.Instance.Themes.SelectedTheme.BuyColor;
            SellDeltaBrush.Color = Application.Instance.Themes.SelectedTheme.SellColor;
            // Overwrites any arrow colours the user chose in settings. The same applies to the
            // zero and unfinished colours. Imbalance level colours are not touched here.
            UpArrowBrush.Color = Application.Instance.Themes.SelectedTheme.BuyColor;
            DownArrowBrush.Color = Application.Instance.Themes.SelectedTheme.SellColor;
        }

        /// <summary>
        /// Plugin disposal resources
        /// </summary>
        public void Dispose()
        {
        }
    }
}
