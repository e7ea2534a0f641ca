/*
 * Base for cluster coloring schemes, where subclasses override GetLeftColor and GetRightColor to
 * choose text and background colors for a cell value and may expose Settings. Level builds a
 * ColorLevel entry with default labels. SetDefault paints a list of entries with one text color
 * and one back color. GetLevelValue turns a stored threshold into an absolute one when LevelType
 * is Percent. The base color methods return Color.Empty, and the base Settings returns an empty
 * list and ignores assignments.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Clusters;

using System;
using System.Collections.Generic;
using System.Drawing;

using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

abstract class ClusterColoringType : IThemeChanged, ICustomizable, IDisposable
{
    protected const string LEVEL = "level";
    protected const string SESSION = "session";

    private SettingItemRelation _relation;
    private SettingItemSeparatorGroup _separatorGroup;
    private int _numericPrecision;
    private ClusterColoringLevelType _levelType;

    public SettingItemRelation Relation { get => _relation; set => _relation = value; }
    public SettingItemSeparatorGroup SeparatorGroup { get => _separatorGroup; set => _separatorGroup = value; }
    /// <summary>
    /// Gets all section setting items
    /// </summary>
    public virtual IList<SettingItem> Settings
    {
        set { }
        get
        {
            return [];
        }
    }
    public int NumericPrecision
    {
        get => _numericPrecision;
        set => _numericPrecision = value;
    }

    public ClusterColoringLevelType LevelType 
    { 
        get => _levelType;
        set => _levelType = value;
    }

    /// <summary>
    /// Sets color for each level
    /// </summary>
    protected void SetDefault(List<ColorLevel> levels, Color textColor, Color backColor)
    {
        foreach (var item in levels)
        {
            // Null entries in the list are skipped.
            if (item == null)
            {
                continue;
            }

            // Right is the background and Left is the text, matching the captions that Level
            // assigns by default.
            item.Level.RightColor = backColor;
            item.Level.LeftColor = textColor;
        }
    }
    /// <summary>
    /// Calculate foreground based on volume
    /// </summary>
    internal virtual Color GetLeftColor(long value, double maxVolume, double maxDelta, int side)
    {
        return Color.Empty;
    }
    /// <summary>
    /// Calculate background based on volume
    /// </summary>
    internal virtual Color GetRightColor(long value, double maxVolume, double maxDelta, int side)
    {
        return Color.Empty;
    }

    public virtual void Dispose()
    {
    }

    public virtual void OnThemeChanged()
    {
    }

    /// <summary>
    /// Create color level with specific data
    /// </summary>
    /// <param name="value">Level value</param>
    protected ColorLevel Level(bool @checked, double value, string leftColorLabel = null, string rightColorLabel = null)
    {
        // A null or empty label falls back to the localized Text and Background captions, so
        // callers can pass only the flag and the value.
        return new ColorLevel
        {
            Level = new ClusterCustomColoringLevel
            {
                IsChecked = @checked,
                Value = value,
                LeftColorLabel = string.IsNullOrEmpty(leftColorLabel) ? loc.key(Res.Text) : leftColorLabel,
                RightColorLabel = string.IsNullOrEmpty(rightColorLabel) ? loc.key(Res.Background) : rightColorLabel
            }
        };
    }
    /// <summary>
    /// Calculates the level value based on the type (percent or value)
    /// </summary>
    protected double GetLevelValue(ClusterCustomColoringLevel level, double maxValue)
    {
        if (LevelType == ClusterColoringLevelType.Percent)
        {
            // Example: Value 25 with maxValue 400 gives 25 * 400 / 100 = 100. Any other LevelType
            // returns Value unchanged.
            return level.Value * maxValue / 100.0;
        }

        return level.Value;
    }
}
