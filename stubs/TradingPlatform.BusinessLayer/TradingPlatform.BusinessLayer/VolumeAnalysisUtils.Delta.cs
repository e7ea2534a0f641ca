// Stand-in for the trading platform's API: the way of calculating delta that a setting names (Default: the symbol's).
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class VolumeAnalysisUtils
    {
        public static DeltaCalculationType ConvertToDeltaCalculationType(DeltaCalculationTypeWithDefault type, Symbol symbol) =>
            type == DeltaCalculationTypeWithDefault.Default
                ? symbol?.GetDeltaCalculationTypeForVolumeAnalysis() ?? DeltaCalculationType.AggressorFlag
                : Enum.Parse<DeltaCalculationType>(type.ToString());
    }
}
