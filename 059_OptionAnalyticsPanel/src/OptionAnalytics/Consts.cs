/*
 * Holds table-column settings as static data, with no logic of its own. The integer constants
 * named ColumnIndex each hold the number in their name. ColumnDefinitions is a list of 52
 * TableColumnDefinition entries whose header text and tooltips come from loc.key lookups. Each
 * entry sets a MenuIndex and a header tooltip, and many are marked Visible=false; some also set a
 * TableComparingType. Every constant's value lies between 6 and 51, inside the list's position
 * range of 0 to 51.
 */
namespace OptionAnalytics
{
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.PresentationLayer.Renderers.Table;

    /// <summary>
    /// Contains different visualization constants
    /// </summary>
    internal class Consts
    {
        // visualization constants
        #region Column indexes

        internal const int ColumnIndex6 = 6;
        /// <summary>
        /// Each constant's value equals the number in its name. Numbers 0 to 5 have no constant,
        /// and neither do 9, 15, 18, 19 or 24 to 35.
        /// </summary>
        internal const int ColumnIndex7 = 7;
        internal const int ColumnIndex8 = 8;
        /// <summary>
        /// There is no constant for 9. In ColumnDefinitions, position 9 is the first of the run of
        /// entries, positions 9 to 51, that all share the a.ax.쒹() tooltip key.
        /// </summary>
        internal const int ColumnIndex10 = 10;
        internal const int ColumnIndex11 = 11;
        internal const int ColumnIndex12 = 12;
        internal const int ColumnIndex13 = 13;
        internal const int ColumnIndex14 = 14;
        /// <summary>
        /// Read as ColumnDefinitions positions, 16 is visible with MenuIndex 1700, while 17 is
        /// Visible=false.
        /// </summary>
        internal const int ColumnIndex16 = 16;
        internal const int ColumnIndex17 = 17;
        /// <summary>
        /// Read the same way, 20 to 23 are four consecutive visible case-insensitive string columns
        /// with MenuIndex 2100 to 2400. Positions 18 and 19, the two hidden Double columns, have no
        /// constant.
        /// </summary>
        internal const int ColumnIndex20 = 20;
        internal const int ColumnIndex21 = 21;
        internal const int ColumnIndex22 = 22;
        internal const int ColumnIndex23 = 23;
        /// <summary>
        /// The values jump from 23 to 36. Position 36 ends the run of Visible=false entries at
        /// positions 24 to 36, and positions 37 to 39 are visible with MenuIndex 3700 to 3900.
        /// </summary>
        internal const int ColumnIndex36 = 36;
        internal const int ColumnIndex37 = 37;
        internal const int ColumnIndex38 = 38;
        internal const int ColumnIndex39 = 39;
        /// <summary>
        /// Positions 40 to 48 are all Visible=false. Positions 40 to 42 and 46 to 48 pass no
        /// TableComparingType and so take the constructor's default, while 43 to 45 compare as
        /// case-insensitive strings.
        /// </summary>
        internal const int ColumnIndex40 = 40;
        internal const int ColumnIndex41 = 41;
        internal const int ColumnIndex42 = 42;
        internal const int ColumnIndex43 = 43;
        internal const int ColumnIndex44 = 44;
        internal const int ColumnIndex45 = 45;
        internal const int ColumnIndex46 = 46;
        internal const int ColumnIndex47 = 47;
        internal const int ColumnIndex48 = 48;
        /// <summary>
        /// Position 49 is visible with MenuIndex 4900, and position 51 uses 4910. By MenuIndex
        /// these two sit next to each other, even though position 50 lies between them in the list.
        /// </summary>
        internal const int ColumnIndex49 = 49;
        /// <summary>
        /// Position 50 is the only entry that sets Hidden = true in addition to Visible=false.
        /// </summary>
        internal const int ColumnIndex50 = 50;
        /// <summary>
        /// With 52 entries in ColumnDefinitions, 51 is the highest valid position. Removing an
        /// entry makes this position out of range.
        /// </summary>
        internal const int ColumnIndex51 = 51;
        #endregion

