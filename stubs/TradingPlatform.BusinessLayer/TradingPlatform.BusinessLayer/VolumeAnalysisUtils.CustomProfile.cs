// Stand-in for the trading platform's API: the ways of calculating delta a setting offers (the symbol's own first).
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static List<SelectItem> GetDeltaCalculationSelectItems(Symbol symbol) =>
            Enum.GetValues<DeltaCalculationTypeWithDefault>().Select(type => new SelectItem(loc._(type.ToString()), (int)type)).ToList();
    }
}
