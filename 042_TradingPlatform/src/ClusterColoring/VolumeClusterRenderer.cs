/*
 * Owns two level colorers, one for classic volume fields and one for delta fields, and hands out
 * brushes colored by whichever one matches the current DataSource. The Settings getter joins the
 * mode and level-type selectors with both colorers' settings. The setter applies the mode and
 * level type, then passes the whole list to each colorer, which picks out its own id-prefixed
 * items. Level type, theme changes and disposal are broadcast to every colorer in _level_colorers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;

using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Chart;

using ClusterData;
using ClusterDeltaColoring;

namespace ClusterColoring;

class VolumeClusterRenderer : ICustomizable, IDisposable, IThemeChanged
{
    protected const int DefaultPrecision = 9;

    /// <summary>
    /// Each brush is reused: every GetLeftBrush or GetRightBrush call recolors and returns the same
    /// instance, so a caller must use it before the next call.
    /// </summary>
    readonly MultiModeBrush _brushLeft = new(Color.Empty, 2);
    readonly MultiModeBrush _brushRight = new(Color.Empty, 2);

    protected readonly VolumeClassicLevelsColoring _levels_classic;
    protected readonly VolumeDeltaLevelsColoring _levels_delta;

    /// <summary>
    /// Holds the classic colorer and then the delta colorer; broadcasts and the Settings setter
    /// iterate over it.
    /// </summary>
    protected readonly List<ClusterLevelsColoring> _level_colorers = [];

    private VolumeAnalysisField _dataSource;

    public VolumeAnalysisField DataSource
    {
        get => _dataSource;
        set => _dataSource = value;
    }

    private ClusterColoringMode _coloringModeType;

    public ClusterColoringMode ColoringModeType
    {
        // When a subclass disables gradient mode, this getter always reports Levels, whatever
        // value is stored.
        get => AllowGradientMode ? _coloringModeType : ClusterColoringMode.Levels;
        set => _coloringModeType = value;
    }

    private ClusterLevelType _levelType;

    public ClusterLevelType LevelType
    {
        get => _levelType;
        // Forwarded to every colorer so they all compute thresholds in the same mode.
        set
        {
            _levelType = value;

            foreach (ClusterLevelsColoring colorer in _level_colorers)
            {
                colorer.LevelType = value;
            }
        }
    }

    /// <summary>
    /// A subclass that returns false hides the mode selector and forces Levels.
    /// </summary>
    protected virtual bool AllowGradientMode => true;

    public VolumeClusterRenderer()
    {
        _levels_classic = new VolumeClassicLevelsColoring(g.pe.쓢쒻())
        {
            NumericPrecision = DefaultPrecision
        };
        _level_colorers.Add(_levels_classic);

        _levels_delta = new VolumeDeltaLevelsColoring(g.pe.쓀쒤())
        {
            NumericPrecision = DefaultPrecision
        };
        _level_colorers.Add(_levels_delta);

        // Must come after both colorers are added, otherwise the setter would not reach them.
        LevelType = ClusterLevelType.Absolute;
        ColoringModeType = ClusterColoringMode.Gradient;
    }

    public virtual IList<SettingItem> GetSettings(SettingItemRelationVisibility simple_relation,
                                        SettingItemRelationVisibility delta_relation,
                                        SettingItemRelationVisibility difference_relation,
                                        SettingItemSeparatorGroup group)
    {
        List<SettingItem> settings = [];

        if (AllowGradientMode)
        {
            List<SelectItem> items = new()
            {
                new SelectItem(loc._(g.pe.쒤쒀(), default, g.pe.쓢쒯()),0),
                new SelectItem(loc._(g.pe.쓴쓍(), default, g.pe.쓢쒯()),1)
            };
            // The item values 0 and 1 are cast back to ClusterColoringMode in the Settings setter.
            settings.Add(new SettingItemSelectorLocalized(g.pe.쒤쒍(), new SelectItem(g.pe.쒥(), (int)ColoringModeType), items)
            {
                Text = loc._(g.pe.쒑(), default, g.pe.쓢쒯()),
                SeparatorGroup = group,
                Relation = difference_relation
            });
        }

        settings.Add(new SettingItemSelectorLocalized(g.pe.쒤쑽(), new SelectItem(g.pe.쒥(), (int)LevelType),
            new List<SelectItem>
            {
                new SelectItem(loc._(ClusterLevelType.Absolute.GetDescription(), default, g.pe.쓢쒯()), 0),
                new SelectItem(loc._(ClusterLevelType.Relative.GetDescription(), default, g.pe.쓢쒯()), 1)
            })
        {
            Text = loc._(g.pe.쒤쓈(), default, g.pe.쓢쒯()),
            SeparatorGroup = group,
            Relation = difference_relation
        });

        // Relation and group are set before reading the colorer's Settings because its getter
        // copies them into every item it builds.
        _levels_classic.Relation = simple_relation;
        _levels_classic.SeparatorGroup = group;
        settings.AddRange(_levels_classic.Settings);

        _levels_delta.Relation = delta_relation;
        _levels_delta.SeparatorGroup = group;
        settings.AddRange(_levels_delta.Settings);

        return settings;
    }

    public virtual IList<SettingItem> Settings
    {
        // Without a relation or group, items are built with null visibility and grouping.
        get => GetSettings(null, null, null, null);
        set
        {
            var dict = new SettingsHolder(value);

            if (dict.TryGetValue(g.pe.쒤쑽(), out var item))
            {
                if (item?.Value is SelectItem selectItem)
                {
                    LevelType = (ClusterLevelType)selectItem.Value;
                }
            }

            if (dict.TryGetValue(g.pe.쒤쒍(), out item))
            {
                if (item?.Value is SelectItem selectItem)
                {
                    ColoringModeType = (ClusterColoringMode)(int)selectItem.Value;
                }
            }

            // Each colorer receives the full list and picks out only the names that start with its
            // own id.
            foreach (ClusterLevelsColoring colorer in _level_colorers)
            {
                colorer.Settings = value;
            }
        }
    }

    public virtual void OnThemeChanged()
    {
        foreach (ClusterLevelsColoring colorer in _level_colorers)
        {
            colorer.OnThemeChanged();
        }
    }

    public virtual void Dispose()
    {
        foreach (ClusterLevelsColoring colorer in _level_colorers)
        {
            colorer.Dispose();
        }
        // After clearing, later broadcasts and setting updates reach no colorer.
        _level_colorers.Clear();
    }

    internal MultiModeBrush GetLeftBrush(long time, double value, double delta, int digits = default)
    {
        // The colorer is chosen again on each call, so a change to DataSource takes effect on the
        // next brush.
        var levels = GetColorer(DataSource);
        _brushLeft.Color = levels.GetLeftColor(time, value, delta, digits);
        return _brushLeft;
    }

    internal MultiModeBrush GetRightBrush(long time, double value, double delta, int digits = default)
    {
        var levels = GetColorer(DataSource);
        _brushRight.Color = levels.GetRightColor(time, value, delta, digits);
        return _brushRight;
    }

    /// <summary>
    /// Goes through the shared right brush, so it also changes the color of any brush returned
    /// earlier by GetRightBrush.
    /// </summary>
    internal Color GetRightColor(long time, double value, double delta, int digits = default)
        => GetRightBrush(time, value, delta, digits).Color;

    protected virtual ClusterLevelsColoring GetColorer(VolumeAnalysisField dataSource)
    {
        // Delta, DeltaPercent and CumulativeDelta use the delta colorer; every other field uses
        // the classic one.
        return dataSource is VolumeAnalysisField.Delta or VolumeAnalysisField.DeltaPercent or VolumeAnalysisField.CumulativeDelta
            ? _levels_delta
            : _levels_classic;
    }
}
