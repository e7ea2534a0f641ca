// Stand-in for the trading platform's API: the type of a value in a table or report column.
using System;

namespace TradingPlatform.BusinessLayer
{
    public enum ComparingType
    {
        String,
        Double,
        Integer,
        Long,
        DateTime,
        Boolean,
        None,
        Number,
        Int,
    }
}
