/*
 * Sixteen integer constants, each equal to its own numeric suffix (0 through 15), name column
 * positions by index.
 */
namespace TradingSignalsPanel {

    internal static class ColumnIndexes {
        /// <summary>
        /// The values run from 0 to 15 with no gaps, so each one also counts the columns before it.
        /// </summary>
        public const int 
        	Column0 = 0,
        	Column1 = 1,
        	Column2 = 2,
        	Column3 = 3,
        	Column4 = 4,
        	Column5 = 5,
        	Column6 = 6,
        	Column7 = 7,
        	Column8 = 8,
        	Column9 = 9,
        	Column10 = 10,
        	Column11 = 11,
        	Column12 = 12,
        	Column13 = 13,
        	Column14 = 14,
        	Column15 = 15;
    }
}
