/*
 * Delta coloring that picks a level from the base class's first group for positive values and from
 * its second group for zero and negative values. Apart from this split, level selection works like
 * the classic search, and the fallback back color depends on the sign.
 */
using System.Collections.Generic;
using System.Drawing;
using System;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

using ClusterColoring;
using ClusterData;

namespace ClusterDeltaColoring;

class VolumeDeltaLevelsColoring : DeltaLevelsColoringBase
{
    const string DefaultId = "Delta";

    public VolumeDeltaLevelsColoring(string id = DefaultId) : base(id) { }

    public VolumeDeltaLevelsColoring(List<ClusterColoringLevelItem> levelsPositiveDelta,
        List<ClusterColoringLevelItem> levelsNegativeDelta,
        string id = DefaultId) : base(levelsPositiveDelta, levelsNegativeDelta, id) { }

    internal override Color GetRightColor(long time, double value, double delta, int digits = default)
    {
        var level = FindLevel(time, value, delta, digits);
        if (level is not null)
        {
            return level.RightColor;
        }

        // Zero is searched in the second group but falls back to the first back color.
        return value >= 0 ? DefaultFirstBackColor : DefaultSecondBackColor;
    }

    protected override ClusterCustomColoringLevel FindLevel(long time, double value, double delta, int digits)
    {
        ClusterCustomColoringLevel level = default;

        if (value > 0)
        {
            foreach (var lvl in _levelList[FIRST_GROUP])
            {
                if (!lvl.Level.IsChecked)
                {
                    continue;
                }
                if (lvl.SessionsContainer is not null &&
                    !lvl.SessionsContainer.ContainsDate(time))
                {
                    continue;
                }

                var val = GetLevelValue(lvl.Level, delta);
                if (value < val)
                {
                    continue;
                }

                level ??= lvl.Level;

                if (level.Value < lvl.Level.Value)
                {
                    level = lvl.Level;
                }
            }

            return level;
        }

        foreach (var lvl in _levelList[SECOND_GROUP])
        {
            if (!lvl.Level.IsChecked)
            {
                continue;
            }

            if (lvl.SessionsContainer is not null &&
                !lvl.SessionsContainer.ContainsDate(time))
            {
                continue;
            }

            var val = GetLevelValue(lvl.Level, delta);
            // Compares magnitudes, so with a value of -60, a level with threshold -50 qualifies
            // and one with -70 does not.
            if (Math.Abs(value) < Math.Abs(val))
            {
                continue;
            }

            level ??= lvl.Level;

            // As in the positive branch, the qualifying level with the highest Value wins.
            if (level.Value < lvl.Level.Value)
            {
                level = lvl.Level;
            }
        }

        return level;
    }
}
