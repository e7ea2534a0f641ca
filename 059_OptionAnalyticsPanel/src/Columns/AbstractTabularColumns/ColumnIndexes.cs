/*
 * Holds integer column positions as named constants whose numeric suffix equals their value; the
 * values leave gaps at 13 to 20, 23, 24 and 30.
 */
namespace OptionAnalyticsPanel.Columns.AbstractTabularColumns{
    internal class ColumnIndexes{
        internal const int Column5 = 5;
        internal const int Column6 = 6;
        internal const int Column7 = 7;
        internal const int Column8 = 8;
        internal const int Column9 = 9;
		
        internal const int Column21 = 21;
        internal const int Column22 = 22;
        
        internal const int Column25 = 25;
        internal const int Column26 = 26;
        internal const int Column27 = 27;
        internal const int Column28 = 28;
        internal const int Column29 = 29;
        /// <summary>
        /// Column10 to Column12 come after Column29 in the source, but only their assigned values
        /// matter, not the order they are declared in.
        /// </summary>
        internal const int Column10 = 10;
        internal const int Column11 = 11;
        internal const int Column12 = 12;
        internal const int Column31 = 31;
        internal const int Column32 = 32;
        internal const int Column33 = 33;
        internal const int Column34 = 34;
    }
}
