/*
 * Cell comparison kinds. Most names are aliases for five base values, String 0 to DateTime 4.
 * Color, Byte and CustomCompareAscDesc count on from DateTime as 5, 6 and 7, so none of them
 * shares a value with Long 3.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public enum TableComparingType
    {
        String,
        Int,
        Double,
        Long,
        DateTime,
        Numeric = Double,
        Time = DateTime,
        Ordinal = String,
        Text = String,
        NaturalText = String,
        StringType = String,
        String_IgnoreCase = String,
        Numerical = Double,
        DoubleType = Double,
        DateTimeType = DateTime,
        Integer = Int,
        Number = Double,
        Date = DateTime,
        Color = DateTime + 1,
        Byte = Color + 1,
        Decimal = Double,
        Alphabetical = String,
        /// <summary>Compared by the cell's own value (a date, a number...), ascending or descending.</summary>
        CustomCompareAscDesc = Byte + 1,
        TEXT = String,
        NUMERIC = Double,
        DATETIME = DateTime,
        INTEGER = Int,
        TIME = DateTime,
        /// <summary>
        /// ColorOrCheckbox shares Color's value of 5.
        /// </summary>
        ColorOrCheckbox = Color,
    } 
}
