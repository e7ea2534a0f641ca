/*
 * Turns the TPO chart's properties into a flat list of SettingItem objects and writes edited
 * values from such a list back into those properties. The Settings getter builds one item per
 * property and places each in one of several SeparatorGroup objects, ordered 0 to 16. Within a
 * group, SortIndex values order the items. Visibility relations tie items to sibling items by name
 * and to particular SelectItem entries by their list position. The getter then appends the items
 * from VAHistogramSettings after changing their sort index, group, relation and visibility mode.
 * The setter looks up each item by the same nameof keys, assigns the property only when an item of
 * the expected type is present, and finally hands the whole list on to
 * VAHistogramSettings.Settings. A key changed on one side only stops that property from
 * round-tripping: the setter finds no item and leaves the property as it was.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.TPO
{
    public partial class TPOChartSettings : ICustomizable, IThemeChanged
    {
        /// <summary>
        /// Getter and setter form a round trip keyed by item name. The getter turns the current
        /// property values into items. The setter accepts any list and uses only the items whose
        /// names it recognizes. Items it finds nothing for leave their properties unchanged.
        /// </summary>
        public IList<SettingItem> Settings
        {
            // Items are appended in code order. The grouping and relative ordering they carry come
            // from the SeparatorGroup and SortIndex set on each one, not from their list position.
            // The relations, however, capture particular SelectItem objects by list index, so the
            // order of each options list matters.
            get
            {
                // A new list is built on every read, and every TPO item in it is constructed here
                // from the current property values. Only the histogram items appended at the end
                // come from VAHistogramSettings.
                var settings = new List<SettingItem>();
                // The first seven items are marked VisibilityMode.Hidden and get no Text,
                // SortIndex or SeparatorGroup. They are still put in the list so that the setter
                // can read the build-from and profile coefficients, periods, history range and
                // custom step back by name.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.BuildFrom_Koeficient ), BuildFromKoeficient ) { VisibilityMode = VisibilityMode.Hidden } );
                // BuildFromPeriod is a BasePeriod enum stored here as its int value in an integer
                // item. The setter restores it with a direct (BasePeriod) cast of the item's
                // Value, so the int is the contract between the two sides.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.BuildFrom_Period ), (int)BuildFromPeriod ) { VisibilityMode = VisibilityMode.Hidden } );
                // Same hidden integer pattern as BuildFrom_Koeficient, for the profile
                // coefficient. The setter reads it back through an `as SettingItemInteger` check.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.Profile_Koeficient ), ProfileKoeficient ) { VisibilityMode = VisibilityMode.Hidden } );
                // ProfilePeriod travels as its int value and is cast back to BasePeriod in the
                // setter, like BuildFromPeriod.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.Profile_Period ), (int)ProfilePeriod ) { VisibilityMode = VisibilityMode.Hidden } );
                // HistoryRange is carried as a range selector item. The setter assigns it back
                // only when the item's Value is a DateTimeRange, so a null or differently typed
                // value keeps the current range.
                settings.Add( new SettingItemRangeSelector( nameof( Localization.Localization.TPOChartSettings.HistoryRange ), HistoryRange ) { VisibilityMode = VisibilityMode.Hidden } );
                // The custom step flag and its integer value are a hidden pair. Unlike the visible
                // integer items further down, CustomStep gets no Minimum or Maximum here.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.UseCustomStep ), UseCustomStep ) { VisibilityMode = VisibilityMode.Hidden } );
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.CustomStep ), CustomStep ) { VisibilityMode = VisibilityMode.Hidden } );
                // First separator group, order 0. Every colour, frame, ratio, bar and font item up
                // to the Font entry uses it. Its title comes from loc._ called with a section key,
                // null and the TPOChartColors key. Almost every Text below uses this same
                // three-argument call shape.
                var tpochartcolors_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION28474a24b631462fa728108714b4e765 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 0 );
                // An anonymous object holds the nameof key strings so each label key is written
                // once and reused by the SelectItem constructors below. Its members are plain
                // strings and carry no values.
                var enum_localization_1 = new
                {
                    localization_2 = nameof( Localization.Localization.TPOChartSettings.TimeBased ),
                    localization_3 = nameof( Localization.Localization.TPOChartSettings.VolumeBased ),
                };
                // Position 0 holds OnlyVolunes with the VolumeBased label, and position 1 holds
                // OnlyTPO with the TimeBased label. The SingleBorderColor relation further down
                // picks displayStyles[0] by position, so swapping these entries changes which
                // style that relation names.
                var displayStyles = new List<SelectItem>
                {
                    new SelectItem( enum_localization_1.localization_3, (int)TPOChartDisplayStyle.OnlyVolunes ),
                    new SelectItem( enum_localization_1.localization_2, (int)TPOChartDisplayStyle.OnlyTPO ),
                };
                // The selected entry is found by value: DisplayStyle is cast to int and matched
                // with GetItemByValue against the SelectItem values, not their positions. The same
                // SelectItem instances are later handed to relations, so one list feeds both the
                // selector and its dependents.
                var displaystyle = new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), displayStyles.GetItemByValue(  (int)DisplayStyle ), displayStyles )
                {
                    // The label reuses the DisplayStyle key itself through loc._. SortIndex 50
                    // puts the style selector before the ColorMode selector at 60 inside group 0.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 50,
                    SeparatorGroup = tpochartcolors_separatorgroup,
                };
                settings.Add( displaystyle );
                // Ten label keys for the colouring modes. The SelectItem list below uses them in a
                // different order from their declaration, and only that list order counts for the
                // relations.
                var enum_localization_2 = new
                {
                    localization_5 = nameof( Localization.Localization.TPOChartSettings.DirectionBased ),
                    localization_6 = nameof( Localization.Localization.TPOChartSettings.Segments ),
                    localization_7 = nameof( Localization.Localization.TPOChartSettings.SingleColor ),
                    localization_8 = nameof( Localization.Localization.TPOChartSettings.OpenCloseDirection ),
                    localization_9 = nameof( Localization.Localization.TPOChartSettings.Base24h ),
                    localization_10 = nameof( Localization.Localization.TPOChartSettings.Base12h4h ),
                    localization_11 = nameof( Localization.Localization.TPOChartSettings.Base2h ),
                    localization_12 = nameof( Localization.Localization.TPOChartSettings.Base1h ),
                    localization_13 = nameof( Localization.Localization.TPOChartSettings.Base30m ),
                    localization_14 = nameof( Localization.Localization.TPOChartSettings.Base15m ),
                };
                // Positions in this list: 0 SingleColor, 1 TimeBased24H, 2 TimeBased12H4H, 3
                // TimeBased2H, 4 TimeBased1H, 5 TimeBased30M, 6 TimeBased15M, 7 DirectionBased, 8
                // Segments, 9 BasedOnOpenCloseDirection. The four relations below select by these
                // positions, so inserting or moving an entry shifts every one of them.
                var colorModes = new List<SelectItem>
                {
                    new SelectItem( enum_localization_2.localization_7, (int)TPOChartColoringMode.SingleColor ),
                    new SelectItem( enum_localization_2.localization_9, (int)TPOChartColoringMode.TimeBased24H ),
                    new SelectItem( enum_localization_2.localization_10, (int)TPOChartColoringMode.TimeBased12H4H ),
                    new SelectItem( enum_localization_2.localization_11, (int)TPOChartColoringMode.TimeBased2H ),
                    new SelectItem( enum_localization_2.localization_12, (int)TPOChartColoringMode.TimeBased1H ),
                    new SelectItem( enum_localization_2.localization_13, (int)TPOChartColoringMode.TimeBased30M ),
                    new SelectItem( enum_localization_2.localization_14, (int)TPOChartColoringMode.TimeBased15M ),
                    new SelectItem( enum_localization_2.localization_5, (int)TPOChartColoringMode.DirectionBased ),
                    new SelectItem( enum_localization_2.localization_6, (int)TPOChartColoringMode.Segments ),
                    new SelectItem( enum_localization_2.localization_8, (int)TPOChartColoringMode.BasedOnOpenCloseDirection ),
                };
                // Relation keyed on the ColorMode item that lists only position 0, SingleColor.
                // SingleProfileColor is the only item that uses it.
                var colormode_singlecolor_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ColorMode ), new object[]{ colorModes[0] } );
                // Lists positions 1 and 2, TimeBased24H and TimeBased12H4H. Both the bar
                // background pair and the bar 'none' colour share this one relation object.
                var colormode_bar_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ColorMode ), new object[]{ colorModes[1], colorModes[2] } );
                // Lists positions 4 to 6, TimeBased1H, TimeBased30M and TimeBased15M. The delta
                // background pair and the delta 'none' colour share it.
                var colormode_delta_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ColorMode ), new object[]{ colorModes[4], colorModes[5], colorModes[6] } );
                // Lists positions 7 to 9, DirectionBased, Segments and BasedOnOpenCloseDirection,
                // and is used by SingleVolumeColor. The four relations list disjoint position sets
                // (0; 1–2; 4–6; 7–9), and position 3, TimeBased2H, appears in none of them.
                var colormode_volume_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ColorMode ), new object[]{ colorModes[7], colorModes[8], colorModes[9] } );
                // The ColorMode selector. Its name is the key that the four visibility relations
                // above and the evaluator-based relations below refer to. The current ColoringMode
                // is matched by int value, so enum values must equal the SelectItem values in
                // colorModes.
                var colormode = new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.ColorMode ), colorModes.GetItemByValue(  (int)ColoringMode ), colorModes )
                {
                    // Label from the ColorMode key. SortIndex 60 places it right after
                    // DisplayStyle. The colour items that depend on it use sort indices 62 to 65.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.ColorMode ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 60,
                    SeparatorGroup = tpochartcolors_separatorgroup,
                };
                settings.Add( colormode );
                // SingleProfileColor has SortIndex 62, which SingleVolumeColor,
                // DeltaBackgroundColor and BarBackgroundColor share. Because their four relations
                // list disjoint ColorMode entries, any one coloring mode is named by at most one
                // of these relations.
                var singleProfileColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.SingleProfileColor ), SingleProfileColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION0e327989498a456cb9117d4f6b18e05e ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Color ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 62,
                    Relation = colormode_singlecolor_Relation,
                };
                settings.Add( singleProfileColorItem );
                // The relation's dictionary names both DisplayStyle and ColorMode with empty value
                // lists, so no fixed value is matched. The decision is made by
                // SingleProfileTextColorRelationEvaluator. The same construction, each with its
                // own evaluator, follows for volume, heatmap, delta and bar text colours.
                var singleProfileTextColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.SingleProfileTextColor ), SingleProfileTextColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONCD37D534250F4B5589FA639F123ED39F ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.TextColor ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 63,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, SingleProfileTextColorRelationEvaluator ),
                };
                settings.Add( singleProfileTextColorItem );
                // The item is named SingleVolumeColor but edits VolumeColor. The setter maps it
                // back by that same name, so the item name and the property name need not match as
                // long as both sides agree.
                var singleVolumeColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.SingleVolumeColor ), VolumeColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION0e327989498a456cb9117d4f6b18e05e ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Color ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 62,
                    Relation = colormode_volume_Relation,
                };
                settings.Add( singleVolumeColorItem );
                // The item named VolumeTextControlColor edits VolumeTextColor. SortIndex 65 is
                // shared with the heatmap, delta-none and bar-none text items. Each of those uses
                // its own evaluator over DisplayStyle and ColorMode.
                var volumeTextControlColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.VolumeTextControlColor ), VolumeTextColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONafb0ffb3b5b844c7be42cc6f8bf87b33 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.TextColor ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 65,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, VolumeTextColorRelationEvaluator ),
                };
                settings.Add( volumeTextControlColorItem );
                // The item named VolumeHeatMapTextColor edits HeatmapTextColor. It reuses the
                // label key of the preceding volume text item, and only its evaluator differs.
                var volumeHeatMapTextColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.VolumeHeatMapTextColor ), HeatmapTextColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONafb0ffb3b5b844c7be42cc6f8bf87b33 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.TextColor ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 65,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, HeatmapTextColorRelationEvaluator ),
                };
                settings.Add( volumeHeatMapTextColorItem );
                // Color1 is DeltaUpColor and Color2 is DeltaDownColor, labelled with the Up and
                // Down keys. The setter reads Color1 back into the up colour and Color2 into the
                // down colour, so the argument order here is the contract.
                var deltaBackgroundColorItem = new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.DeltaBackgroundColor ), new PairColor( DeltaUpColor.Color, DeltaDownColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    // A pair item sets no ColorText, only Text. The two per-colour labels come
                    // from the Up and Down keys passed to PairColor.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION26dba2db9cec4fa0805c790b2461e2aa ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 62,
                    Relation = colormode_delta_Relation,
                };
                settings.Add( deltaBackgroundColorItem );
                // DeltaNoneColor shares colormode_delta_Relation with the delta background pair
                // and sits just after it at SortIndex 63. Both therefore depend on the same three
                // time-based modes.
                var deltaNoneColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.DeltaNoneColor ), DeltaNoneColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONa1ba42c01348439d9caba722ad631655 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Color ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 63,
                    Relation = colormode_delta_Relation,
                };
                settings.Add( deltaNoneColorItem );
                // Delta up and down text colours as a pair. Like the other text items, its
                // relation hands both DisplayStyle and ColorMode to an evaluator, here
                // DeltaTextColorRelationEvaluator.
                var deltaTextColorItem = new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.DeltaTextColor ), new PairColor( DeltaUpTextColor.Color, DeltaDownTextColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION09c39777185c4b0c847009a33109daf3 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 64,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, DeltaTextColorRelationEvaluator ),
                };
                settings.Add( deltaTextColorItem );
                // The text colour used for the delta 'none' case. Its ColorText uses the Off key,
                // and its relation goes through DeltaNoneTextColorRelationEvaluator.
                var deltaNoneTextColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.DeltaNoneTextColor ), DeltaNoneTextColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION4a62630be71649f1b5da73f87e8a847b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Off ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 65,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, DeltaNoneTextColorRelationEvaluator ),
                };
                settings.Add( deltaNoneTextColorItem );
                // Bar up and down background colours as Color1 and Color2. They are tied to
                // colormode_bar_Relation, the TimeBased24H and TimeBased12H4H entries.
                var barBackgroundColorItem = new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.BarBackgroundColor ), new PairColor( BarUpColor.Color, BarDownColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    // Label key shared with the ShowBarColor pair further down.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION94dfd4b11d9048309c4bdf6673bacdc9 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 62,
                    Relation = colormode_bar_Relation,
                };
                settings.Add( barBackgroundColorItem );
                // BarNoneColor follows the bar background pair at SortIndex 63 under the same bar
                // relation.
                var barNoneColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.BarNoneColor ), BarNoneColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION032e6fe9f48d48758b346714a336235d ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Color ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 63,
                    Relation = colormode_bar_Relation,
                };
                settings.Add( barNoneColorItem );
                // Bar up and down text colours. The label key is the same one DeltaTextColor uses,
                // and visibility goes through BarTextColorRelationEvaluator.
                var barTextColorItem = new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.BarTextColor ), new PairColor( BarUpTextColor.Color, BarDownTextColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION09c39777185c4b0c847009a33109daf3 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 64,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, BarTextColorRelationEvaluator ),
                };
                settings.Add( barTextColorItem );
                // Text colour for the bar 'none' case. Its ColorText uses the Off key, and
                // BarNoneTextColorRelationEvaluator decides its visibility.
                var barNoneTextColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.BarNoneTextColor ), BarNoneTextColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION341baa3f120d4f859676fb776bfc5ebb ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.Off ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 65,
                    Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new List<object>() }, { nameof( Localization.Localization.TPOChartSettings.ColorMode ), new List<object>() } }, BarNoneTextColorRelationEvaluator ),
                };
                settings.Add( barNoneTextColorItem );
                // The item named SingleBorderColor edits LetterBorderColor. Its relation lists
                // displayStyles[0], the OnlyVolunes entry, so it depends only on DisplayStyle and
                // not on ColorMode.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.SingleBorderColor ), LetterBorderColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONb0c8a6588ed54aeeb8300e470ec42df1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.BorderColor ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 66,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.DisplayStyle ), new object[]{ displayStyles[0] } ),
                } );
                // ProfileFrameColorHovered is passed directly, without a .Color wrapper, and the
                // setter assigns it back the same way. WithCheckBox is false here and in every
                // LineOptions below. The numeric constructor argument 67 falls between its
                // neighbours' SortIndex 66 and 69.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.SingleBorderColorHovered ), new LineOptions { Color = ProfileFrameColorHovered, LineStyle = ProfileFrameStyleHovered, Width = ProfileFrameWidthHovered, WithCheckBox = false }, 67 )
                {
                    // No Relation is set, so the hovered frame item is not tied to either
                    // selector.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION9dd11f5b4d2d4b3aa2caabbaf135ee28 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                } );
                // Selected-frame counterpart of the hovered item, with constructor argument 68.
                // Colour, style and width go back to the three Selected properties in the setter.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.SingleBorderColorSelected ), new LineOptions { Color = ProfileFrameColorSelected, LineStyle = ProfileFrameStyleSelected, Width = ProfileFrameWidthSelected, WithCheckBox = false }, 68 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONc831cf876bd84f6f8793d33595779dd8 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                } );
                // LetterHoveredBackgroundColor has no relation. Its ColorText reuses the key that
                // SingleProfileColor uses for Text.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.LetterHoveredBackgroundColor ), LetterHoveredBackgroundColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf95287de56f948f9bb279142611ac243 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    ColorText = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION0e327989498a456cb9117d4f6b18e05e ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 69,
                } );
                // FixedRatio is a plain boolean at SortIndex 70. The setter reads it with a direct
                // (bool) cast.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.FixedRatio ), FixedRatio )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION509561729f984008985b6cf0f8d68d8a ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 70,
                    SeparatorGroup = tpochartcolors_separatorgroup,
                } );
                // ShowBar's item name is the key that showbar_Relation below watches. The two bar
                // colour pairs that follow depend on it.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.ShowBar ), ShowBar )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION5fb344770c0a44e49b7cab1e537bc7f7 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 71,
                    SeparatorGroup = tpochartcolors_separatorgroup,
                } );
                // The visibility relation compares the ShowBar item against the single value true.
                var showbar_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowBar ), new object[]{true} );
                // Color1 is the up colour and Color2 the down colour of the bar drawn when ShowBar
                // is on. SortIndex 72 follows the ShowBar toggle.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.ShowBarColor ), new PairColor( ShowBarBarUpColor.Color, ShowBarBarDownColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION94dfd4b11d9048309c4bdf6673bacdc9 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 72,
                    Relation = showbar_Relation,
                } );
                // Up and down border colours for the same bar, under the same showbar_Relation.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.ShowBarBorderColor ), new PairColor( ShowBarBarUpBorderColor.Color, ShowBarBarDownBorderColor.Color, nameof( Localization.Localization.TPOChartSettings.Up ), nameof( Localization.Localization.TPOChartSettings.Down ) ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION61a93caa066c4764aca213416392d691 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                    SortIndex = 73,
                    Relation = showbar_Relation,
                } );
                // The Font item takes 75 as a constructor argument rather than a SortIndex
                // property. The setter assigns its Value back with a (Font) cast.
                settings.Add( new SettingItemFont( nameof( Localization.Localization.TPOChartSettings.Font ), Font, 75 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf177caef20314a57a2b6a6f7d8c69e1c ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = tpochartcolors_separatorgroup,
                } );
                // Second group, order 1, for the value-area settings. Sort indices restart inside
                // each group, which is why the next item uses 65 again.
                var valuearea_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION05934d221edb43cb8d5d8781c21c0dd1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 1 );
                // A single relation object, true on ShowValueArea. It is shared by the percentage,
                // the out-of-value-area colouring mode and the value-area lines mode.
                var showvaluearea_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowValueArea ), new object[]{true} );
                // ShowValueArea is the toggle that showvaluearea_Relation watches.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.ShowValueArea ), ShowValueArea )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION37508584b7a841d8a64e6797e84b2a56 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 65,
                    SeparatorGroup = valuearea_separatorgroup,
                } );
                // ValueAreaPercent is a fraction and is shown as a whole percent: 0.7 becomes 70.
                // Math.Round without a mode rounds halves to even, so 0.125 gives 12.5, which
                // rounds to 12. The range is 1 to 100, and the setter divides by 100d to restore
                // the fraction.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.Percentage ), (int)Math.Round( ValueAreaPercent * 100d ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONba5d068bc9f94f0c8969dea7e58a2dfb ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 66,
                    Minimum = 1,
                    Maximum = 100,
                    SeparatorGroup = valuearea_separatorgroup,
                    Relation = showvaluearea_Relation,
                } );
                // Position 0 is SingleColor, labelled with the Off key; position 1 is
                // SegmentBased; position 2 is CustomColor. Only position 2 is referenced by the
                // custom colour pair's relation.
                var outOfValueAreaColoringModes = new List<SelectItem>
                {
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.Off ), (int)TPOOutOfValueAreaColoringMode.SingleColor ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.SegmentBased ), (int)TPOOutOfValueAreaColoringMode.SegmentBased ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.CustomColor ), (int)TPOOutOfValueAreaColoringMode.CustomColor ),
                };
                // The selector is matched by the int value of OutOfValueAreaColoringMode and
                // depends on ShowValueArea.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.OutOfValueAreaColoringMode ), outOfValueAreaColoringModes.GetItemByValue(  (int)OutOfValueAreaColoringMode ), outOfValueAreaColoringModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION055cdeb8cc164060a64e811dd218d58f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 67,
                    SeparatorGroup = valuearea_separatorgroup,
                    Relation = showvaluearea_Relation,
                } );
                // Color1 is the custom text colour and Color2 the custom back colour, labelled
                // with the FontColor and Color keys. The relation lists only
                // outOfValueAreaColoringModes[2], CustomColor.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.OutOfValueAreaCustomTextColorBackColor ), new PairColor( OutOfValueAreaCustomTextColor.Color, OutOfValueAreaCustomBackColor.Color, nameof( Localization.Localization.TPOChartSettings.FontColor ), nameof( Localization.Localization.TPOChartSettings.Color ) ) )
                {
                    // The label key is shared with the profile row-count pair further down.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION816d876dcb3e454d86d9828c5edb841f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = valuearea_separatorgroup,
                    SortIndex = 68,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.OutOfValueAreaColoringMode ), new object[]{outOfValueAreaColoringModes[2]} ),
                } );
                // Four label keys for the line-drawing modes, shared by every lines-mode selector
                // below.
                var enum_localization_5 = new
                {
                    localization_21 = nameof( Localization.Localization.TPOChartSettings.Off ),
                    localization_22 = nameof( Localization.Localization.TPOChartSettings.Simple ),
                    localization_23 = nameof( Localization.Localization.TPOChartSettings.ExtendRight ),
                    localization_24 = nameof( Localization.Localization.TPOChartSettings.ExtendLeft ),
                };
                // The values 0 to 3 equal the positions: Off, Simple, ExtendRight, ExtendLeft.
                // Every lines-mode selector below uses this one list. Relations that list
                // positions 1, 2 and 3 therefore mean every mode except Off, value 0.
                var drawLinesModes = new List<SelectItem>
                {
                    new SelectItem( enum_localization_5.localization_21, 0 ),
                    new SelectItem( enum_localization_5.localization_22, 1 ),
                    new SelectItem( enum_localization_5.localization_23, 2 ),
                    new SelectItem( enum_localization_5.localization_24, 3 ),
                };
                // Selected by the int value of ValueAreaLinesMode. It depends on ShowValueArea
                // through the shared relation.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.ValueAreaLinesMode ), drawLinesModes.GetItemByValue(  (int)ValueAreaLinesMode ), drawLinesModes )
                {
                    // The same label key is used by every lines-mode selector that follows.
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 69,
                    SeparatorGroup = valuearea_separatorgroup,
                    Relation = showvaluearea_Relation,
                } );
                // VAH/VAL line options take constructor argument 30 and also get SortIndex 70. The
                // relation lists drawLinesModes[1..3], so it depends on ValueAreaLinesMode being
                // anything but Off.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.VAHVALColor ), new LineOptions { Color = VAHVALColor.Color, LineStyle = VAHVALLineStyle, Width = VAHVALLineWidth, WithCheckBox = false }, 30 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = valuearea_separatorgroup,
                    SortIndex = 70,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ValueAreaLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Third group, order 2, for the point-of-control settings.
                var poc_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION56f89ad54b5747f59eb6304b44cac350 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 2 );
                // Label keys for three of the four POC types. The fourth label, Highest, is
                // written inline in the list below.
                var enum_localization_6 = new
                {
                    localization_25 = nameof( Localization.Localization.TPOChartSettings.Off ),
                    localization_26 = nameof( Localization.Localization.TPOChartSettings.Floating ),
                    localization_27 = nameof( Localization.Localization.TPOChartSettings.Migrating ),
                };
                // The values match the positions: 0 Off, 1 Floating, 2 Migrating, 3 Highest. The
                // colour relations below pick entries by position.
                var pocTypes = new List<SelectItem>
                {
                    new SelectItem( enum_localization_6.localization_25, 0 ),
                    new SelectItem( enum_localization_6.localization_26, 1 ),
                    new SelectItem( enum_localization_6.localization_27, 2 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.Highest ), 3 ),
                };
                // The POCType selector has no relation. It is the key that the floating colour,
                // migrating colour and POC lines-mode items depend on.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.POCType ), pocTypes.GetItemByValue(  (int)POCType ), pocTypes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONeee3cb4a156c4ed9bb5d8132ca8a3666 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 70,
                    SeparatorGroup = poc_separatorgroup,
                } );
                // The item named FloatingColor edits POCFinalColor. It lists pocTypes[1] and
                // pocTypes[3], Floating and Highest.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.FloatingColor ), POCFinalColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONe95edc4e50194ca4988bd4c0f529bf46 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = poc_separatorgroup,
                    SortIndex = 76,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.POCType ), new object[]{pocTypes[1], pocTypes[3]} ),
                } );
                // The item named MigratingColor edits POCMigratingColor. It lists pocTypes[2] and
                // pocTypes[3], so with Highest both this and the floating colour are listed.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.MigratingColor ), POCMigratingColor.Color )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION9ab8e98c86484e5797c1c2cfd9b3b64f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = poc_separatorgroup,
                    SortIndex = 77,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.POCType ), new object[]{pocTypes[2], pocTypes[3]} ),
                } );
                // The POC lines-mode selector lists every POC type except Off, positions 1 to 3.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.POCDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)POCDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 78,
                    SeparatorGroup = poc_separatorgroup,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.POCType ), new object[]{pocTypes[1], pocTypes[2], pocTypes[3]} ),
                } );
                // The POC line options depend on POCDrawLinesMode not being Off. That selector in
                // turn depends on POCType, so the line item sits two relations deep.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.POCColor ), new LineOptions { Color = POCColor.Color, LineStyle = POCLineStyle, Width = POCLineWidth, WithCheckBox = false }, 30 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = poc_separatorgroup,
                    SortIndex = 80,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.POCDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Fourth group, order 3, for open markers.
                var openmarkers_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION8e40cb3714e54ea894adc974987fed5b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 3 );
                // Relation keyed on the OpenMarkerColor item with an empty value list. The
                // decision is delegated to OpenMarkersRelationEvaluator. The marker-type and
                // lines-mode selectors share this object.
                var openmarkers_Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.OpenMarkerColor ), new List<object>() } }, OpenMarkersRelationEvaluator );
                // One item carries both the open marker colour and, through WithCheckBox and
                // Checked, the ShowOpenMarkers flag. The setter reads the colour with
                // GetValue<Color> and the flag from Checked. The constructor argument 10 precedes
                // SortIndex 11 to 13 of the items that follow.
                var openMarkerColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.OpenMarkerColor ), OpenMarkerColor.Color, 10 )
                {
                    WithCheckBox = true,
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONef9f360b874649639f3bd4f20ab4ea0b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    Checked = ShowOpenMarkers,
                    SeparatorGroup = openmarkers_separatorgroup,
                };
                settings.Add( openMarkerColorItem );
                // Three marker label keys. OpenMarkerDouble is reused later by the each-bar marker
                // types.
                var enum_localization_7 = new
                {
                    localization_28 = nameof( Localization.Localization.TPOChartSettings.OpenMarker ),
                    localization_29 = nameof( Localization.Localization.TPOChartSettings.OpenMarkerSingle ),
                    localization_30 = nameof( Localization.Localization.TPOChartSettings.OpenMarkerDouble ),
                };
                // Position and value differ: position 0 has value 0 (OpenMarker), position 1 has
                // value 2 (OpenMarkerSingle), and position 2 has value 1 (OpenMarkerDouble).
                // Selection uses values; relations use positions. Open and close markers share
                // this list.
                var markerTypes = new List<SelectItem>
                {
                    new SelectItem( enum_localization_7.localization_28, 0 ),
                    new SelectItem( enum_localization_7.localization_29, 2 ),
                    new SelectItem( enum_localization_7.localization_30, 1 ),
                };
                // OpenMarkersType is matched by value, so a stored 2 selects the OpenMarkerSingle
                // entry at position 1. The evaluator relation is shared with the lines-mode
                // selector.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.OpenMarkersType ), markerTypes.GetItemByValue(  (int)OpenMarkersType ), markerTypes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONb8c16348ae6a4d5a8a4f4064fb03f252 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 11,
                    SeparatorGroup = openmarkers_separatorgroup,
                    Relation = openmarkers_Relation,
                } );
                // The border colour relation lists markerTypes[0] and markerTypes[1], which are
                // values 0 and 2. The OpenMarkerDouble entry, value 1, is not listed.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.OpenMarkerBorderColor ), OpenMarkerBorderColor.Color )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION907eb4ab3f754639a0cbb57dfc21b130 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = openmarkers_separatorgroup,
                    SortIndex = 12,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.OpenMarkersType ), new object[]{markerTypes[0], markerTypes[1]} ),
                } );
                // The open-marker lines mode uses the same evaluator relation as the marker type,
                // not a relation of its own.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.OpenMarkersDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)OpenMarkersDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 13,
                    SeparatorGroup = openmarkers_separatorgroup,
                    Relation = openmarkers_Relation,
                } );
                // Extension line options with constructor argument 15 and no SortIndex property.
                // The relation lists every OpenMarkersDrawLinesMode entry except Off.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.ExtendOpenMarkersColor ), new LineOptions { Color = ExtendOpenMarkersColor.Color, LineStyle = ExtendOpenMarkersLineStyle, Width = ExtendOpenMarkersLineWidth, WithCheckBox = false }, 15 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = openmarkers_separatorgroup,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.OpenMarkersDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Fifth group, order 4. This block mirrors the open-marker block with constructor
                // and sort values 20 to 25 instead of 10 to 15.
                var closemarkers_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION8197e653493e473c8482555cebcdb33b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 4 );
                // Keyed on the CloseMarkerColor item and decided by CloseMarkersRelationEvaluator.
                // The close type and lines-mode selectors share it.
                var closemarkers_Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.CloseMarkerColor ), new List<object>() } }, CloseMarkersRelationEvaluator );
                // Carries the close marker colour and, through Checked, the ShowCloseMarkers flag.
                // The setter splits them back into the two properties.
                var closeMarkerColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.CloseMarkerColor ), CloseMarkerColor.Color, 20 )
                {
                    WithCheckBox = true,
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONbd0634790c204b2fa90dc4b6dca5fd56 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    Checked = ShowCloseMarkers,
                    SeparatorGroup = closemarkers_separatorgroup,
                };
                settings.Add( closeMarkerColorItem );
                // Reuses markerTypes, so the same value-versus-position mapping applies as for
                // open markers.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.CloseMarkersType ), markerTypes.GetItemByValue(  (int)CloseMarkersType ), markerTypes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONb8c16348ae6a4d5a8a4f4064fb03f252 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 22,
                    SeparatorGroup = closemarkers_separatorgroup,
                    Relation = closemarkers_Relation,
                } );
                // Lists markerTypes positions 0 and 1, values 0 and 2, as the open border colour
                // does.
                settings.Add( new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.CloseMarkerBorderColor ), CloseMarkerBorderColor.Color )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION907eb4ab3f754639a0cbb57dfc21b130 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = closemarkers_separatorgroup,
                    SortIndex = 23,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.CloseMarkersType ), new object[]{markerTypes[0], markerTypes[1]} ),
                } );
                // Gated by the shared close-markers evaluator relation.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.CloseMarkersDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)CloseMarkersDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 24,
                    SeparatorGroup = closemarkers_separatorgroup,
                    Relation = closemarkers_Relation,
                } );
                // Constructor argument 25. The relation lists every CloseMarkersDrawLinesMode
                // entry except Off.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.ExtendCloseMarkersColor ), new LineOptions { Color = ExtendCloseMarkersColor.Color, LineStyle = ExtendCloseMarkersLineStyle, Width = ExtendCloseMarkersLineWidth, WithCheckBox = false }, 25 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = closemarkers_separatorgroup,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.CloseMarkersDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Sixth group, order 5, for markers drawn on each bar.
                var eachbar_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONd165d679d8cf46e9bcfc44791bf0d511 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 5 );
                // Values by position: 0→0 Off, 1→1 OpenPrice, 2→2 ClosePrice, 3→4 BarDirection,
                // 4→3 LowPrice, 5→5 HighPrice. Positions 3 and 4 hold swapped values, and the
                // relations below go by position.
                var barPriceTypes = new List<SelectItem>
                {
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.Off ), 0 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.MarkerOnOpenPrice ), 1 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.MarkerOnClosePrice ), 2 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.MarkerOnBarDirection ), 4 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.MarkerOnLowPrice ), 3 ),
                    new SelectItem( nameof( Localization.Localization.TPOChartSettings.MarkerOnHighPrice ), 5 ),
                };
                // Positions 1, 3 and 5 are values 1, 4 and 5. These open-colour relation entries
                // cover the open-price, bar-direction and high-price markers.
                var eachbar_open_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar ), new object[]{barPriceTypes[1], barPriceTypes[3], barPriceTypes[5]} );
                // Positions 2, 3 and 5 are values 2, 4 and 5. These cover the close-price,
                // bar-direction and high-price markers.
                var eachbar_close_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar ), new object[]{barPriceTypes[2], barPriceTypes[3], barPriceTypes[5]} );
                // Positions 4 and 5 are values 3 and 5, the low-price and high-price markers. For
                // example, a stored ShowMarkerOnEachBar of 4 maps to position 3, which is in the
                // open, close and type relations but not in this one.
                var eachbar_halfback_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar ), new object[]{barPriceTypes[4], barPriceTypes[5]} );
                // Positions 1 to 5, which is every entry except Off.
                var eachbar_type_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar ), new object[]{barPriceTypes[1], barPriceTypes[2], barPriceTypes[3], barPriceTypes[4], barPriceTypes[5]} );
                // The selector is matched by value and has no relation. It is the key for the four
                // relations above.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar ), barPriceTypes.GetItemByValue(  (int)ShowMarkerOnEachBar ), barPriceTypes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION5ad2567a5e9d4e0fae0e427c6f387b9f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 30,
                    SeparatorGroup = eachbar_separatorgroup,
                } );
                // Color1 is the fill and Color2 the border of the open marker, labelled with the
                // Color and BorderColor keys. The setter restores them in that order.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.EachBarMarkerOpenColor ), new PairColor( EachBarMarkerOpenColor.Color, EachBarMarkerOpenBorderColor.Color, nameof( Localization.Localization.TPOChartSettings.Color ), nameof( Localization.Localization.TPOChartSettings.BorderColor ) ) )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION6111fc6729c14bbeadb1f589f191a67c ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = eachbar_separatorgroup,
                    SortIndex = 40,
                    Relation = eachbar_open_Relation,
                } );
                // Fill and border of the close marker, under eachbar_close_Relation.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.EachBarMarkerCloseColor ), new PairColor( EachBarMarkerCloseColor.Color, EachBarMarkerCloseBorderColor.Color, nameof( Localization.Localization.TPOChartSettings.Color ), nameof( Localization.Localization.TPOChartSettings.BorderColor ) ) )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONfaf1c88612f34ab7a245ba207f2c3d2d ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = eachbar_separatorgroup,
                    SortIndex = 41,
                    Relation = eachbar_close_Relation,
                } );
                // Fill and border of the half-back marker. It appears only for the low-price and
                // high-price entries.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.EachBarMarkerHalfBackColor ), new PairColor( EachBarMarkerHalfBackColor.Color, EachBarMarkerHalfBackBorderColor.Color, nameof( Localization.Localization.TPOChartSettings.Color ), nameof( Localization.Localization.TPOChartSettings.BorderColor ) ) )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION213c43c7532845fa8c780b2f23cdd3c4 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = eachbar_separatorgroup,
                    SortIndex = 42,
                    Relation = eachbar_halfback_Relation,
                } );
                // A single extra label key for the each-bar marker types.
                var enum_localization_8 = new
                {
                    localization_31 = nameof( Localization.Localization.TPOChartSettings.MarkerPairShort ),
                };
                // Two choices: value 0 uses the MarkerPairShort key, and value 1 reuses the
                // OpenMarkerDouble key from enum_localization_7. Unlike markerTypes, values equal
                // positions here.
                var eachBarMarkerTypes = new List<SelectItem>
                {
                    new SelectItem( enum_localization_8.localization_31, 0 ),
                    new SelectItem( enum_localization_7.localization_30, 1 ),
                };
                // Selected by the int value of EachBarMarkersType. The relation lists every
                // ShowMarkerOnEachBar entry except Off.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.EachBarMarkersType ), eachBarMarkerTypes.GetItemByValue(  (int)EachBarMarkersType ), eachBarMarkerTypes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONb8c16348ae6a4d5a8a4f4064fb03f252 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 43,
                    SeparatorGroup = eachbar_separatorgroup,
                    Relation = eachbar_type_Relation,
                } );
                // Seventh group, order 6, for singles lines.
                var singles_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION72b9350e213f403b89709ef90823abb0 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 6 );
                // The singles lines-mode selector has no relation. SortIndex 25 puts it before its
                // line options at 70.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.SinglesDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)SinglesDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONab5ff5e3cc7e4efd85312a8ccc9295de ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 25,
                    SeparatorGroup = singles_separatorgroup,
                } );
                // Singles line options with constructor argument 30 and SortIndex 70. The relation
                // lists every SinglesDrawLinesMode entry except Off.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.SinglesColor ), new LineOptions { Color = SinglesColor.Color, LineStyle = SinglesLineStyle, Width = SinglesLineWidth, WithCheckBox = false }, 30 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = singles_separatorgroup,
                    SortIndex = 70,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.SinglesDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Group order 7. Unlike groups 0 to 6, the midpoint title is the nameof key passed
                // directly, without loc._.
                var midpoint_separatorgroup = new SettingItemSeparatorGroup( nameof( Localization.Localization.TPOChartSettings.SECTION2563c972c1a54b9dae332d6bd9136538 ), 7 );
                // Keyed on the MidPointColor item and decided by MidPointRelationEvaluator. Only
                // the midpoint lines-mode selector uses it.
                var midpoint_Relation = new SettingItemRelation( new Dictionary<string, IEnumerable<object>> { { nameof( Localization.Localization.TPOChartSettings.MidPointColor ), new List<object>() } }, MidPointRelationEvaluator );
                // The item carries the midpoint colour and, through Checked, the ShowMidPoint
                // flag. Its constructor argument 74 precedes the selector's SortIndex 75.
                var midPointColorItem = new SettingItemColor( nameof( Localization.Localization.TPOChartSettings.MidPointColor ), MidPointColor.Color, 74 )
                {
                    WithCheckBox = true,
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION300239a9e1b740408dd89353b03b819b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    Checked = ShowMidPoint,
                    SeparatorGroup = midpoint_separatorgroup,
                };
                settings.Add( midPointColorItem );
                // The midpoint lines mode is gated by the checkbox colour item through the
                // evaluator relation.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.MidPointDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)MidPointDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 75,
                    SeparatorGroup = midpoint_separatorgroup,
                    Relation = midpoint_Relation,
                } );
                // Extension line options with constructor argument 76. The relation lists every
                // MidPointDrawLinesMode entry except Off.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.ExtendMidPointColor ), new LineOptions { Color = ExtendMidPointColor.Color, LineStyle = ExtendMidPointLineStyle, Width = ExtendMidPointLineWidth, WithCheckBox = false }, 76 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = midpoint_separatorgroup,
                    Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.MidPointDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} ),
                } );
                // Group order 8, titled with the raw key. It holds the profile row-count items.
                var profilerowhigh_separatorgroup = new SettingItemSeparatorGroup( nameof( Localization.Localization.TPOChartSettings.SECTION756febb07dac45b4baf57e8de969a683 ), 8 );
                // True on the Profile_Visible item. It is shared by the alignment and the
                // row-count colour pair.
                var profileVisibleRelation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.Profile_Visible ), new object[]{true} );
                // The item named Profile_Visible edits ShowProfileRowCount. The setter reads it
                // back with a (bool) cast.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.Profile_Visible ), ShowProfileRowCount )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION59c3fd05962447a5975122cb619ee0a0 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 76,
                    SeparatorGroup = profilerowhigh_separatorgroup,
                } );
                // The alignment item is named ProfileRowTextBackColor but edits
                // ProfileRowTextAligment. The setter casts its Value to NativeAlignment.
                settings.Add( new SettingItemAlignment( nameof( Localization.Localization.TPOChartSettings.ProfileRowTextBackColor ), ProfileRowTextAligment )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf0989e062e4e4251b2f52a4f93c9ea12 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 77,
                    SeparatorGroup = profilerowhigh_separatorgroup,
                    Relation = profileVisibleRelation,
                } );
                // Color1 is ProfileRowCountBackColor and Color2 is ProfileRowCountForeColor,
                // labelled Color and TextColor. The setter keeps the same Color1/Color2 mapping.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.ProfileRowCountTextColorBackColor ), new PairColor( ProfileRowCountBackColor.Color, ProfileRowCountForeColor.Color, nameof( Localization.Localization.TPOChartSettings.Color ), nameof( Localization.Localization.TPOChartSettings.TextColor ) ) )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION816d876dcb3e454d86d9828c5edb841f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = profilerowhigh_separatorgroup,
                    SortIndex = 78,
                    Relation = profileVisibleRelation,
                } );
                // The style options come from GetInitialBalanceStyleItems.
                // initialbalance_Relation2 takes the entry at position 1, so that list needs at
                // least two entries.
                var initialbalance_localization_items = GetInitialBalanceStyleItems();
                // Group order 9, for the initial balance.
                var initialbalance_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONc55bbe23da6546fdaefe6366b4d96c15 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 9 );
                // True on ShowInitialBalance. It gates the style, the coefficient, the period, the
                // colour pair and the three high/mid/low lines-mode selectors.
                var initialbalance_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.ShowInitialBalance ), new object[]{true} );
                // Matches the style item at position 1 of the initial-balance style list.
                var initialbalance_Relation2 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalanceStyle ), new object[]{initialbalance_localization_items[1]} );
                // ShowInitialBalance is the toggle that initialbalance_Relation1 watches.
                var showInitialBalanceItem = new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.ShowInitialBalance ), ShowInitialBalance )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION00108a8981ad459d9965a122bf62209a ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 78,
                    SeparatorGroup = initialbalance_separatorgroup,
                };
                settings.Add( showInitialBalanceItem );
                // The style is matched by the int value of InitialBalanceStyle and shown only
                // through Relation1. Its label reuses the key of group 0's title.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalanceStyle ), initialbalance_localization_items.GetItemByValue( (int)InitialBalanceStyle ), initialbalance_localization_items )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION28474a24b631462fa728108714b4e765 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 79,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                } );
                // SettingItemMultipleRelation combines both relations. The open-price flag thus
                // depends on ShowInitialBalance being true and on the style being the entry at
                // position 1.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.InitialBalanceShowOpenPriceMarkerOnIBBar ), InitialBalanceShowOpenPriceMarkerOnIBBar )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.InitialBalanceShowOpenPriceMarkerOnIBBar ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 80,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = new SettingItemMultipleRelation( new SettingItemRelation[]{ initialbalance_Relation1, initialbalance_Relation2 } ),
                } );
                // The coefficient range is 1 to 10000. Besides the relation, Visible is set
                // straight from ShowInitialBalance. Only this item and the period selector set
                // Visible that way.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.InitialBalanceKoeficient ), InitialBalanceKoeficient )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf2b0c5b6dfcd43e0bb873fb869ce3d59 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 81,
                    Minimum = 1,
                    Maximum = 10000,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                    Visible = ShowInitialBalance,
                } );
                // The period options come from GetInitialBalancePeriods. The selection uses the
                // generic GetItemByValue<BasePeriod> overload instead of an int cast.
                var initialBalancePeriods = GetInitialBalancePeriods();
                // In the setter the chosen SelectItem value is cast to int and then to BasePeriod,
                // the reverse of this lookup.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Period ), initialBalancePeriods.GetItemByValue<BasePeriod>( InitialBalancePeriod ), initialBalancePeriods )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONb2712972c1b2425caa6eaab2dbfe68b2 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 82,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                    Visible = ShowInitialBalance,
                } );
                // Color1 is the initial-balance fill and Color2 its border. The pair follows
                // ShowInitialBalance.
                settings.Add( new SettingItemPairColor( nameof( Localization.Localization.TPOChartSettings.InitialBalanceColorBorderColor ), new PairColor( InitialBalanceColor.Color, InitialBalanceBorderColor.Color, nameof( Localization.Localization.TPOChartSettings.Color ), nameof( Localization.Localization.TPOChartSettings.BorderColor ) ) )
                {
                    Text = string.Format( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION7eec1279960444d18f3c9025420e9d08 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ) ),
                    SeparatorGroup = initialbalance_separatorgroup,
                    SortIndex = 83,
                    Relation = initialbalance_Relation1,
                } );
                // Built before the selector it names. The relation refers to the selector by name
                // only, so the construction order does not matter. It lists every high lines mode
                // except Off.
                var initialbalance_High_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalanceHighDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The high lines-mode selector depends on ShowInitialBalance. Its line options
                // below depend on this selector.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalanceHighDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)InitialBalanceHighDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION45b098e7213a400fb4b5a48f936b3dc2 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 84,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                } );
                // Constructor argument 85. Colour, style and width map back to the three
                // InitialBalanceHighLine properties.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceHighLineColor ), new LineOptions { Color = InitialBalanceHighLineColor.Color, LineStyle = InitialBalanceHighLineStyle, Width = InitialBalanceHighLineWidth, WithCheckBox = false }, 85 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_High_Relation,
                } );
                // Same pattern for the mid line: every InitialBalanceMidDrawLinesMode entry except
                // Off.
                var initialbalance_Mid_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalanceMidDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The mid lines mode is gated by ShowInitialBalance through Relation1.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalanceMidDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)InitialBalanceMidDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONc3aa9e4ca2ee41138f4b542245bdb72c ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 86,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                } );
                // Mid line options, constructor argument 87, gated by the mid lines mode.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceMidLineColor ), new LineOptions { Color = InitialBalanceMidLineColor.Color, LineStyle = InitialBalanceMidLineStyle, Width = InitialBalanceMidLineWidth, WithCheckBox = false }, 87 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Mid_Relation,
                } );
                // Low-line counterpart of the high and mid relations.
                var initialbalance_Low_Relation = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalanceLowDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // Low lines-mode selector at SortIndex 88, under Relation1.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalanceLowDrawLinesMode ), drawLinesModes.GetItemByValue(  (int)InitialBalanceLowDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION4fee039f6ebb4f32a8022fa44d572606 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 88,
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Relation1,
                } );
                // Low line options, constructor argument 89.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceLowLineColor ), new LineOptions { Color = InitialBalanceLowLineColor.Color, LineStyle = InitialBalanceLowLineStyle, Width = InitialBalanceLowLineWidth, WithCheckBox = false }, 89 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_separatorgroup,
                    Relation = initialbalance_Low_Relation,
                } );
                // Group order 10 for the first initial-balance extension. Its selector below has
                // no relation, so it is not tied to ShowInitialBalance.
                var initialbalance_extension1_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONfc3732b2361f45d38fb2a94c64ab88a9 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 10 );
                // Keyed on InitialBalance_Extension1_Visible, which is a lines-mode selector. The
                // entries at positions 1 to 3 mean any mode but Off.
                var initialbalance_extension1_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension1_Visible ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // Selected by the int value of InitialBalanceExtension1LinesMode from the shared
                // drawLinesModes list.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension1_Visible ), drawLinesModes.GetItemByValue( (int)InitialBalanceExtension1LinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 80,
                    SeparatorGroup = initialbalance_extension1_separatorgroup,
                } );
                // The extension 1 coefficient range is 1 to 1000 in steps of 1. It reuses the
                // initial-balance coefficient label and depends on the extension's lines mode.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension1_Koeficient ), InitialBalanceExtension1Value )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf2b0c5b6dfcd43e0bb873fb869ce3d59 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 90,
                    SeparatorGroup = initialbalance_extension1_separatorgroup,
                    Relation = initialbalance_extension1_Relation1,
                    Minimum = 1,
                    Maximum = 1000,
                    Increment = 1,
                } );
                // Upper extension line with constructor argument 100. Its colour, style and width
                // go back to the three Extension1Upper properties.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension1UpperLineColor ), new LineOptions { Color = InitialBalanceExtension1UpperLineColor.Color, LineStyle = InitialBalanceExtension1UpperLineStyle, Width = InitialBalanceExtension1UpperLineWidth, WithCheckBox = false }, 100 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONac29f4eccf7f4d0d9cf53543f0223b29 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension1_separatorgroup,
                    Relation = initialbalance_extension1_Relation1,
                } );
                // Bottom extension line with constructor argument 110, under the same relation.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension1BottomLineColor ), new LineOptions { Color = InitialBalanceExtension1BottomLineColor.Color, LineStyle = InitialBalanceExtension1BottomLineStyle, Width = InitialBalanceExtension1BottomLineWidth, WithCheckBox = false }, 110 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONeb5cde6ae1424f21950113cbccf0366b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension1_separatorgroup,
                    Relation = initialbalance_extension1_Relation1,
                } );
                // Group order 11. This block repeats the extension 1 layout for extension 2.
                var initialbalance_extension2_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONd69b04b6e9d64306948d1d51b9210867 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 11 );
                // Every InitialBalance_Extension2_Visible entry except Off.
                var initialbalance_extension2_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension2_Visible ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // No relation, as with extension 1.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension2_Visible ), drawLinesModes.GetItemByValue( (int)InitialBalanceExtension2LinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 80,
                    SeparatorGroup = initialbalance_extension2_separatorgroup,
                } );
                // The extension 2 coefficient range is 1 to 1000, step 1.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension2_Koeficient ), InitialBalanceExtension2Value )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf2b0c5b6dfcd43e0bb873fb869ce3d59 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 90,
                    SeparatorGroup = initialbalance_extension2_separatorgroup,
                    Relation = initialbalance_extension2_Relation1,
                    Minimum = 1,
                    Maximum = 1000,
                    Increment = 1,
                } );
                // Upper line, constructor argument 100.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension2UpperLineColor ), new LineOptions { Color = InitialBalanceExtension2UpperLineColor.Color, LineStyle = InitialBalanceExtension2UpperLineStyle, Width = InitialBalanceExtension2UpperLineWidth, WithCheckBox = false }, 100 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONac29f4eccf7f4d0d9cf53543f0223b29 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension2_separatorgroup,
                    Relation = initialbalance_extension2_Relation1,
                } );
                // Bottom line, constructor argument 110.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension2BottomLineColor ), new LineOptions { Color = InitialBalanceExtension2BottomLineColor.Color, LineStyle = InitialBalanceExtension2BottomLineStyle, Width = InitialBalanceExtension2BottomLineWidth, WithCheckBox = false }, 110 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONeb5cde6ae1424f21950113cbccf0366b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension2_separatorgroup,
                    Relation = initialbalance_extension2_Relation1,
                } );
                // Group order 12 for extension 3.
                var initialbalance_extension3_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION61c2ea5aef7f40838c194e424741ba8b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 12 );
                // Every InitialBalance_Extension3_Visible entry except Off.
                var initialbalance_extension3_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension3_Visible ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The extension 3 lines mode, with no relation.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension3_Visible ), drawLinesModes.GetItemByValue( (int)InitialBalanceExtension3LinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 80,
                    SeparatorGroup = initialbalance_extension3_separatorgroup,
                } );
                // The extension 3 coefficient range is 1 to 1000, step 1.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension3_Koeficient ), InitialBalanceExtension3Value )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf2b0c5b6dfcd43e0bb873fb869ce3d59 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 90,
                    SeparatorGroup = initialbalance_extension3_separatorgroup,
                    Relation = initialbalance_extension3_Relation1,
                    Minimum = 1,
                    Maximum = 1000,
                    Increment = 1,
                } );
                // Upper line for extension 3.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension3UpperLineColor ), new LineOptions { Color = InitialBalanceExtension3UpperLineColor.Color, LineStyle = InitialBalanceExtension3UpperLineStyle, Width = InitialBalanceExtension3UpperLineWidth, WithCheckBox = false }, 100 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONac29f4eccf7f4d0d9cf53543f0223b29 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension3_separatorgroup,
                    Relation = initialbalance_extension3_Relation1,
                } );
                // Bottom line for extension 3.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension3BottomLineColor ), new LineOptions { Color = InitialBalanceExtension3BottomLineColor.Color, LineStyle = InitialBalanceExtension3BottomLineStyle, Width = InitialBalanceExtension3BottomLineWidth, WithCheckBox = false }, 110 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONeb5cde6ae1424f21950113cbccf0366b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension3_separatorgroup,
                    Relation = initialbalance_extension3_Relation1,
                } );
                // Group order 13 for extension 4.
                var initialbalance_extension4_separatorgroup = new SettingItemSeparatorGroup( loc._( nameof( Localization.Localization.TPOChartSettings.SECTION9ddb8e67e7bd48db810946ffcdbba18f ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ), 13 );
                // Every InitialBalance_Extension4_Visible entry except Off.
                var initialbalance_extension4_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension4_Visible ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The extension 4 lines mode, with no relation.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension4_Visible ), drawLinesModes.GetItemByValue( (int)InitialBalanceExtension4LinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 80,
                    SeparatorGroup = initialbalance_extension4_separatorgroup,
                } );
                // The extension 4 coefficient range is 1 to 1000, step 1.
                settings.Add( new SettingItemInteger( nameof( Localization.Localization.TPOChartSettings.InitialBalance_Extension4_Koeficient ), InitialBalanceExtension4Value )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf2b0c5b6dfcd43e0bb873fb869ce3d59 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 90,
                    SeparatorGroup = initialbalance_extension4_separatorgroup,
                    Relation = initialbalance_extension4_Relation1,
                    Minimum = 1,
                    Maximum = 1000,
                    Increment = 1,
                } );
                // Upper line for extension 4.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension4UpperLineColor ), new LineOptions { Color = InitialBalanceExtension4UpperLineColor.Color, LineStyle = InitialBalanceExtension4UpperLineStyle, Width = InitialBalanceExtension4UpperLineWidth, WithCheckBox = false }, 100 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONac29f4eccf7f4d0d9cf53543f0223b29 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension4_separatorgroup,
                    Relation = initialbalance_extension4_Relation1,
                } );
                // Bottom line for extension 4.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.InitialBalanceExtension4BottomLineColor ), new LineOptions { Color = InitialBalanceExtension4BottomLineColor.Color, LineStyle = InitialBalanceExtension4BottomLineStyle, Width = InitialBalanceExtension4BottomLineWidth, WithCheckBox = false }, 110 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONeb5cde6ae1424f21950113cbccf0366b ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = initialbalance_extension4_separatorgroup,
                    Relation = initialbalance_extension4_Relation1,
                } );
                // Four groups for the volume-analysis section. The base group gets string.Empty as
                // its title and order 13. The others take raw nameof keys with orders 14, 15 and
                // 16, and the histogram loop below reassigns items among them.
                var volumeanalysis_separatorgroup = new SettingItemSeparatorGroup( string.Empty, 13 );
                var volumeanalysis_separatorgroup1 = new SettingItemSeparatorGroup( nameof( Localization.Localization.TPOChartSettings.SECTION05934d221edb43cb8d5d8781c21c0dd1 ), 14 );
                var volumeanalysis_separatorgroup2 = new SettingItemSeparatorGroup( nameof( Localization.Localization.TPOChartSettings.SECTION56f89ad54b5747f59eb6304b44cac350 ), 15 );
                var volumeanalysis_volume_separatorgroup2 = new SettingItemSeparatorGroup( nameof( Localization.Localization.TPOChartSettings.SECTION7c1eb8e7d0a544e5a80239892fc0b9ed ), 16 );
                // True on VA_Visible. It is applied to the sync flag, both volume-analysis
                // lines-mode selectors, and histogram items that the loop below selects.
                var volumeanalysis_Setings_Relation0 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.VA_Visible ), new object[]{true} );
                // The item named VA_Visible edits ShowVolumeAnalysis. The setter reads it back
                // with a (bool) cast.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.VA_Visible ), ShowVolumeAnalysis )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION37f1ca2d482a4cdf8c70816d256d1789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 89,
                    SeparatorGroup = volumeanalysis_separatorgroup,
                } );
                // The sync flag between the volume-analysis step and the TPO custom step, gated by
                // VA_Visible.
                settings.Add( new SettingItemBoolean( nameof( Localization.Localization.TPOChartSettings.SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep ), SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONa4ef1e45411b49ce99890f04fe71b1e7 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 90,
                    SeparatorGroup = volumeanalysis_separatorgroup,
                    Relation = volumeanalysis_Setings_Relation0,
                } );
                // Every VA_VolumeAnalysisPOCDrawLinesMode entry except Off. Only the POC line
                // options use it.
                var volumeanalysis_Setings_Relation1 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisPOCDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The POC lines mode goes into group order 15 and depends on VA_Visible. Its line
                // options depend on this selector instead, giving a two-level chain.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisPOCDrawLinesMode ), drawLinesModes.GetItemByValue( (int)VolumeAnalysisPOCDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 110,
                    SeparatorGroup = volumeanalysis_separatorgroup2,
                    Relation = volumeanalysis_Setings_Relation0,
                } );
                // Constructor argument 30 and SortIndex 120. The colour, style and width map back
                // to the three VolumeAnalysisPOCLine properties.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisPOCLineColor ), new LineOptions { Color = VolumeAnalysisPOCLineColor.Color, LineStyle = VolumeAnalysisPOCLineStyle, Width = VolumeAnalysisPOCLineWidth, WithCheckBox = false }, 30 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = volumeanalysis_separatorgroup2,
                    SortIndex = 120,
                    Relation = volumeanalysis_Setings_Relation1,
                } );
                // Every VA_VolumeAnalysisValueAreaDrawLinesMode entry except Off.
                var volumeanalysis_Setings_Relation3 = new SettingItemRelationVisibility( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisValueAreaDrawLinesMode ), new object[]{drawLinesModes[1], drawLinesModes[2], drawLinesModes[3]} );
                // The value-area lines mode goes into group order 14 under VA_Visible.
                settings.Add( new SettingItemSelectorLocalized( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisValueAreaDrawLinesMode ), drawLinesModes.GetItemByValue( (int)VolumeAnalysisValueAreaDrawLinesMode ), drawLinesModes )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTION89a53cb676ad42dfa1bfa5569957a2d1 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SortIndex = 130,
                    SeparatorGroup = volumeanalysis_separatorgroup1,
                    Relation = volumeanalysis_Setings_Relation0,
                } );
                // Value-area line options at SortIndex 140, gated by the value-area lines mode.
                settings.Add( new SettingItemLineOptions( nameof( Localization.Localization.TPOChartSettings.VA_VolumeAnalysisValueAreaLineColor ), new LineOptions { Color = VolumeAnalysisValueAreaLineColor.Color, LineStyle = VolumeAnalysisValueAreaLineStyle, Width = VolumeAnalysisValueAreaLineWidth, WithCheckBox = false }, 30 )
                {
                    Text = loc._( nameof( Localization.Localization.TPOChartSettings.SECTIONf066ef8579b94b7bb23aa9b5bc5c3789 ), null, nameof( Localization.Localization.TPOChartSettings.TPOChartColors ) ),
                    SeparatorGroup = volumeanalysis_separatorgroup1,
                    SortIndex = 140,
                    Relation = volumeanalysis_Setings_Relation3,
                } );
                // Items from VAHistogramSettings are changed in place by the loop and then
                // appended. The later ifs override earlier ones, so an item named in several lists
                // ends with the last assignment.
                var vaHistogram_Settings = VAHistogramSettings.Settings;
                foreach (var item in vaHistogram_Settings)
                {
                    // Shifts each histogram item's order by 100, so an item with SortIndex 20
                    // becomes 120.
                    item.SortIndex += 100;
                    // Default group for every histogram item. The name checks below move specific
                    // items to other groups.
                    item.SeparatorGroup = volumeanalysis_separatorgroup;
                    // Items with no relation, and the three named visible toggles, get Relation0
                    // and so depend on VA_Visible. Any other item keeps the relation it already
                    // had.
                    if (item.Relation == null || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.VolumeHistogram_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.VolumeAnalysis_Visible))
                        item.Relation = volumeanalysis_Setings_Relation0;
                    // Moves ValueAreaHistogram_Visible to group order 15. The check at 840 marks
                    // it Hidden as well.
                    if (item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Visible))
                        item.SeparatorGroup = volumeanalysis_separatorgroup2;
                    // Four items move to the group with order 16.
                    if (item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_UpperVA_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_LowerVA_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Show_ValueArea_Extension_Lines) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_InitialBalance_Visible))
                        item.SeparatorGroup = volumeanalysis_volume_separatorgroup2;
                    // Six items move to the group with order 14.
                    // ValueAreaHistogram_Show_TPO_Extension_Lines is among them and is also hidden
                    // below.
                    if (item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_High_VA_LinesVisible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_High_VA_LinesType) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_High_VA_LinesStyle) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Low_VA_LinesVisible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Low_VA_LinesType) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Show_TPO_Extension_Lines))
                        item.SeparatorGroup = volumeanalysis_separatorgroup1;
                    // Five items are marked Hidden after their relation and group have been set.
                    // For example, VolumeHistogram_Visible ends with Relation0, the default group
                    // and VisibilityMode.Hidden.
                    if (item.Name == nameof(Localization.Localization.VolumeProfile_Settings.VolumeHistogram_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Visible) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Show_POC_Extension_Lines) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Show_TPO_Extension_Lines) || item.Name == nameof(Localization.Localization.VolumeProfile_Settings.ValueAreaHistogram_Extend))
                    {
                        item.VisibilityMode = VisibilityMode.Hidden;
                    }
                }
                // Histogram items go after all TPO items. The setter's final call hands the same
                // combined list back to VAHistogramSettings.
                settings.AddRange( vaHistogram_Settings );
                return settings;
            }
            // Each block looks up one name and runs only when GetItemByName gives a non-null item.
            // Where an `as` cast is used, the item must also have the expected type, so a missing
            // or differently typed item leaves its property unchanged. The blocks are independent
            // except where two of them write the same property.
            set
            {
                // Boolean items are read without an `as` check, so any item with this name is
                // accepted. A Value that is not a boxed bool throws InvalidCastException.
                var FixedRatio_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.FixedRatio) );
                if (FixedRatio_SettingItemBoolean != null)
                    FixedRatio = (bool)FixedRatio_SettingItemBoolean.Value;
                // Same direct (bool) pattern, for the sync flag.
                var SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep) );
                if (SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep_SettingItemBoolean != null)
                    SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep = (bool)SynhronizeVolumeAnalysisCustomeStepWithTPOCustomeStep_SettingItemBoolean.Value;
                // ShowValueArea is restored from its toggle item. The local's name aside, it reads
                // the ShowValueArea item.
                var ValueAreaHistogram_Visible_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowValueArea) );
                if (ValueAreaHistogram_Visible_SettingItemBoolean != null)
                    ShowValueArea = (bool)ValueAreaHistogram_Visible_SettingItemBoolean.Value;
                // Selector pattern: `as SettingItemSelectorLocalized` filters by type, and Value
                // is then cast to SelectItem and its Value to int and then to the enum. For
                // example, choosing ExtendRight stores 2 in ValueAreaLinesMode.
                var ValueAreaHistogram_Base_PriceType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ValueAreaLinesMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Base_PriceType_SettingItemSelectorLocalized != null)
                    ValueAreaLinesMode = (TPODrawLinesMode)(int)((SelectItem)ValueAreaHistogram_Base_PriceType_SettingItemSelectorLocalized.Value).Value;
                // POCDrawLinesMode is restored from the chosen SelectItem's value, not its
                // position in drawLinesModes.
                var ValueAreaHistogram_Show_POC_Extension_Lines_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.POCDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Show_POC_Extension_Lines_SettingItemSelectorLocalized != null)
                    POCDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)ValueAreaHistogram_Show_POC_Extension_Lines_SettingItemSelectorLocalized.Value).Value;
                // The int is taken before the division, and 100d makes the division
                // floating-point. A Value of 70 gives 0.7, the inverse of the getter's ×100.
                var ValueAreaHistogram_Base_Period_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.Percentage) );
                if (ValueAreaHistogram_Base_Period_SettingItemInteger != null)
                    ValueAreaPercent = (int)ValueAreaHistogram_Base_Period_SettingItemInteger.Value / 100d;
                // SinglesDrawLinesMode is restored by SelectItem value.
                var ValueAreaHistogram_BowUpperHigh_DrawLinesMode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SinglesDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_BowUpperHigh_DrawLinesMode_SettingItemSelectorLocalized != null)
                    SinglesDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)ValueAreaHistogram_BowUpperHigh_DrawLinesMode_SettingItemSelectorLocalized.Value).Value;
                // The Off entry carries SingleColor's int, so choosing it stores
                // TPOOutOfValueAreaColoringMode.SingleColor.
                var ValueAreaHistogram_Show_TPO_Extension_Lines_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OutOfValueAreaColoringMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Show_TPO_Extension_Lines_SettingItemSelectorLocalized != null)
                    OutOfValueAreaColoringMode = (TPOOutOfValueAreaColoringMode)(int)((SelectItem)ValueAreaHistogram_Show_TPO_Extension_Lines_SettingItemSelectorLocalized.Value).Value;
                // Color1 goes to the custom text colour and Color2 to the custom back colour,
                // matching the getter's PairColor argument order.
                var ValueAreaHistogram_Low_VA_color_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OutOfValueAreaCustomTextColorBackColor) ) as SettingItemPairColor;
                if (ValueAreaHistogram_Low_VA_color_SettingItemPairColor != null) {
                    OutOfValueAreaCustomTextColor.Color = ((PairColor)(object)ValueAreaHistogram_Low_VA_color_SettingItemPairColor.Value).Color1;
                    OutOfValueAreaCustomBackColor.Color = ((PairColor)(object)ValueAreaHistogram_Low_VA_color_SettingItemPairColor.Value).Color2;
                }
                // A line-options item fills three properties at once from one LineOptions value:
                // colour, style and width.
                var ValueAreaHistogram_HighVAL_POC_Extension_Lines_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SinglesColor) ) as SettingItemLineOptions;
                if (ValueAreaHistogram_HighVAL_POC_Extension_Lines_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)ValueAreaHistogram_HighVAL_POC_Extension_Lines_SettingItemLineOptions.Value;
                    SinglesColor.Color = lineOptions.Color;
                    SinglesLineStyle = lineOptions.LineStyle;
                    SinglesLineWidth = lineOptions.Width;
                }
                // VAH/VAL colour, style and width are restored together.
                var ValueAreaHistogram_BowUpperHigh_HistogramLineColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VAHVALColor) ) as SettingItemLineOptions;
                if (ValueAreaHistogram_BowUpperHigh_HistogramLineColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)ValueAreaHistogram_BowUpperHigh_HistogramLineColor_SettingItemLineOptions.Value;
                    VAHVALColor.Color = lineOptions.Color;
                    VAHVALLineStyle = lineOptions.LineStyle;
                    VAHVALLineWidth = lineOptions.Width;
                }
                // POCColor.Color is set here and again further down from the
                // LetterBorderColor-named item. When both items are present, the later block's
                // colour is the one that stays.
                var ValueAreaHistogram_Base_HistogramLineColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.POCColor) ) as SettingItemLineOptions;
                if (ValueAreaHistogram_Base_HistogramLineColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)ValueAreaHistogram_Base_HistogramLineColor_SettingItemLineOptions.Value;
                    POCColor.Color = lineOptions.Color;
                    POCLineStyle = lineOptions.LineStyle;
                    POCLineWidth = lineOptions.Width;
                }
                // ShowBar is restored with a (bool) cast.
                var POC_Visible_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowBar) );
                if (POC_Visible_SettingItemBoolean != null)
                    ShowBar = (bool)POC_Visible_SettingItemBoolean.Value;
                // POCType is restored by value, so the Highest entry stores 3.
                var ValueAreaHistogram_Low_VA_LinesType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.POCType) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Low_VA_LinesType_SettingItemSelectorLocalized != null)
                    POCType = (TPOChartPOCType)(int)((SelectItem)ValueAreaHistogram_Low_VA_LinesType_SettingItemSelectorLocalized.Value).Value;
                // ColoringMode comes from the SelectItem value, not the list position. Reordering
                // colorModes in the getter therefore changes the relations but not this mapping.
                var ValueAreaHistogram_Low_VA_LinesStyle_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ColorMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Low_VA_LinesStyle_SettingItemSelectorLocalized != null)
                    ColoringMode = (TPOChartColoringMode)(int)((SelectItem)ValueAreaHistogram_Low_VA_LinesStyle_SettingItemSelectorLocalized.Value).Value;
                // DisplayStyle is restored by SelectItem value.
                var ValueAreaHistogram_Low_VA_LinesVisible_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.DisplayStyle) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Low_VA_LinesVisible_SettingItemSelectorLocalized != null)
                    DisplayStyle = (TPOChartDisplayStyle)(int)((SelectItem)ValueAreaHistogram_Low_VA_LinesVisible_SettingItemSelectorLocalized.Value).Value;
                // VAPositionType is filled from a selector with this name whenever the incoming
                // list carries one.
                var ValueAreaHistogram_High_VA_LinesType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VAPositionType) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_High_VA_LinesType_SettingItemSelectorLocalized != null)
                    VAPositionType = (TPOChartVAProfilePosition)(int)((SelectItem)ValueAreaHistogram_High_VA_LinesType_SettingItemSelectorLocalized.Value).Value;
                // VAWidthPercentage is read by a direct int cast of Value with no `as` type check.
                var ValueAreaHistogram_High_VA_LinesStyle_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VAWidthPercentage) );
                if (ValueAreaHistogram_High_VA_LinesStyle_SettingItemInteger != null)
                    VAWidthPercentage = (int)ValueAreaHistogram_High_VA_LinesStyle_SettingItemInteger.Value;
                // VA_Visible maps back to ShowVolumeAnalysis.
                var ValueAreaHistogram_High_VA_LinesVisible_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VA_Visible) );
                if (ValueAreaHistogram_High_VA_LinesVisible_SettingItemBoolean != null)
                    ShowVolumeAnalysis = (bool)ValueAreaHistogram_High_VA_LinesVisible_SettingItemBoolean.Value;
                // ShowMarkerOnEachBar uses the value, so the MarkerOnLowPrice entry at position 4
                // comes back as 3.
                var ValueAreaHistogram_HighVAL_POC_Type_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowMarkerOnEachBar) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_HighVAL_POC_Type_SettingItemSelectorLocalized != null)
                    ShowMarkerOnEachBar = (TPOChartBarPriceType)(int)((SelectItem)ValueAreaHistogram_HighVAL_POC_Type_SettingItemSelectorLocalized.Value).Value;
                // One colour item yields two properties. GetValue<Color> gives the marker colour,
                // and Checked gives ShowOpenMarkers.
                var ValueAreaHistogram_HighVAL_POC_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OpenMarkerColor) ) as SettingItemColor;
                if (ValueAreaHistogram_HighVAL_POC_Color_SettingsItemColor != null) {
                    OpenMarkerColor.Color = ValueAreaHistogram_HighVAL_POC_Color_SettingsItemColor.GetValue<Color>();
                    ShowOpenMarkers = ValueAreaHistogram_HighVAL_POC_Color_SettingsItemColor.Checked;
                }
                // The open marker border colour is read through GetValue<Color>.
                var ValueAreaHistogram_Low_VA_lColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OpenMarkerBorderColor) ) as SettingItemColor;
                if (ValueAreaHistogram_Low_VA_lColor_SettingsItemColor != null) {
                    OpenMarkerBorderColor.Color = ValueAreaHistogram_Low_VA_lColor_SettingsItemColor.GetValue<Color>();
                }
                // OpenMarkersType by value: the OpenMarkerSingle entry yields
                // (TPOChartMarkerType)2 even though it sits at position 1.
                var ValueAreaHistogram_Low_VA_Shape_Type_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OpenMarkersType) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Low_VA_Shape_Type_SettingItemSelectorLocalized != null)
                    OpenMarkersType = (TPOChartMarkerType)(int)((SelectItem)ValueAreaHistogram_Low_VA_Shape_Type_SettingItemSelectorLocalized.Value).Value;
                // OpenMarkersDrawLinesMode is restored by SelectItem value.
                var ValueAreaHistogram_High_VA_Shape_DrawLinesType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.OpenMarkersDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_High_VA_Shape_DrawLinesType_SettingItemSelectorLocalized != null)
                    OpenMarkersDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)ValueAreaHistogram_High_VA_Shape_DrawLinesType_SettingItemSelectorLocalized.Value).Value;
                // Open-marker extension line colour, style and width.
                var ValueAreaHistogram_HighVAL_VA_Lines_Color_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ExtendOpenMarkersColor) ) as SettingItemLineOptions;
                if (ValueAreaHistogram_HighVAL_VA_Lines_Color_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)ValueAreaHistogram_HighVAL_VA_Lines_Color_SettingItemLineOptions.Value;
                    ExtendOpenMarkersColor.Color = lineOptions.Color;
                    ExtendOpenMarkersLineStyle = lineOptions.LineStyle;
                    ExtendOpenMarkersLineWidth = lineOptions.Width;
                }
                // The close marker colour and the ShowCloseMarkers flag are read from the same
                // checkbox colour item.
                var ValueAreaHistogram_Low_VA_Shape_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.CloseMarkerColor) ) as SettingItemColor;
                if (ValueAreaHistogram_Low_VA_Shape_Color_SettingsItemColor != null) {
                    CloseMarkerColor.Color = ValueAreaHistogram_Low_VA_Shape_Color_SettingsItemColor.GetValue<Color>();
                    ShowCloseMarkers = ValueAreaHistogram_Low_VA_Shape_Color_SettingsItemColor.Checked;
                }
                // The close marker border colour is read through GetValue<Color>.
                var ValueAreaHistogram_Low_VA_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.CloseMarkerBorderColor) ) as SettingItemColor;
                if (ValueAreaHistogram_Low_VA_Color_SettingsItemColor != null) {
                    CloseMarkerBorderColor.Color = ValueAreaHistogram_Low_VA_Color_SettingsItemColor.GetValue<Color>();
                }
                // CloseMarkersType uses the same value mapping as OpenMarkersType.
                var ValueAreaHistogram_Low_VA_Shape_Stype_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.CloseMarkersType) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_Low_VA_Shape_Stype_SettingItemSelectorLocalized != null)
                    CloseMarkersType = (TPOChartMarkerType)(int)((SelectItem)ValueAreaHistogram_Low_VA_Shape_Stype_SettingItemSelectorLocalized.Value).Value;
                // CloseMarkersDrawLinesMode is restored by SelectItem value.
                var ValueAreaHistogram_High_VA_Shape_DrawLinesMode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.CloseMarkersDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (ValueAreaHistogram_High_VA_Shape_DrawLinesMode_SettingItemSelectorLocalized != null)
                    CloseMarkersDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)ValueAreaHistogram_High_VA_Shape_DrawLinesMode_SettingItemSelectorLocalized.Value).Value;
                // Close-marker extension line colour, style and width.
                var ValueAreaHistogram_HighVAL_VA_LinesLine_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ExtendCloseMarkersColor) ) as SettingItemLineOptions;
                if (ValueAreaHistogram_HighVAL_VA_LinesLine_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)ValueAreaHistogram_HighVAL_VA_LinesLine_SettingItemLineOptions.Value;
                    ExtendCloseMarkersColor.Color = lineOptions.Color;
                    ExtendCloseMarkersLineStyle = lineOptions.LineStyle;
                    ExtendCloseMarkersLineWidth = lineOptions.Width;
                }
                // Color1 is the open marker fill and Color2 its border. This pair is cast without
                // the (object) step used for the out-of-value-area pair.
                var ValueAreaHistogram_Base_OpenColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.EachBarMarkerOpenColor) ) as SettingItemPairColor;
                if (ValueAreaHistogram_Base_OpenColor_SettingItemPairColor != null) {
                    EachBarMarkerOpenColor.Color = ((PairColor)ValueAreaHistogram_Base_OpenColor_SettingItemPairColor.Value).Color1;
                    EachBarMarkerOpenBorderColor.Color = ((PairColor)ValueAreaHistogram_Base_OpenColor_SettingItemPairColor.Value).Color2;
                }
                // Close marker fill and border.
                var EachBarMarkerClose_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.EachBarMarkerCloseColor) ) as SettingItemPairColor;
                if (EachBarMarkerClose_SettingItemPairColor != null) {
                    EachBarMarkerCloseColor.Color = ((PairColor)EachBarMarkerClose_SettingItemPairColor.Value).Color1;
                    EachBarMarkerCloseBorderColor.Color = ((PairColor)EachBarMarkerClose_SettingItemPairColor.Value).Color2;
                }
                // Half-back marker fill and border.
                var ValueAreaHistogram_Low_VA_lColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.EachBarMarkerHalfBackColor) ) as SettingItemPairColor;
                if (ValueAreaHistogram_Low_VA_lColor_SettingItemPairColor != null) {
                    EachBarMarkerHalfBackColor.Color = ((PairColor)ValueAreaHistogram_Low_VA_lColor_SettingItemPairColor.Value).Color1;
                    EachBarMarkerHalfBackBorderColor.Color = ((PairColor)ValueAreaHistogram_Low_VA_lColor_SettingItemPairColor.Value).Color2;
                }
                // EachBarMarkersType takes 0 or 1 from the two-entry list.
                var EachBarMarkersType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.EachBarMarkersType) ) as SettingItemSelectorLocalized;
                if (EachBarMarkersType_SettingItemSelectorLocalized != null)
                    EachBarMarkersType = (TPOChartMarkerType)(int)((SelectItem)EachBarMarkersType_SettingItemSelectorLocalized.Value).Value;
                // ShowInitialBalance is restored with a (bool) cast.
                var BuildInitialBalance_Visible_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowInitialBalance) );
                if (BuildInitialBalance_Visible_SettingItemBoolean != null)
                    ShowInitialBalance = (bool)BuildInitialBalance_Visible_SettingItemBoolean.Value;
                // The open-price flag for the initial-balance bar.
                var BuildInitialBalance_ShowOpenPriceMarkerOnIBBar_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceShowOpenPriceMarkerOnIBBar) );
                if (BuildInitialBalance_ShowOpenPriceMarkerOnIBBar_SettingItemBoolean != null)
                    InitialBalanceShowOpenPriceMarkerOnIBBar = (bool)BuildInitialBalance_ShowOpenPriceMarkerOnIBBar_SettingItemBoolean.Value;
                // The Profile_Visible item maps back to ShowProfileRowCount.
                var Profile_Visible_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.Profile_Visible) );
                if (Profile_Visible_SettingItemBoolean != null)
                    ShowProfileRowCount = (bool)Profile_Visible_SettingItemBoolean.Value;
                // Hidden integer items use an `as SettingItemInteger` check before the int cast.
                var BuildFrom_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BuildFrom_Koeficient) ) as SettingItemInteger;
                if (BuildFrom_Koeficient_SettingItemInteger != null)
                    BuildFromKoeficient = (int)(BuildFrom_Koeficient_SettingItemInteger).Value;
                // The hidden profile coefficient.
                var Profile_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.Profile_Koeficient) ) as SettingItemInteger;
                if (Profile_Koeficient_SettingItemInteger != null)
                    ProfileKoeficient = (int)(Profile_Koeficient_SettingItemInteger).Value;
                // The initial-balance coefficient. Its 1 to 10000 range is set on the item in the
                // getter and is not rechecked here.
                var BuildInitialBalance_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceKoeficient) ) as SettingItemInteger;
                if (BuildInitialBalance_Koeficient_SettingItemInteger != null)
                    InitialBalanceKoeficient = (int)(BuildInitialBalance_Koeficient_SettingItemInteger).Value;
                // The int Value is cast straight to BasePeriod, matching the getter's (int) cast.
                var BuildFrom_Period_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BuildFrom_Period) ) as SettingItemInteger;
                if (BuildFrom_Period_SettingItemInteger != null)
                    BuildFromPeriod = (BasePeriod)(BuildFrom_Period_SettingItemInteger).Value;
                // ProfilePeriod goes back the same way.
                var Profile_Period_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.Profile_Period) ) as SettingItemInteger;
                if (Profile_Period_SettingItemInteger != null)
                    ProfilePeriod = (BasePeriod)(Profile_Period_SettingItemInteger).Value;
                // Unlike the two hidden periods, this one comes from a selector. Its SelectItem
                // value goes through int to BasePeriod.
                var BuildInitialBalance_Period_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Period) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Period_SettingItemSelectorLocalized != null)
                    InitialBalancePeriod = (BasePeriod)(int)((SelectItem)(BuildInitialBalance_Period_SettingItemSelectorLocalized).Value).Value;
                // InitialBalanceStyle is restored by SelectItem value.
                var BuildInitialBalance_Style_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceStyle) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Style_SettingItemSelectorLocalized != null)
                    InitialBalanceStyle = (TPOChartInitialBalanceStyle)(int)((SelectItem)(BuildInitialBalance_Style_SettingItemSelectorLocalized).Value).Value;
                // High lines mode for the initial balance.
                var BuildInitialBalance_High_Drawlines_Mode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceHighDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_High_Drawlines_Mode_SettingItemSelectorLocalized != null)
                    InitialBalanceHighDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_High_Drawlines_Mode_SettingItemSelectorLocalized).Value).Value;
                // High line colour, style and width.
                var BuildInitialBalance_High_Color_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceHighLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_High_Color_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_High_Color_SettingItemLineOptions).Value;
                    InitialBalanceHighLineColor.Color = lineOptions.Color;
                    InitialBalanceHighLineStyle = lineOptions.LineStyle;
                    InitialBalanceHighLineWidth = lineOptions.Width;
                }
                // Low lines mode.
                var BuildInitialBalance_Low_Drawlines_Mode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceLowDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Low_Drawlines_Mode_SettingItemSelectorLocalized != null)
                    InitialBalanceLowDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Low_Drawlines_Mode_SettingItemSelectorLocalized).Value).Value;
                // Low line colour, style and width.
                var BuildInitialBalance_Low_Color_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceLowLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Low_Color_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Low_Color_SettingItemLineOptions).Value;
                    InitialBalanceLowLineColor.Color = lineOptions.Color;
                    InitialBalanceLowLineStyle = lineOptions.LineStyle;
                    InitialBalanceLowLineWidth = lineOptions.Width;
                }
                // Mid lines mode.
                var BuildInitialBalance_Mid_Drawlines_Mode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceMidDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Mid_Drawlines_Mode_SettingItemSelectorLocalized != null)
                    InitialBalanceMidDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Mid_Drawlines_Mode_SettingItemSelectorLocalized).Value).Value;
                // Mid line colour, style and width.
                var BuildInitialBalance_Mid_Color_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceMidLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Mid_Color_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Mid_Color_SettingItemLineOptions).Value;
                    InitialBalanceMidLineColor.Color = lineOptions.Color;
                    InitialBalanceMidLineStyle = lineOptions.LineStyle;
                    InitialBalanceMidLineWidth = lineOptions.Width;
                }
                // The extension 1 lines mode, read from the selector named
                // InitialBalance_Extension1_Visible.
                var BuildInitialBalance_Extension1_Visible_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension1_Visible) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Extension1_Visible_SettingItemSelectorLocalized != null)
                    InitialBalanceExtension1LinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Extension1_Visible_SettingItemSelectorLocalized).Value).Value;
                // Extension 2 lines mode.
                var BuildInitialBalance_Extension2_Visible_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension2_Visible) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Extension2_Visible_SettingItemSelectorLocalized != null)
                    InitialBalanceExtension2LinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Extension2_Visible_SettingItemSelectorLocalized).Value).Value;
                // Extension 3 lines mode.
                var BuildInitialBalance_Extension3_Visible_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension3_Visible) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Extension3_Visible_SettingItemSelectorLocalized != null)
                    InitialBalanceExtension3LinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Extension3_Visible_SettingItemSelectorLocalized).Value).Value;
                // Extension 4 lines mode.
                var BuildInitialBalance_Extension4_Visible_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension4_Visible) ) as SettingItemSelectorLocalized;
                if (BuildInitialBalance_Extension4_Visible_SettingItemSelectorLocalized != null)
                    InitialBalanceExtension4LinesMode = (TPODrawLinesMode)(int)((SelectItem)(BuildInitialBalance_Extension4_Visible_SettingItemSelectorLocalized).Value).Value;
                // The extension 1 coefficient. The 1 to 1000 bounds are set only on the item in
                // the getter.
                var BuildInitialBalance_Extension1_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension1_Koeficient) ) as SettingItemInteger;
                if (BuildInitialBalance_Extension1_Koeficient_SettingItemInteger != null)
                    InitialBalanceExtension1Value = (int)(BuildInitialBalance_Extension1_Koeficient_SettingItemInteger).Value;
                // Extension 1 upper line.
                var BuildInitialBalance_Extension1_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension1UpperLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension1_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension1_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension1UpperLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension1UpperLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension1UpperLineWidth = lineOptions.Width;
                }
                // Extension 1 bottom line, despite the local's name.
                var BuildInitialBalance_Extension1_High_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension1BottomLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension1_High_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension1_High_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension1BottomLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension1BottomLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension1BottomLineWidth = lineOptions.Width;
                }
                // Extension 2 coefficient.
                var BuildInitialBalance_Extension2_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension2_Koeficient) ) as SettingItemInteger;
                if (BuildInitialBalance_Extension2_Koeficient_SettingItemInteger != null)
                    InitialBalanceExtension2Value = (int)(BuildInitialBalance_Extension2_Koeficient_SettingItemInteger).Value;
                // Extension 2 upper line.
                var BuildInitialBalance_Extension2_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension2UpperLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension2_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension2_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension2UpperLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension2UpperLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension2UpperLineWidth = lineOptions.Width;
                }
                // Extension 2 bottom line.
                var BuildInitialBalance_Extension2_High_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension2BottomLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension2_High_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension2_High_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension2BottomLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension2BottomLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension2BottomLineWidth = lineOptions.Width;
                }
                // Extension 3 coefficient.
                var BuildInitialBalance_Extension3_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension3_Koeficient) ) as SettingItemInteger;
                if (BuildInitialBalance_Extension3_Koeficient_SettingItemInteger != null)
                    InitialBalanceExtension3Value = (int)(BuildInitialBalance_Extension3_Koeficient_SettingItemInteger).Value;
                // Extension 3 upper line.
                var BuildInitialBalance_Extension3_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension3UpperLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension3_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension3_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension3UpperLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension3UpperLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension3UpperLineWidth = lineOptions.Width;
                }
                // Extension 3 bottom line.
                var BuildInitialBalance_Extension3_High_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension3BottomLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension3_High_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension3_High_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension3BottomLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension3BottomLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension3BottomLineWidth = lineOptions.Width;
                }
                // Extension 4 coefficient.
                var BuildInitialBalance_Extension4_Koeficient_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalance_Extension4_Koeficient) ) as SettingItemInteger;
                if (BuildInitialBalance_Extension4_Koeficient_SettingItemInteger != null)
                    InitialBalanceExtension4Value = (int)(BuildInitialBalance_Extension4_Koeficient_SettingItemInteger).Value;
                // Extension 4 upper line.
                var BuildInitialBalance_Extension4_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension4UpperLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension4_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension4_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension4UpperLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension4UpperLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension4UpperLineWidth = lineOptions.Width;
                }
                // Extension 4 bottom line.
                var BuildInitialBalance_Extension4_High_BaseColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceExtension4BottomLineColor) ) as SettingItemLineOptions;
                if (BuildInitialBalance_Extension4_High_BaseColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(BuildInitialBalance_Extension4_High_BaseColor_SettingItemLineOptions).Value;
                    InitialBalanceExtension4BottomLineColor.Color = lineOptions.Color;
                    InitialBalanceExtension4BottomLineStyle = lineOptions.LineStyle;
                    InitialBalanceExtension4BottomLineWidth = lineOptions.Width;
                }
                // Two checks guard this block: the item must be a range selector, and its Value
                // must be a DateTimeRange. Otherwise HistoryRange keeps its current value.
                var UseCustomStep_SettingItemRangeSelector = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.HistoryRange) ) as SettingItemRangeSelector;
                if (UseCustomStep_SettingItemRangeSelector != null) {
                    // Value is read through the SettingItem base type and converted with `as`, so
                    // a wrong type gives null instead of an exception.
                    var historyRange = ((SettingItem)UseCustomStep_SettingItemRangeSelector).Value as DateTimeRange;
                    if (historyRange != null)
                        HistoryRange = historyRange;
                }
                // UseCustomStep is read with a direct (bool) cast.
                var UseCustomStep_SettingItemBoolean = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.UseCustomStep) );
                if (UseCustomStep_SettingItemBoolean != null)
                    UseCustomStep = (bool)UseCustomStep_SettingItemBoolean.Value;
                // CustomStep is read through an `as SettingItemInteger` check. No range is
                // applied.
                var UseCustomStep_SettingItemInteger = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.CustomStep) ) as SettingItemInteger;
                if (UseCustomStep_SettingItemInteger != null)
                    CustomStep = (int)UseCustomStep_SettingItemInteger.Value;
                // The midpoint colour and the ShowMidPoint flag are read from one checkbox colour
                // item.
                var ColoringMode_Color_Paint_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.MidPointColor) ) as SettingItemColor;
                if (ColoringMode_Color_Paint_SettingsItemColor != null) {
                    MidPointColor.Color = ColoringMode_Color_Paint_SettingsItemColor.GetValue<Color>();
                    ShowMidPoint = ColoringMode_Color_Paint_SettingsItemColor.Checked;
                }
                // MidPointDrawLinesMode is restored by SelectItem value.
                var ColoringMode_Base_ValueAreaHistogram_DrawLinesType_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.MidPointDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (ColoringMode_Base_ValueAreaHistogram_DrawLinesType_SettingItemSelectorLocalized != null)
                    MidPointDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(ColoringMode_Base_ValueAreaHistogram_DrawLinesType_SettingItemSelectorLocalized).Value).Value;
                // Midpoint extension line colour, style and width.
                var ColoringMode_Base_ValueAreaHistogram_LinesColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ExtendMidPointColor) ) as SettingItemLineOptions;
                if (ColoringMode_Base_ValueAreaHistogram_LinesColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(ColoringMode_Base_ValueAreaHistogram_LinesColor_SettingItemLineOptions).Value;
                    ExtendMidPointColor.Color = lineOptions.Color;
                    ExtendMidPointLineStyle = lineOptions.LineStyle;
                    ExtendMidPointLineWidth = lineOptions.Width;
                }
                // The hovered frame colour is assigned directly, not through a .Color member,
                // matching how the getter passed it.
                var ProfileRowHigh_FrameOnMouseHover_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleBorderColorHovered) ) as SettingItemLineOptions;
                if (ProfileRowHigh_FrameOnMouseHover_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(ProfileRowHigh_FrameOnMouseHover_SettingItemLineOptions).Value;
                    ProfileFrameColorHovered = lineOptions.Color;
                    ProfileFrameStyleHovered = lineOptions.LineStyle;
                    ProfileFrameWidthHovered = lineOptions.Width;
                }
                // The selected frame colour, style and width, assigned the same direct way.
                var ProfileRowHigh_FrameOnMouseClick_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleBorderColorSelected) ) as SettingItemLineOptions;
                if (ProfileRowHigh_FrameOnMouseClick_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(ProfileRowHigh_FrameOnMouseClick_SettingItemLineOptions).Value;
                    ProfileFrameColorSelected = lineOptions.Color;
                    ProfileFrameStyleSelected = lineOptions.LineStyle;
                    ProfileFrameWidthSelected = lineOptions.Width;
                }
                // Plain colour items are read by a (Color) cast of the base Value. The checkbox
                // colour items above use GetValue<Color> instead.
                var ProfileRowHigh_HoverColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.LetterHoveredBackgroundColor) ) as SettingItemColor;
                if (ProfileRowHigh_HoverColor_SettingsItemColor != null) {
                    LetterHoveredBackgroundColor.Color = (Color)((SettingItem)ProfileRowHigh_HoverColor_SettingsItemColor).Value;
                }
                // The SingleBorderColor-named item maps back to LetterBorderColor.
                var ProfileRowHigh_BorderColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleBorderColor) ) as SettingItemColor;
                if (ProfileRowHigh_BorderColor_SettingsItemColor != null) {
                    LetterBorderColor.Color = (Color)((SettingItem)ProfileRowHigh_BorderColor_SettingsItemColor).Value;
                }
                // SingleProfileColor is restored.
                var ColoringMode_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleProfileColor) ) as SettingItemColor;
                if (ColoringMode_Color_SettingsItemColor != null) {
                    SingleProfileColor.Color = (Color)((SettingItem)ColoringMode_Color_SettingsItemColor).Value;
                }
                // SingleProfileTextColor is restored.
                var ColoringMode_BorderColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleProfileTextColor) ) as SettingItemColor;
                if (ColoringMode_BorderColor_SettingsItemColor != null) {
                    SingleProfileTextColor.Color = (Color)((SettingItem)ColoringMode_BorderColor_SettingsItemColor).Value;
                }
                // The SingleVolumeColor-named item maps back to VolumeColor.
                var ColoringMode_VolumePaint_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.SingleVolumeColor) ) as SettingItemColor;
                if (ColoringMode_VolumePaint_Color_SettingsItemColor != null) {
                    VolumeColor.Color = (Color)((SettingItem)ColoringMode_VolumePaint_Color_SettingsItemColor).Value;
                }
                // The VolumeTextControlColor-named item maps back to VolumeTextColor.
                var ColoringMode_VolumeTextPaint_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VolumeTextControlColor) ) as SettingItemColor;
                if (ColoringMode_VolumeTextPaint_Color_SettingsItemColor != null) {
                    VolumeTextColor.Color = (Color)((SettingItem)ColoringMode_VolumeTextPaint_Color_SettingsItemColor).Value;
                }
                // The VolumeHeatMapTextColor-named item maps back to HeatmapTextColor.
                var ColoringMode_VolumeHeatmapTextPaint_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VolumeHeatMapTextColor) ) as SettingItemColor;
                if (ColoringMode_VolumeHeatmapTextPaint_Color_SettingsItemColor != null) {
                    HeatmapTextColor.Color = (Color)((SettingItem)ColoringMode_VolumeHeatmapTextPaint_Color_SettingsItemColor).Value;
                }
                // Color1 goes to DeltaUpColor and Color2 to DeltaDownColor.
                var DeltaPaint_DeltaColorUP_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.DeltaBackgroundColor) ) as SettingItemPairColor;
                if (DeltaPaint_DeltaColorUP_SettingItemPairColor != null) {
                    DeltaUpColor.Color = ((PairColor)((SettingItem)DeltaPaint_DeltaColorUP_SettingItemPairColor).Value).Color1;
                    DeltaDownColor.Color = ((PairColor)((SettingItem)DeltaPaint_DeltaColorUP_SettingItemPairColor).Value).Color2;
                }
                // Delta up and down text colours.
                var DeltaPaint_TextColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.DeltaTextColor) ) as SettingItemPairColor;
                if (DeltaPaint_TextColor_SettingItemPairColor != null) {
                    DeltaUpTextColor.Color = ((PairColor)((SettingItem)DeltaPaint_TextColor_SettingItemPairColor).Value).Color1;
                    DeltaDownTextColor.Color = ((PairColor)((SettingItem)DeltaPaint_TextColor_SettingItemPairColor).Value).Color2;
                }
                // Delta 'none' colour.
                var DeltaPaint_DeltaColorNone_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.DeltaNoneColor) ) as SettingItemColor;
                if (DeltaPaint_DeltaColorNone_SettingsItemColor != null) {
                    DeltaNoneColor.Color = (Color)((SettingItem)DeltaPaint_DeltaColorNone_SettingsItemColor).Value;
                }
                // Delta 'none' text colour.
                var DeltaPaint_TextColorNone_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.DeltaNoneTextColor) ) as SettingItemColor;
                if (DeltaPaint_TextColorNone_SettingsItemColor != null) {
                    DeltaNoneTextColor.Color = (Color)((SettingItem)DeltaPaint_TextColorNone_SettingsItemColor).Value;
                }
                // Color1 is the initial-balance fill and Color2 its border.
                var BuildInitialBalance_Color_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.InitialBalanceColorBorderColor) ) as SettingItemPairColor;
                if (BuildInitialBalance_Color_SettingItemPairColor != null) {
                    InitialBalanceColor.Color = ((PairColor)((SettingItem)BuildInitialBalance_Color_SettingItemPairColor).Value).Color1;
                    InitialBalanceBorderColor.Color = ((PairColor)((SettingItem)BuildInitialBalance_Color_SettingItemPairColor).Value).Color2;
                }
                // Bar up and down background colours.
                var BarPaint_UpBarColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BarBackgroundColor) ) as SettingItemPairColor;
                if (BarPaint_UpBarColor_SettingItemPairColor != null) {
                    BarUpColor.Color = ((PairColor)((SettingItem)BarPaint_UpBarColor_SettingItemPairColor).Value).Color1;
                    BarDownColor.Color = ((PairColor)((SettingItem)BarPaint_UpBarColor_SettingItemPairColor).Value).Color2;
                }
                // Bar up and down text colours.
                var BarPaint_BarTextColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BarTextColor) ) as SettingItemPairColor;
                if (BarPaint_BarTextColor_SettingItemPairColor != null) {
                    BarUpTextColor.Color = ((PairColor)((SettingItem)BarPaint_BarTextColor_SettingItemPairColor).Value).Color1;
                    BarDownTextColor.Color = ((PairColor)((SettingItem)BarPaint_BarTextColor_SettingItemPairColor).Value).Color2;
                }
                // Up and down colours of the bar drawn when ShowBar is on.
                var BarPaint_ShowBarColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowBarColor) ) as SettingItemPairColor;
                if (BarPaint_ShowBarColor_SettingItemPairColor != null) {
                    ShowBarBarUpColor.Color = ((PairColor)((SettingItem)BarPaint_ShowBarColor_SettingItemPairColor).Value).Color1;
                    ShowBarBarDownColor.Color = ((PairColor)((SettingItem)BarPaint_ShowBarColor_SettingItemPairColor).Value).Color2;
                }
                // Up and down border colours of that bar.
                var BarPaint_ShowBarColorBorder_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ShowBarBorderColor) ) as SettingItemPairColor;
                if (BarPaint_ShowBarColorBorder_SettingItemPairColor != null) {
                    ShowBarBarUpBorderColor.Color = ((PairColor)((SettingItem)BarPaint_ShowBarColorBorder_SettingItemPairColor).Value).Color1;
                    ShowBarBarDownBorderColor.Color = ((PairColor)((SettingItem)BarPaint_ShowBarColorBorder_SettingItemPairColor).Value).Color2;
                }
                // Color1 goes to the row-count back colour and Color2 to its fore colour, as in
                // the getter.
                var Profile_TextAndBackColor_SettingItemPairColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ProfileRowCountTextColorBackColor) ) as SettingItemPairColor;
                if (Profile_TextAndBackColor_SettingItemPairColor != null) {
                    ProfileRowCountBackColor.Color = ((PairColor)((SettingItem)Profile_TextAndBackColor_SettingItemPairColor).Value).Color1;
                    ProfileRowCountForeColor.Color = ((PairColor)((SettingItem)Profile_TextAndBackColor_SettingItemPairColor).Value).Color2;
                }
                // The alignment item named ProfileRowTextBackColor is cast to NativeAlignment for
                // ProfileRowTextAligment.
                var Profile_Alignment_SettingItemAlignment = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.ProfileRowTextBackColor) ) as SettingItemAlignment;
                if (Profile_Alignment_SettingItemAlignment != null) {
                    ProfileRowTextAligment = (TradingPlatform.BusinessLayer.NativeAlignment)((SettingItem)Profile_Alignment_SettingItemAlignment).Value;
                }
                // Bar 'none' colour.
                var BarPaint_BarColorNone_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BarNoneColor) ) as SettingItemColor;
                if (BarPaint_BarColorNone_SettingsItemColor != null) {
                    BarNoneColor.Color = (Color)((SettingItem)BarPaint_BarColorNone_SettingsItemColor).Value;
                }
                // Bar 'none' text colour.
                var BarPaint_BarTextColorNone_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.BarNoneTextColor) ) as SettingItemColor;
                if (BarPaint_BarTextColorNone_SettingsItemColor != null) {
                    BarNoneTextColor.Color = (Color)((SettingItem)BarPaint_BarTextColorNone_SettingsItemColor).Value;
                }
                // This block writes POCColor.Color and runs after the POCColor line-options block.
                // When an item with this name is present, its colour is the one POCColor keeps.
                var POCColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.LetterBorderColor) ) as SettingItemColor;
                if (POCColor_SettingsItemColor != null) {
                    POCColor.Color = (Color)((SettingItem)POCColor_SettingsItemColor).Value;
                }
                // The font is restored by a direct (Font) cast of Value.
                var TPOFont_Font_SettingItemFont = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.Font) ) as SettingItemFont;
                if (TPOFont_Font_SettingItemFont != null) {
                    Font = (Font)((SettingItem)TPOFont_Font_SettingItemFont).Value;
                }
                // The FloatingColor-named item maps back to POCFinalColor.
                var ColoringMode_Color_None_Color_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.FloatingColor) ) as SettingItemColor;
                if (ColoringMode_Color_None_Color_SettingsItemColor != null) {
                    POCFinalColor.Color = (Color)((SettingItem)ColoringMode_Color_None_Color_SettingsItemColor).Value;
                }
                // The MigratingColor-named item maps back to POCMigratingColor.
                var ColoringMode_VAMoistColor_SettingsItemColor = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.MigratingColor) ) as SettingItemColor;
                if (ColoringMode_VAMoistColor_SettingsItemColor != null) {
                    POCMigratingColor.Color = (Color)((SettingItem)ColoringMode_VAMoistColor_SettingsItemColor).Value;
                }
                // The volume-analysis POC lines mode is restored by SelectItem value.
                var VolumeAnalysisPOC_VisibleVolumeAnalysisPOCDrawLinesMode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VA_VolumeAnalysisPOCDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (VolumeAnalysisPOC_VisibleVolumeAnalysisPOCDrawLinesMode_SettingItemSelectorLocalized != null)
                    VolumeAnalysisPOCDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(VolumeAnalysisPOC_VisibleVolumeAnalysisPOCDrawLinesMode_SettingItemSelectorLocalized).Value).Value;
                // Volume-analysis POC line colour, style and width.
                var VolumeAnalysisPOC_VisiblePOCLineColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VA_VolumeAnalysisPOCLineColor) ) as SettingItemLineOptions;
                if (VolumeAnalysisPOC_VisiblePOCLineColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(VolumeAnalysisPOC_VisiblePOCLineColor_SettingItemLineOptions).Value;
                    VolumeAnalysisPOCLineColor.Color = lineOptions.Color;
                    VolumeAnalysisPOCLineStyle = lineOptions.LineStyle;
                    VolumeAnalysisPOCLineWidth = lineOptions.Width;
                }
                // The volume-analysis value-area lines mode is restored by SelectItem value.
                var volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaDrawLinesMode_SettingItemSelectorLocalized = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VA_VolumeAnalysisValueAreaDrawLinesMode) ) as SettingItemSelectorLocalized;
                if (volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaDrawLinesMode_SettingItemSelectorLocalized != null)
                    VolumeAnalysisValueAreaDrawLinesMode = (TPODrawLinesMode)(int)((SelectItem)(volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaDrawLinesMode_SettingItemSelectorLocalized).Value).Value;
                // Volume-analysis value-area line colour, style and width.
                var volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaLineColor_SettingItemLineOptions = value.GetItemByName( nameof(Localization.Localization.TPOChartSettings.VA_VolumeAnalysisValueAreaLineColor) ) as SettingItemLineOptions;
                if (volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaLineColor_SettingItemLineOptions != null) {
                    var lineOptions = (LineOptions)(volumeAnalysisSettings_VisibleVolumeAnalysisValueAreaLineColor_SettingItemLineOptions).Value;
                    VolumeAnalysisValueAreaLineColor.Color = lineOptions.Color;
                    VolumeAnalysisValueAreaLineStyle = lineOptions.LineStyle;
                    VolumeAnalysisValueAreaLineWidth = lineOptions.Width;
                }
                // Runs last and passes the whole incoming list, TPO items included.
                // VAHistogramSettings then reads the histogram items the getter appended, by their
                // own names.
                VAHistogramSettings.Settings = value;
            }
        }
    }
}