        /// <summary>
        /// The static initializer builds this list once, and all readers share the same mutable
        /// List instance. Position 5 and positions 9 to 51 use the same tooltip key, while the
        /// other entries each have their own. Only position 5 compares as a case-sensitive String,
        /// and positions 4, 18 and 19 compare as Double. MenuIndex mostly rises by 100 in list
        /// order, but the last two entries use 950 and 4910. These fall between 900 and 1000 and
        /// between 4900 and 5000, so list order and MenuIndex order differ.
        /// </summary>
        public static System.Collections.Generic.List<TableColumnDefinition> ColumnDefinitions = new System.Collections.Generic.List<TableColumnDefinition>()
        {
            new TableColumnDefinition(loc.key(a.ax.쓢쓌())) { Visible=false, MenuIndex = 100, HeaderToolTip = loc.key(a.ax.쓢쓑()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒐())) { MenuIndex = 200, HeaderToolTip = loc.key(a.ax.쓢쓷()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓵())) { Visible=false, MenuIndex = 300, HeaderToolTip = loc.key(a.ax.쓢쒢()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓡())) { MenuIndex = 400, HeaderToolTip = loc.key(a.ax.쓢쓒()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓹()), TableComparingType.Double) { MenuIndex = 500, HeaderToolTip = loc.key(a.ax.쓢쓪()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒧()), TableComparingType.String) { Visible=false, MenuIndex = 600, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓘()), TableComparingType.String_IgnoreCase) { MenuIndex = 700, HeaderToolTip = loc.key(a.ax.쓢쓜()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒻())) { MenuIndex = 800, HeaderToolTip = loc.key(a.ax.쓢쒗()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒳()), TableComparingType.String_IgnoreCase) { MenuIndex = 900, HeaderToolTip = loc.key(a.ax.쓢쒴()) },
            new TableColumnDefinition(loc.key(a.ax.쑼()), TableComparingType.String_IgnoreCase) { MenuIndex = 1000, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒣()), TableComparingType.String_IgnoreCase) { MenuIndex = 110, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓆()), TableComparingType.String_IgnoreCase) { MenuIndex = 1200, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓲()), TableComparingType.String_IgnoreCase) { MenuIndex = 1300, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓥()), TableComparingType.String_IgnoreCase) { MenuIndex = 1400, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒺()), TableComparingType.String_IgnoreCase) { MenuIndex = 1500, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓇())) { Visible=false, MenuIndex = 1600, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒿()), TableComparingType.String_IgnoreCase) { MenuIndex = 1700, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒚()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 1800, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓊()), TableComparingType.Double) { Visible=false, MenuIndex = 1900, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒈()), TableComparingType.Double) { Visible=false, MenuIndex = 2000, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒜()), TableComparingType.String_IgnoreCase) { MenuIndex = 2100, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒼()), TableComparingType.String_IgnoreCase) { MenuIndex = 2200, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒌()), TableComparingType.String_IgnoreCase) { MenuIndex = 2300, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓰()), TableComparingType.String_IgnoreCase) { MenuIndex = 2400, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒶()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 2500, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒛()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 2600, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓱()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 2700, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓃()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 2800, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒡()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 2900, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒕()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3000, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓙()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3100, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쒬()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3200, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒔()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3300, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒾()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3400, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒃()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3500, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓅()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 3600, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓬()), TableComparingType.String_IgnoreCase) { MenuIndex = 3700, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒸()), TableComparingType.String_IgnoreCase) { MenuIndex = 3800, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒰()), TableComparingType.String_IgnoreCase) { MenuIndex = 3900, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓁())) { Visible=false, MenuIndex = 4000, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒝())) { Visible=false, MenuIndex = 4100, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓦())) { Visible=false, MenuIndex = 4200, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒂()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 4300, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒩()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 4400, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓉()), TableComparingType.String_IgnoreCase) { Visible=false, MenuIndex = 4500, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒘())) { Visible=false, MenuIndex = 4600, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쑿())) { Visible=false, MenuIndex = 4700, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒠())) { Visible=false, MenuIndex = 4800, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쒯())) { MenuIndex = 4900, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓗())) { Visible=false, MenuIndex = 5000, HeaderToolTip = loc.key(a.ax.쒹()), Hidden = true },
            new TableColumnDefinition(loc.key(a.ax.쓢쒒()), TableComparingType.String_IgnoreCase) { MenuIndex = 950, HeaderToolTip = loc.key(a.ax.쒹()) },
            new TableColumnDefinition(loc.key(a.ax.쓢쓕())) { MenuIndex = 4910, HeaderToolTip = loc.key(a.ax.쒹()) },
        };
    }
}
